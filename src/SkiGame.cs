/*
 * Runs a ski level: any trigger the skier enters, other than one named GameCloseButton, plays the
 * bad effect and costs a life, and when the returned value is zero or less the level ends. Each
 * frame, flags at or above the skier's height get their current arrow collider disabled and leave
 * the list, so only flags still below can be hit. The bar follows the tween with id MAIN_MOVER,
 * and endGameGood completes the level once the good particles finish.
 */
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkiGame : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public ParticleSystemCleaner goodEffectPrefab;

    public List<SkiFlag> flags;

    public SkiMover character;

    public ParticleSystemCleaner badEffectPrefab;

    public ScalingBar bar;    

    private SoundManager sManager = null;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start () 
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Triggers on the skier's object go to badFlagHit, so any trigger collider it meets counts
        // as a wrong flag.
        character.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += badFlagHit;
    }

    private void badFlagHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name != "GameCloseButton")
        {
            Instantiate(badEffectPrefab, character.transform.position, Quaternion.identity);

            sManager.Play(badFXClip);

            Debug.Log("Wrong direction! (" + other.transform.parent.name + ")");

            if (lifeHUD.decreaseLifes() <= 0)
            {
                character.canMove = false;

                Debug.Log("END GAME BAD");

                die(DIE_FLAGS.END_GAME);
            }
        }
    }

    //-- Update is called once per frame
    void Update () 
    {
        // Once the skier stops, flag checks and bar updates stop too.
        if (!character.canMove)
        {
            return;
        }

        // Removal goes through a second list because changing flags inside its own foreach would
        // throw.
        List<SkiFlag> removeList = new List<SkiFlag>();

        foreach (var flag in flags)
        {
            if (flag.transform.position.y >= character.transform.position.y)
            {
                flag.getCurrentFlagCollider().enabled = false;
                removeList.Add(flag);
            }
        }

        foreach (var flag in removeList)
        {
            flags.Remove(flag);
        }

        // Skips a null or empty result, so the bar just stops updating when no such tween exists.
        if (DOTween.TweensById("MAIN_MOVER") != null && (DOTween.TweensById("MAIN_MOVER").Count > 0))
        {
            bar.precentage = DOTween.TweensById("MAIN_MOVER")[0].ElapsedPercentage(true) * 100;
        }
    }

    public void endGameGood()
    {
        // Stopping the skier also ends Update's flag checks, since both read canMove.
        character.canMove = false;

        //--------END GAME
        sManager.Play(goodFXClip);

        var effect = Instantiate(goodEffectPrefab, character.transform.position, Quaternion.identity);

        effect.ParticleSystemDone += GoodEffectDone;
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("end game good!");

        die(DIE_FLAGS.COMPLETE_LEVEL);
    }
}
