/*
 * Drives one tower: while isFollowingMouse is true it tracks the cursor and holds fire, and once
 * MartianTowerDefense places it and clears that flag it shoots on a timer. Each shot picks the
 * nearest enemy-tagged object in range, tweens a bullet to that position and applies damage
 * through MartianEnemyController.TakeDamage. Game over stops both movement and shooting.
 */
using UnityEngine;
using DG.Tweening;

public class TowerController:MonoBehaviour
{
    public float cost = 0.25f;
    public float damage = 0.1f;
    public float shotInterval = 0.5f;
    public float shotRange = 3f;
    public float bulletMoveSpeed = 0.1f;
    public GameObject bulletPrefab;
    public bool isFollowingMouse = true;

    private Transform thisTransform;
    private Vector3 mousePos;
    private GameObject enemyToShoot;
    private MartianTowerDefense mainScript;

    private void Awake()
    {
        thisTransform = transform;
        mainScript = GameObject.Find("SCRIPT").GetComponent<MartianTowerDefense>();
        // The timer runs from spawn; ticks before placement return early instead of shooting.
        InvokeRepeating("ShootBullet", shotInterval, shotInterval);
    }

    private void ShootBullet()
    {
        GameObject bullet;
        if (mainScript.isGameOver) return;
        if (isFollowingMouse) return;

        GameObject[] enemyTaggedObjects = GameObject.FindGameObjectsWithTag("enemy");
        // Starting above shotRange lets any enemy in range win the first comparison, and the
        // nearest one is kept.
        float minDistance = shotRange + 1f;
        enemyToShoot = null;
        
        foreach (GameObject enemy in enemyTaggedObjects)
        {
            float distApart = Vector3.Distance(enemy.transform.position, thisTransform.position);
            if (distApart <= shotRange && distApart < minDistance)
            {
                minDistance = distApart;
                enemyToShoot = enemy;
            }
        }

        if (enemyToShoot != null)
        {
            bullet = Instantiate(bulletPrefab, thisTransform.position, Quaternion.identity);
            GameObject target = enemyToShoot;
            // The bullet flies to where the enemy stood when fired and takes bulletMoveSpeed
            // seconds; damage lands on arrival even if the enemy has moved on.
            bullet.transform.DOMove(enemyToShoot.transform.position, bulletMoveSpeed)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // The lambda keeps the enemy this bullet was fired at, whatever a later shot
                    // from this tower aims at.
                    DamageTheEnemy(target, bullet);
                });
        }
    }

    private void DamageTheEnemy(GameObject enemy,GameObject bullet)
    {
        Destroy(bullet);
        // The enemy may have been destroyed while the bullet was in flight.
        if (enemy == null) return;
        enemy.GetComponent<MartianEnemyController>().TakeDamage(damage);
    }

    private void Update()
    {
        if (mainScript.isGameOver) return;
        if (!isFollowingMouse) return;

        // The cursor is converted to world space and flattened to z 0.
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        thisTransform.position = mousePos;
    }
}
