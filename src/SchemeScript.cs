/*
 * Runs a picture-matching quiz. Each round shows one picture in Images and fills the Capsule
 * slots, putting the same child index in the slot at a random goodIndex. graphicSchemes are the
 * clickable slots, aligned with Capsule by index, and canClick blocks input while tweens run. A
 * correct click grows the fire, flies that scheme into it and starts the next round 2 s later,
 * until ToAsk correct answers complete the level. A wrong click costs a life, disables that scheme
 * for the round and ends the game when lives run out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Interface;

public class SchemeScript : EduUtils.Interface.MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence[] Capsule;
    public ObjectSequence Images;
    public GameObject[] graphicSchemes;
    private Randomizer GetAnRandomScheme;
    private Randomizer GetGoodSchemeRnd;
    public ParticleSystem fire;
    public GameObject goodEffect;
    /// <summary>
    /// Holds this round's wrong-answer indices and is cleared after each correct answer.
    /// </summary>
    private List<int> usedSchemes = new List<int>();
    /// <summary>
    /// Holds every correct-answer index of the game and is never cleared, so no picture repeats as
    /// the answer.
    /// </summary>
    private List<int> usedImages = new List<int>();
    private int goodIndex;
    private int GoodRandomSchemeIndex;
    private Vector3[] schemeInitialPositions;
    public bool canClick;
    public int ToAsk;
    [ReadOnly]
    public int Asked;

    /// <summary>
    /// Fire particle settings raised on each correct answer. Lifetime 1.8 and size 1.0 become 2.0
    /// and 2.5 after one answer, and 2.2 and 4.0 after two.
    /// </summary>
    private float fireLifeTimeIndex = 1.8f;
    private float fireStartSize = 1.0f;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        GetAnRandomScheme = new Randomizer(0, 14, true);
        GetGoodSchemeRnd = new Randomizer(0, graphicSchemes.Length - 1, true);
        foreach (GameObject go in graphicSchemes)
        {
            go.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedScheme;
        }
        schemeInitialPositions = new Vector3[graphicSchemes.Length];
        for (int i = 0; i < graphicSchemes.Length; i++)
        {
            // Positions are recorded once, because the correct scheme is later moved to the fire
            // and DoStart puts every scheme back.
            schemeInitialPositions[i] = graphicSchemes[i].transform.position;
        }
        DoStart();
    }

    void ClickedScheme(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_RELEASED)
        {
            if (canClick)
            {
                // Cleared at once so further clicks are ignored until a tween turns input back on.
                canClick = false;
                int targetIndex = Array.IndexOf(graphicSchemes, target);

                graphicSchemes[targetIndex].transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);


                if (targetIndex == goodIndex)
                {
                    Debug.Log("Good Click");

                    sManager.Play(goodFXClip);

                    Instantiate(goodEffect, graphicSchemes[targetIndex].transform.position, Quaternion.identity);
                    Asked++;

                    fireLifeTimeIndex += 0.2f;
                    fireStartSize += 1.5f;
                    var main = fire.main;
                    main.startLifetime = fireLifeTimeIndex;
                    main.startSize = fireStartSize;

                    graphicSchemes[targetIndex].transform.DOScale(0.5f, 1f).SetDelay(0.5f);
                    // Hides the question picture by squashing its parent to zero width; DoStart
                    // scales it back.
                    Images.transform.parent.transform.DOScaleX(0f, 0.5f).SetEase(Ease.Linear);
                    for (int j = 0; j < graphicSchemes.Length; j++)
                    {
                        if (j != targetIndex)
                        {
                            graphicSchemes[j].transform.DOScale(0f, 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    graphicSchemes[targetIndex].transform.DOMove(fire.transform.position, 1f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() =>
                    {
                        graphicSchemes[targetIndex].transform.DOScale(0f, 0.5f).SetEase(Ease.Linear);
                        // Cleared here so the next round's wrong answers may reuse earlier ones.
                        usedSchemes.Clear();
                        if (Asked >= ToAsk)
                        {
                            Debug.Log("END GAME GOOD");
                            canClick = false;
                            die(DIE_FLAGS.COMPLETE_LEVEL);
                        }
                        else
                        {
                            // DoStart is called by name 2 s after the move ends; the CancelInvoke
                            // on losing cancels one still pending.
                            Invoke("DoStart", 2f);
                        }
                    });
                }
                else
                {
                    Debug.Log("Bad Click");


                    sManager.Play(badFXClip);


                    if(lifeHUD.decreaseLifes() <= 0)
                    {
                        CancelInvoke();

                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                        return;
                    }



                    // The wrong scheme can't be clicked again this round; DoStart re-enables its
                    // collider.
                    graphicSchemes[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                    // canClick comes back only after the scale-back ends.
                    graphicSchemes[targetIndex].transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() =>
                    {
                        canClick = true;
                    });
                }

            }
        }
    }

    void DoStart()
    {
        for (int j = 0; j < graphicSchemes.Length; j++)
        {
            // Each scheme's tween sets canClick, so clicking opens as soon as the first tween
            // finishes.
            graphicSchemes[j].transform.DOScale(1f, 1.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                canClick = true;
            });
            graphicSchemes[j].GetComponent<BoxCollider2D>().enabled = true;
            // Moves back the scheme that flew to the fire in the last round.
            graphicSchemes[j].transform.position = schemeInitialPositions[j];
        }
        Images.transform.parent.transform.DOScaleX(1f, 0.5f).SetEase(Ease.Linear);
        goodIndex = GetGoodSchemeRnd.getRandom();
        int wrongSchemeIndex = 0;

        // The good slot is filled first, so the wrong ones are checked against this round's diagram.
        for (int k = 0, l = goodIndex; k < Capsule.Length; k++, l = (goodIndex + k) % Capsule.Length)
        {
            // l visits goodIndex first and then wraps. With 3 capsules and goodIndex 1, l runs 1,
            // 2, 0.
            if (l == goodIndex)
            {
                // Retries until it finds an index not yet used as an answer, so GetAnRandomScheme
                // needs unused values left.
                do
                {
                    GoodRandomSchemeIndex = GetAnRandomScheme.getRandom();
                }
                while (usedImages.Contains(GoodRandomSchemeIndex));

                usedImages.Add(GoodRandomSchemeIndex);
                Capsule[goodIndex].setCurrentChildIndex(GoodRandomSchemeIndex);
            }
            else
            {
                do
                {
                    // Wrong indices are distinct within the round and never equal to this round's
                    // answer.
                    wrongSchemeIndex = GetAnRandomScheme.getRandom();
                }
                while (usedSchemes.Contains(wrongSchemeIndex) || wrongSchemeIndex == GoodRandomSchemeIndex);

                usedSchemes.Add(wrongSchemeIndex);
                Capsule[l].setCurrentChildIndex(wrongSchemeIndex);
            }
        }
        // Shows the same child index that Capsule[goodIndex] got, which is the match the player
        // has to find.
        Images.setCurrentChildIndex(GoodRandomSchemeIndex);
        Debug.Log("Good index is : " + goodIndex);
    }
}
