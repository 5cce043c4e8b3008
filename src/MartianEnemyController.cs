/*
 * Tracks one enemy's damage on a life bar whose x scale grows toward 1 with each hit that a tower
 * delivers through TakeDamage. When the bar is full, the enemy marks itself dead, stops its
 * movement tween, lowers the shared countEnemies, spawns an explosion, plays the kill sound and
 * destroys itself.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;

public class MartianEnemyController:MonoBehaviour
{
    public Transform lifeBarTransform;
    public ParticleSystemCleaner explodeEffectPrefab;
    public float damageReduction = 1f;
    /// <summary>
    /// Set once the enemy is killed or has reached the city, so it is counted off only once.
    /// </summary>
    [HideInInspector]
    public bool isDead;

    private MartianTowerDefense mainScript;
    
    private void Awake()
    {
        // Looks up the scene object named "SCRIPT" for the shared game state and sounds.
        mainScript = GameObject.Find("SCRIPT").GetComponent<MartianTowerDefense>();
    }

    public void TakeDamage(float damage)
    {
        if (mainScript.isGameOver || isDead) return;

        float currentScaleX = lifeBarTransform.localScale.x;
        // damageReduction is set per round by SpawnEnemies and scales each hit; for example, a 0.1
        // hit at 0.7 grows the bar by 0.07.
        currentScaleX += damage * damageReduction;
        
        if (currentScaleX >= 1f)
        {
            //Destroy me!
            isDead = true;
            // Kills the movement tween before Destroy so it does not keep driving a destroyed
            // transform.
            transform.DOKill();
            mainScript.countEnemies--;
            Instantiate<ParticleSystemCleaner>(explodeEffectPrefab, transform.position, Quaternion.identity);
            mainScript.sManager.Play(mainScript.goodFXClip);
            Destroy(gameObject);
        }
        else
        {
            lifeBarTransform.localScale = new Vector3(currentScaleX,1f,1f);
        }
    }
}
