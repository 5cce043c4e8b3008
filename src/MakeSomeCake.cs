/*
 * Runs a cake-baking game. Each round shows a random recipe; the player clicks ingredients, and
 * the OK button compares the click counts with the recipe. A correct cake runs a chain of timed
 * callbacks that shows the finished cake and then starts the next round, or completes the level
 * after toAsk rounds. A wrong cake costs a life, then resets the bowl for another try on the same
 * recipe. canClick blocks input while animations run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class MakeSomeCake : MainGameScript {

    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner cakeDoneEffectPrefab;
    public ParticleSystemCleaner smokeEffectPrefab;

    public GameObject reloadBtn;

    public float receipMoveSpeed = 1f;

    public float itemMoveSpeed = 1f;

    public float receipInitialXCoord = 5f;

    public ObjectSequence receipt;
    public ObjectSequence cakeDone;

    public GameObject[] clickableItems;
    public GameObject[] itemPrefabs;
    public ObjectSequence[] whiteNumbers;
    public Transform owenTransform;
    public Animator owenAnimator;
    public Transform cakeAluat;
    public GameObject cakeBowl;
    public GameObject okButton;

    public bool canClick;

    /// <summary>
    /// Number of recipes to complete; it is compared with asked, which putQ increments as each
    /// round starts.
    /// </summary>
    public int toAsk = 3;

    int asked;

    /// <summary>
    /// Click count for each recipe entry, parallel to currentReceipe.nrOfItems and capped at 9.
    /// </summary>
    public int[] receipItemCounts;
    Randomizer rndReceip;
    CakeReceipe currentReceipe;

    List<GameObject> alreadyClicked;

    /// <summary>
    /// Dough growth per counted ingredient, 1 divided by the recipe's total item count, so a full
    /// recipe takes the scale from 0 to 1; e.g. 4 items give 0.25 each.
    /// </summary>
    float cakeAluatIncreaseAmount;
    int currentReceipIndex;
    float cakeDoneYInitialCoord;
    /// <summary>
    /// Ingredient copies still flying to the oven, kept so ResetGame can stop their tweens and
    /// destroy them.
    /// </summary>
    List<GameObject> newItems;

    /// <summary>
    /// Clicks on ingredients absent from the recipe; any value above zero fails the check.
    /// </summary>
    int notReceipItemCount;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;
    // Start is called before the first frame update
    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        foreach (GameObject item in clickableItems) {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += CakeObjectClicket;
        }
        okButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += OkButtonClicked;
        reloadBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReloadButtonClicked;
        rndReceip = new Randomizer(receipt.children, true);
        // The start height is stored so MoveDoneCakeDown can bring the finished cake back down to
        // it after it appears near the bowl.
        cakeDoneYInitialCoord = cakeDone.transform.position.y;

        putQ();
    }

    private void ReloadButtonClicked(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            sManager.Play(clickFXClip);
            ResetGame();
        }
    }

    private void ResetWhiteNumbers() {
        foreach (ObjectSequence sequence in whiteNumbers) {
            sequence.setCurrentChildIndex(0);
            if (sequence.gameObject.activeSelf) {
                sequence.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears one attempt without changing the recipe: counters, white digits, flying items, and
    /// the dough, which restarts at zero height.
    /// </summary>
    private void ResetGame() {
        notReceipItemCount = 0;
        cakeBowl.SetActive(true);
        cakeDone.gameObject.SetActive(false);
        ResetWhiteNumbers();
        alreadyClicked = new List<GameObject>();
        for (int i = 0; i < receipItemCounts.Length; i++) {
            receipItemCounts[i] = 0;
        }
        // DOKill stops pending tweens without completing them, so their callbacks do not later
        // grow the dough of the reset bowl.
        foreach (GameObject go in newItems) {
            go.transform.DOKill();
            Destroy(go);
        }
        newItems = new List<GameObject>();
        cakeAluat.localScale = new Vector3(1, 0, 1);
    }

    private void OkButtonClicked(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            //Compare objects to receips
            bool receipOK = true;
            // Any off-recipe click fails at once; otherwise every count must equal the recipe
            // exactly, so too few and too many of an ingredient both fail.
            if (notReceipItemCount > 0) {
                receipOK = false;
            } else {
                for (int i = 0; i < currentReceipe.nrOfItems.Length; i++) {
                    if (currentReceipe.nrOfItems[i] != receipItemCounts[i]) {
                        receipOK = false;
                        break;
                    }
                }
            }
            // Input stays blocked until FryCakeDone or StartGame in the next round enables it
            // again.
            canClick = false;
            if (receipOK) {
                //show some effect/sfx and ask for another cake
                Debug.Log("GOOD CLICK, ALL ITEMS OK");
                sManager.Play(goodFXClip);
                ParticleSystemCleaner pcs = Instantiate(cakeDoneEffectPrefab, owenTransform.position, Quaternion.identity);
                pcs.ParticleSystemDone += CakeFryDone;

                receipt.transform.DOMoveX(receipInitialXCoord, pcs.maxLifeTime).SetEase(Ease.InQuad);

                owenAnimator.Play("cuptor_se_inchide", 0);
            } else {
                //Start fry cake animation
                owenAnimator.Play("cuptor_se_inchide", 0);
                Invoke("StartFryingCake", 0.1f);
            }
        }
    }

    private void StartFryingCake() {
        Debug.Log("BAD CLICK, SOME ITEMS NOT OK");
        sManager.Play(badFXClip);
        // When the value returned is zero or less, the level ends here, and no smoke or reset
        // follows.
        if (lifeHUD.decreaseLifes() <= 0) {
            Debug.Log("END GAME BAD");
            die(DIE_FLAGS.END_GAME);
            return;
        }
        ParticleSystemCleaner pcs = Instantiate(smokeEffectPrefab, owenTransform.position, Quaternion.identity);
        pcs.ParticleSystemDone += FryCakeDone;
    }

    private void FryCakeDone(ParticleSystemEvent target) {
        owenAnimator.Play("cuptor_se_deschide", 0);
        ResetGame();
        canClick = true;
    }

    private void CakeFryDone(ParticleSystemEvent target) {
        cakeBowl.SetActive(false);
        // The finished cake uses the recipe's child index, so cakeDone's children must be in the
        // same order as receipt's.
        cakeDone.setCurrentChildIndex(currentReceipIndex);
        cakeDone.transform.position = new Vector3(cakeBowl.transform.position.x, cakeBowl.transform.position.y - 0.7f, 0);
        cakeDone.gameObject.SetActive(true);
        owenAnimator.Play("cuptor_se_deschide", 0);
        Invoke("MoveDoneCakeDown", 0.5f);
    }

    private void MoveDoneCakeDown() {
        cakeDone.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground3";
        cakeDone.transform.DOMoveY(cakeDoneYInitialCoord, 1f).SetEase(Ease.InOutQuad);

        // Delay chain: CakeFryDone waits 0.5 s before this, then 3 s more before StartNewCake.
        Invoke("StartNewCake", 3);
    }

    private void StartNewCake() {
        // asked already counts the current round, so with toAsk = 3 the level completes after the
        // third correct cake.
        if (asked >= toAsk) {
            Debug.Log("END GAME GOOD");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        } else {
            putQ();
        }
    }

    private void CakeObjectClicket(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            if (!alreadyClicked.Contains(target)) {
                //Play some animation/sfx reaction
                int itemIndex = Array.IndexOf(clickableItems, target);

                // clickableItems, whiteNumbers and itemPrefabs are parallel arrays indexed by the
                // clicked object's position.
                int currIdx = (int)whiteNumbers[itemIndex].CurrentChildIndex;
                currIdx++;
                // Each white digit counts clicks on one ingredient; once it is on its last child,
                // more clicks on that ingredient are ignored, with no sound or count change.
                if (currIdx >= whiteNumbers[itemIndex].children.Length) {
                    return;
                }
                sManager.Play(clickFXClip);
                whiteNumbers[itemIndex].setCurrentChildIndex(currIdx);
                if (!whiteNumbers[itemIndex].gameObject.activeSelf) {
                    whiteNumbers[itemIndex].gameObject.SetActive(true);
                }
                bool canIncreaseAluat = true;
                int idxInReceip = ItemIsInReceip(target);
                if (idxInReceip > -1) {
                    receipItemCounts[idxInReceip] = receipItemCounts[idxInReceip] + 1;
                    // Counts stop at 9; a click past that still sends an item flying but does not
                    // grow the dough.
                    if (receipItemCounts[idxInReceip] > 9) {
                        receipItemCounts[idxInReceip] = 9;
                        canIncreaseAluat = false;
                    }
                } else {
                    notReceipItemCount++;
                }
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

                GameObject newItem = Instantiate(itemPrefabs[itemIndex], target.transform.position, Quaternion.identity);
                newItems.Add(newItem);
                newItem.transform.DOScale(Vector3.zero, itemMoveSpeed).SetEase(Ease.InQuad);
                // canIncreaseAluat is captured for each click, and the dough grows when that item
                // reaches the oven, not at the click.
                newItem.transform.DOMove(owenTransform.position, itemMoveSpeed).SetEase(Ease.InOutQuad).OnComplete(
                    () => {
                        DestroyNewItem(newItem, canIncreaseAluat);
                    }
                );
                alreadyClicked = new List<GameObject>();
            }
        }
    }

    /// <summary>
    /// Returns the first recipe entry whose enum name equals the object's name, or -1; that index
    /// also picks the slot in receipItemCounts.
    /// </summary>
    private int ItemIsInReceip(GameObject target) {
        int idx = -1;
        for (int i = 0; i < currentReceipe.itemTypes.Length; i++) {
            if (currentReceipe.itemTypes[i].ToString() == target.name) {
                idx = i;
                break;
            }
        }
        return idx;
    }

    private void DestroyNewItem(GameObject newItem, bool canIncreaseAluat) {
        if (canIncreaseAluat) {
            // Height is capped at 2, twice a full recipe; e.g. at 0.25 per item, eight counted
            // items reach the cap.
            float newScaleY = cakeAluat.localScale.y + cakeAluatIncreaseAmount;
            if (newScaleY > 2) {
                newScaleY = 2;
            }
            cakeAluat.localScale = new Vector3(1, newScaleY, 1);
        }

        if (newItem == null) return;
        if (newItems.Contains(newItem)) newItems.Remove(newItem);

        Destroy(newItem);
    }

    private void putQ() {
        asked++;
        alreadyClicked = new List<GameObject>();
        newItems = new List<GameObject>();

        //show new receip
        currentReceipIndex = rndReceip.getRandom(false);
        receipt.setCurrentChildIndex(currentReceipIndex);
        currentReceipe = receipt.CurrentChild.GetComponent<CakeReceipe>();
        // New counts sized to the new recipe, which may have a different number of entries.
        receipItemCounts = new int[currentReceipe.nrOfItems.Length];
        cakeAluatIncreaseAmount = 1f / NumberOfReceipItems();
        ResetGame();

        // Clicks stay disabled until the recipe card has slid to x = 0.
        receipt.transform.DOMoveX(0f, receipMoveSpeed).SetEase(Ease.OutQuad).OnComplete(StartGame);
    }

    private float NumberOfReceipItems() {
        int total = 0;
        foreach (int nr in currentReceipe.nrOfItems) {
            total += nr;
        }
        return total;
    }

    private void StartGame() {
        canClick = true;
    }
}
