/*
 * Sets up each season stage of a hedgehog run. One random object group becomes the odd one out: it
 * shows a variant from another season and is tagged bad, while every other group shows the current
 * season and is tagged good. Each frame the progress of the first tween with id MAIN_MOVE is
 * copied into a bar, and rock colliders are switched by the hedgehog's height. When that tween
 * completes, the screen fades to black, and after a delay the shared map index moves to the next
 * season, or the game ends good after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;

public class SetSeasonObjects : MonoBehaviour {

    public ObjectSequence Seasons;
    public ObjectSequence SeasonsBg;
    public ObjectSequence[] seasonObjects;
    Randomizer setBadRandomObject;
    Randomizer ChildObjectRandom;
    public Transform[] rocks;
    public GameObject BlackBG;
    public GameObject hedgehog;
    public ScalingBar bar;
    public IndexMap Map;

    public HedgehogSetup hog;

    private bool tweenPlay = true;

    int badIndex;
    public float delay;
    // Start is called before the first frame update
    void Start() {
        // One randomizer picks the bad group; the other, built with bounds 0 and 3, picks both the
        // bad group's season and each shown variant.
        setBadRandomObject = new Randomizer(0, seasonObjects.Length - 1, true);
        ChildObjectRandom = new Randomizer(0, 3, true);
        DoStart();
    }

    // Update is called once per frame
    void Update() {

        if (tweenPlay) {
            // ElapsedPercentage(true) counts loops too and gives 0 to 1, so the bar gets 0 to 100.
            bar.precentage = DOTween.TweensById("MAIN_MOVE")[0].ElapsedPercentage(true) * 100;
        }
        if (hedgehog.transform.position.y >= -1.9f) {
            foreach (Transform rock in rocks) {
                rock.GetComponent<BoxCollider2D>().enabled = true;
            }
        } else {
            foreach (Transform rock in rocks) {
                rock.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    public void DoStart() {
        badIndex = setBadRandomObject.getRandom(false);
        int random;
        // Redraws until the value differs from Map.mapIndex, so the odd object always comes from
        // another season.
        do { random = ChildObjectRandom.getRandom(false); } while (random == Map.mapIndex);
        Debug.Log(random);
        seasonObjects[badIndex].setCurrentChildIndex(random);
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(ChildObjectRandom.getRandom(false));
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<CircleCollider2D>().enabled = true;
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.gameObject.tag = "bad";
        for (int i = 0; i < seasonObjects.Length; i++) {
            if (i != badIndex) {
                seasonObjects[i].setCurrentChildIndex(Map.mapIndex);
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(ChildObjectRandom.getRandom(false));
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<CircleCollider2D>().enabled = true;
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.gameObject.tag = "good";
            }
        }
    }
    public void TweenComplete() {
        BlackBG.GetComponent<SpriteRenderer>().DOFade(1,0.2f).SetEase(Ease.Linear);
        // With N children in Seasons, the last stage is mapIndex N-1; e.g. with 4 the game ends
        // once mapIndex reaches 3.
        if (Map.mapIndex >= Seasons.transform.childCount - 1) {
            StopGame();
        }else{
            StartCoroutine(Next(delay));
            // Update stops reading tween progress until Next sets tweenPlay again.
            tweenPlay = false;
        }
    }
    public IEnumerator Next(float delay) {
        yield return new WaitForSeconds(delay);
        BlackBG.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetEase(Ease.Linear);
        Map.mapIndex += 1;
        Seasons.setCurrentChildIndex(Map.mapIndex);
        SeasonsBg.setCurrentChildIndex(Map.mapIndex);
        tweenPlay = true;
    }
    private void StopGame() {
        tweenPlay = false;
        Debug.Log("END GAME GOOD");
        hog.endGameGood();
    }
}
