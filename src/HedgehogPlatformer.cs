/*
 * Runs a platformer level with lives and checkpoints. On death the hedgehog is hidden, and an
 * angel copy rises in a linear tween that revives the hedgehog at the current checkpoint if lives
 * remain. Reaching a checkpoint whose name contains "last" plays a particle effect that completes
 * the level when it finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class HedgehogPlatformer : MainGameScript {

    public LifeHUD lifeHUD;

    public AudioClip badFX;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject hedgehog;
    public GameObject angelHedgehog;
    public float angelHedgehogFlySpeed = 3f;

    public Transform[] checkpoints;

    public bool canClick;

    /// <summary>
    /// Index into checkpoints; it starts at 0, so the first checkpoint is the respawn point until
    /// another is activated.
    /// </summary>
    int checkpointIndex;


    [HideInInspector] public SoundManager sManager;
    [HideInInspector] public SoundClip badFXClip;
    // Start is called before the first frame update
    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFX, "SFX");
        putQ();
    }

    private void putQ() {
        canClick = true;
    }

    public void PlayerDie() {
        canClick = false;
        hedgehog.SetActive(false);
        angelHedgehog.transform.position = hedgehog.transform.position;
        angelHedgehog.SetActive(true);
        sManager.Play(badFXClip);
        if (lifeHUD.decreaseLifes() <= 0) { //fail
            Debug.Log("END GAME BAD");
            die(DIE_FLAGS.END_GAME);
            return;
        }
        angelHedgehog.transform.DOMoveY(8f, angelHedgehogFlySpeed).SetEase(Ease.Linear).OnComplete(ReviveHedgehog);
    }

    public void ReviveHedgehog() {
        angelHedgehog.SetActive(false);
        hedgehog.transform.position = checkpoints[checkpointIndex].position;
        hedgehog.SetActive(true);
        canClick = true;
    }

    public void ActivateNewCheckpoint() {
        checkpointIndex++;
        // The index is clamped, so further activations keep the respawn at the final checkpoint.
        if (checkpointIndex >= checkpoints.Length) {
            checkpointIndex = checkpoints.Length - 1;
        }
        if (checkpoints[checkpointIndex].name.Contains("last")) { //win
            canClick = false;
            // The effect is always placed at the last array entry, which is the activated
            // checkpoint only when that one is last in the array.
            ParticleSystemCleaner pcs = Instantiate(goodEffectPrefab, checkpoints[checkpoints.Length - 1].position, Quaternion.identity);
            pcs.ParticleSystemDone += GoodEffectDone;
            return;
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target) {
        Debug.Log("END GAME GOOD");
        die(DIE_FLAGS.COMPLETE_LEVEL);
    }
}
