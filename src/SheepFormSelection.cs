/*
 * Runs a shape-pattern minigame on four clickable circles. Start registers sounds and click
 * handlers, then DoStart builds each round by calling one of three layout methods, which fill a
 * row of reference slots in shapes with kind and variant indices and set up the circles with one
 * correct answer and decoys. ClickedCircle blocks input through canClick and then does one of two
 * things: it animates the correct circle into the row's empty answer slot and schedules WaitFor,
 * or it cuts a sheep piece and schedules ClipperReturn. WaitFor runs Restore, hideShapes and
 * HideCirlces together and invokes DoStart 2.5 seconds later, after Restore's two seconds of
 * waiting, so the lists and cursors Restore clears are empty before the next layout fills them.
 * Lost lives and cut sheep pieces both end the game on repeated wrong clicks.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;

/// <summary>
/// Minigame controller: each round places one correct shape on one of four circles and decoys on
/// the rest. Asked counts rounds started and ends the game with die(DIE_FLAGS.COMPLETE_LEVEL) once
/// it reaches ToAsk. Every third correct answer advances SequenceIndex, which picks the layout (1, 2
/// or 3 reference shapes).
/// </summary>
public class SheepFormSelection : MainGameScript
{
    /// <summary>
    /// ClickedCircle treats the value returned by decreaseLifes as the lives left and ends the game
    /// when it is zero or below.
    /// </summary>
    public LifeHUD lifeHUD;
    /// <summary>
    /// goodFX and badFX are registered in Start under the "SFX" group and played through the
    /// SoundClip handles below on correct and wrong clicks.
    /// </summary>
    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// -> 0 Cazanele mari
    /// -> 1 Dirijalbul
    /// -> 2 Inima
    /// -> 3 Tunul
    /// -> 4 Cutia cu cadouri
    /// -> 5 Balkonul
    /// </summary>
    public ObjectSequence[] shapes;

    /// <summary>
    /// -> 0 Lila
    /// -> 1 Albastru
    /// -> 2 Portocaliu
    /// -> 3 Verde
    /// </summary>
    public GameObject[] circles;
    /// <summary>
    /// Indexed by circle index: a correct click on circle i reveals hiddenObjects[i]. Circles 2 and
    /// 3 reveal child objects instead of fading in a sprite, and Restore fades or hides them all
    /// again.
    /// </summary>
    public GameObject[] hiddenObjects; //-> 2, 3 inima, onomatopeea si steaua (pentru cazanele mari)

    /// <summary>
    /// Hidden when the correct circle reaches the answer slot and shown again by DoStart. Its first
    /// child holds three cloud states: child 0 is the normal one, child 1 is shown after a correct
    /// click and child 2 during a wrong one.
    /// </summary>
    public GameObject sheep;
    /// <summary>
    /// One piece is activated per wrong click, in order, through pieceIndex; ClipperReturn ends the
    /// game once the last piece has been shown.
    /// </summary>
    public GameObject[] sheepPieces;

    /// <summary>
    /// Particle prefab instantiated at the sheep's position on every correct click.
    /// </summary>
    public ParticleSystemCleaner Spoff;

    /// <summary>
    /// Picks the next sheep piece. It starts at 0 and is only incremented in ClipperReturn, never
    /// reset between rounds, so wrong clicks add up over the whole game.
    /// </summary>
    int pieceIndex;

    /// <summary>
    /// Randomizer pentru formele care au aparut
    /// </summary>
    Randomizer shapeRandom;
    /// <summary>
    /// Moved onto the sheep during a wrong click and back to ClipperPosition two seconds later by
    /// ClipperReturn.
    /// </summary>
    public GameObject Clipper;

    /// <summary>
    /// Randomizer pentru childul unui sequence de cerc(forma gresita).
    /// </summary>
    Randomizer badChildSeqRandom;
    /// <summary>
    /// Randomizer ce o sa ia nume formei bune.
    /// </summary>
    Randomizer goodChildSeqRandom;
    /// <summary>
    /// Randomizer pentru formele gresite
    /// </summary>
    Randomizer badShapeChildRandom;

    /// <summary>
    /// Randomizer pentru pozitia cercului 
    /// </summary>
    Randomizer CircleRandom;
    /// <summary>
    /// Rebuilt for each decoy circle from that circle's variant count, so its range follows the
    /// kind just selected.
    /// </summary>
    Randomizer badCircleRnd;

    /// <summary>
    /// Randomizer pentru cercurile cu culori
    /// </summary>
    Randomizer circleCollorsRandom;

    /// <summary>
    /// Index-ul formei
    /// </summary>
    int ShapeIndex;

    /// <summary>
    /// Index-ul secventei - initial e 0
    /// </summary>
    int SequenceIndex;

    /// <summary>
    /// Cursors used when a layout copies its first reference slots into the repeat slots; each
    /// advances once per copied slot, so both must start at 0 for slot k to copy entry k.
    /// </summary>
    int repeatKindIndex = 0, repeatVariantIndex = 0;

    /// <summary>
    /// Kinds of the decoy reference slots, in slot order. usedIndex holds their variants at the
    /// same positions, so entry k of both lists describes reference slot k.
    /// </summary>
    List<int> shapeCurrentIndex = new List<int>();

    /// <summary>
    /// Noi folosim index-uri diferite pentru a retine index-ul formelor
    /// </summary>
    List<int> usedIndex = new List<int>();

    /// <summary>
    /// Receives the kind of the correct shape each round; Restore clears it.
    /// </summary>
    List<int> usedShapes = new List<int>();

    /// <summary>
    /// Variants already given to decoy circles this round in the first two layouts, so no two
    /// decoys of the same kind show the same variant; Restore clears it.
    /// </summary>
    List<int> usedFormCollors = new List<int>();

    /// <summary>
    /// Circle that held the correct answer in the previous round. It starts at -1 so the first
    /// round may use any circle, and every layout rejects a repeat, so the correct answer never
    /// stays on the same circle two rounds running.
    /// </summary>
    int lastUsedPosition = -1;

    /// <summary>
    /// Number of reference slots filled before the repeat slots: 3 in the second layout and 4 in
    /// the third. The repeat slots start at this index.
    /// </summary>
    int maxShapes;

    /// <summary>
    /// Index-ul care ne va ajuta sa stim unde sa punem forma buna
    /// </summary>
    int goodCircleIndex = 0;

    /// <summary>
    /// Counts correct answers in the current layout. The third one resets it to 0 and advances
    /// SequenceIndex, so rounds 1 to 3 use the first layout, rounds 4 to 6 the second and every
    /// later round the third; wrong clicks don't count.
    /// </summary>
    int SequenceInterval;

    /// <summary>
    /// Intrebarile puse - oile salvate 
    /// </summary>
    [ReadOnly] public int Asked = 0;

    /// <summary>
    /// Intrebarile care vor fi puse
    /// </summary>
    public int ToAsk;

    /// <summary>
    /// Start position of hiddenObjects[3]; Restore tweens it back here to undo the 2.75-unit raise
    /// from a correct click on circle 3.
    /// </summary>
    Vector3 hPosition;
    /// <summary>
    /// Start positions of the circles. A correct click moves a circle onto the answer slot, and
    /// Restore snaps each one back from this array.
    /// </summary>
    Vector3[] circlesIPos;

    /// <summary>
    /// Gate for ClickedCircle. Every accepted click sets it false, and it becomes true again when
    /// showCircles finishes or ClipperReturn resumes the round, so clicks during animations are
    /// ignored.
    /// </summary>
    bool canClick;

    /// <summary>
    /// Clipper's scene position, captured in Start before any wrong click moves it.
    /// </summary>
    Vector3 ClipperPosition;

    /// <summary>
    /// Counts the pieces cut so far; ClipperReturn compares it with the last index of sheepPieces
    /// before allowing another wrong click.
    /// </summary>
    int CutPiecesIndex;

    #region Audio

    /// <summary>
    /// Handles returned by addSound in Start; ClickedCircle plays these rather than the raw
    /// AudioClips.
    /// </summary>
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    #endregion

    /// <summary>
    /// Needs circles, at least four hiddenObjects and Clipper assigned in the inspector. It records
    /// their start positions before DoStart runs the first round, because later rounds move them.
    /// </summary>
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Picks shape kinds for the reference slots throughout the game; created once and kept
        // across rounds.
        shapeRandom = new Randomizer(0, 5, true);

        ClipperPosition = Clipper.transform.position;

        foreach (GameObject circle in circles)
        {
            // Every circle shares ClickedCircle, which tells them apart by the clicked object's
            // position in circles.
            circle.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedCircle;
        }
        // CircleRandom chooses the correct circle and circleCollorsRandom the colour child shown
        // on each circle; both are created once and kept across rounds.
        CircleRandom = new Randomizer(0, 3, true);

        circleCollorsRandom = new Randomizer(0, 3, true);

        hPosition = hiddenObjects[3].transform.position;

        circlesIPos = new Vector3[circles.Length];
        for (int i = 0; i < circles.Length; i++)
        {
            circlesIPos[i] = circles[i].transform.position;
        }

        // The first round starts at once; every later round is started by WaitFor.
        DoStart();
    }

    /// <summary>
    /// Handles only MouseDown while canClick is true. The clicked circle's index is compared with
    /// the goodCircleIndex set by the last layout method. A match completes the round; any other
    /// circle costs a life and cuts a sheep piece, and the round stays open.
    /// </summary>
    void ClickedCircle(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                int targetIndex = System.Array.IndexOf(circles, target);
                if (targetIndex == goodCircleIndex)
                {
                    // Cleared before the animations start so a second click during the tweens
                    // cannot score twice; showCircles in the next round sets it again.
                    canClick = false;
                    Instantiate(Spoff, sheep.transform.position, Quaternion.identity);
                    sManager.Play(goodFXClip);
                    // The three branches differ only in their slots. Layout 1 moves the circle to
                    // shapes[3] and copies shapes[1], layout 2 uses shapes[5] and shapes[2], and
                    // layout 3 uses shapes[7] and shapes[3]. In each case the first slot is the
                    // one after the last filled reference slot and the second is the slot holding
                    // the correct shape.
                    if (SequenceIndex == 0)
                    {
                        SpriteRenderer[] allRend = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer rend in allRend)
                        {
                            // Fading every child renderer hides the circle's colour and shape
                            // while it flies to the slot; Restore sets their alpha back to 1.
                            rend.DOFade(0f, 0.5f).SetEase(Ease.Linear);
                        }
                        circles[targetIndex].transform.DOMove(shapes[3].transform.position, 0.5f).SetEase(Ease.Linear).
                            OnComplete(() => {
                                sheep.SetActive(false);
                                shapes[3].gameObject.SetActive(true);
                                // The answer slot takes the outer kind index and inner variant
                                // index of shapes[1]. Slots 0 and 2 show the decoy variant x and
                                // slot 1 the correct variant y, so the row then reads x, y, x, y.
                                shapes[3].setCurrentChildIndex(shapes[1].CurrentChildIndex);
                                ObjectSequence seq1 = shapes[1].CurrentChild.GetComponent<ObjectSequence>();
                                shapes[3].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(seq1.CurrentChildIndex);

                                // The correct circle stays visible at 0.6 scale while the other
                                // three shrink to 0; HideCirlces later shrinks it too.
                                circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);
                                for (int i = 0; i < circles.Length; i++)
                                {
                                    if (i != targetIndex)
                                        circles[i].transform.DOScale(0f, 1f).SetEase(Ease.OutBounce);
                                }

                                // targetIndex equals goodCircleIndex here, so each case reveals
                                // the object tied to the clicked circle. Circle 2 turns on child 4
                                // of hiddenObjects[2], circle 3 raises hiddenObjects[3] by 2.75
                                // units and turns on its child 3, and any other circle fades in
                                // its object's own sprite.
                                if (targetIndex == 2)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);
                                }
                                else if (targetIndex == 3)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    Vector3 newPos = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);
                                    hiddenObjects[goodCircleIndex].transform.DOMove(newPos, 0.5f).SetEase(Ease.Linear);
                                    hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                                }
                                else
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);
                                }
                            });
                    }
                    else if (SequenceIndex == 1)
                    {
                        SpriteRenderer[] allRend = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer rend in allRend)
                        {
                            rend.DOFade(0f, 0.5f).SetEase(Ease.Linear);
                        }
                        circles[targetIndex].transform.DOMove(shapes[5].transform.position, 0.5f).SetEase(Ease.Linear).
                            OnComplete(() => {
                                sheep.SetActive(false);
                                shapes[5].gameObject.SetActive(true);
                                // Same steps as the first layout: the answer slot shapes[5] copies
                                // shapes[2], the slot the second layout fills with the correct
                                // shape.
                                shapes[5].setCurrentChildIndex(shapes[2].CurrentChildIndex);
                                ObjectSequence seq2 = shapes[2].CurrentChild.GetComponent<ObjectSequence>();
                                shapes[5].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(seq2.CurrentChildIndex);

                                circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);
                                for (int i = 0; i < circles.Length; i++)
                                {
                                    if (i != targetIndex)
                                        circles[i].transform.DOScale(0f, 1f).SetEase(Ease.OutBounce);
                                }
                                if (targetIndex == 2)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);
                                }
                                else if (targetIndex == 3)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    Vector3 newPos = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);
                                    hiddenObjects[goodCircleIndex].transform.DOMove(newPos, 0.5f).SetEase(Ease.Linear);
                                    hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                                }
                                else
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);
                                }
                            });
                    }
                    else
                    {
                        SpriteRenderer[] allRend = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer rend in allRend)
                        {
                            rend.DOFade(0f, 0.5f).SetEase(Ease.Linear);
                        }
                        circles[targetIndex].transform.DOMove(shapes[7].transform.position, 0.5f).SetEase(Ease.Linear).
                            OnComplete(() => {
                                sheep.SetActive(false);
                                shapes[7].gameObject.SetActive(true);
                                // In the third layout shapes[3] holds the correct shape, and
                                // shapes[7] is the answer slot after the three repeat slots.
                                shapes[7].setCurrentChildIndex(shapes[3].CurrentChildIndex);
                                ObjectSequence seq3 = shapes[3].CurrentChild.GetComponent<ObjectSequence>();
                                shapes[7].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(seq3.CurrentChildIndex);

                                circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);
                                for (int i = 0; i < circles.Length; i++)
                                {
                                    if (i != targetIndex)
                                        circles[i].transform.DOScale(0f, 1f).SetEase(Ease.OutBounce);
                                }
                                if (targetIndex == 2)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);
                                }
                                else if (targetIndex == 3)
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    Vector3 newPos = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);
                                    hiddenObjects[goodCircleIndex].transform.DOMove(newPos, 0.5f).SetEase(Ease.Linear);
                                    hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                                }
                                else
                                {
                                    hiddenObjects[targetIndex].SetActive(true);
                                    hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);
                                }
                            });
                    }

                    //do some animation for the sheep
                    Transform sCloud = sheep.transform.GetChild(0);
                    // Swaps the cloud from its normal child to the correct-answer child; Restore
                    // swaps them back.
                    sCloud.transform.GetChild(0).gameObject.SetActive(false); // sheep1 disabled
                    sCloud.transform.GetChild(1).gameObject.SetActive(true); // sheep2 active

                    // SequenceIndex changes only after the branch above has chosen its slots, and
                    // the tween callbacks don't read it, so a new layout takes effect from the
                    // next DoStart. Example: the third correct answer in layout 1 takes
                    // SequenceInterval from 3 to 0 and SequenceIndex from 0 to 1.
                    SequenceInterval++;
                    if (SequenceInterval >= 3)
                    {
                        SequenceInterval = 0;
                        SequenceIndex++;
                    }
                    // Three seconds leave the 0.5-second move and the reveal tweens time to finish
                    // before WaitFor starts tearing the round down.
                    float time = 3f;

                    StartCoroutine(WaitFor(time));
                }
                else
                {
                    Debug.Log("Bad click!!!");
                    canClick = false;

                    //play bad fx
                    sManager.Play(badFXClip);

                    // Running out of lives ends the game at once. CancelInvoke and
                    // StopAllCoroutines first stop any pending DoStart or ClipperReturn so they
                    // cannot restart play after die(DIE_FLAGS.END_GAME).
                    int nrOfLives = lifeHUD.decreaseLifes();
                    if (nrOfLives <= 0)
                    {
                        CancelInvoke();
                        StopAllCoroutines();
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                    }
                    else
                    {
                        // Disabling the collider takes this wrong circle out of play for the rest
                        // of the round; Restore enables it again. The other circles become
                        // clickable once ClipperReturn sets canClick.
                        circles[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                        // The clipper jumps onto the sheep, the next piece appears and the cloud
                        // switches to child 2. ClipperReturn undoes the clipper and cloud changes
                        // after two seconds but leaves the piece shown.
                        Clipper.transform.position = sheep.transform.position;
                        sheepPieces[pieceIndex].gameObject.SetActive(true);
                        Transform sCloud = sheep.transform.GetChild(0);
                        sCloud.transform.GetChild(0).gameObject.SetActive(false); // sheep1 disabled
                        sCloud.transform.GetChild(2).gameObject.SetActive(true); // sheep3 active
                        StartCoroutine(ClipperReturn());
                    }
                }

            }
        }
    }

    /// <summary>
    /// Restore, hideShapes and HideCirlces start together, and DoStart is invoked 2.5 seconds
    /// later, after Restore's 1.5 + 0.5 seconds of waits, so circles, slots and lists are reset
    /// before the next layout fills them. CancelInvoke in the wrong-click path cancels this pending
    /// DoStart.
    /// </summary>
    IEnumerator WaitFor(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(Restore());
        Invoke("DoStart", 2.5f);
        StartCoroutine(hideShapes());
        StartCoroutine(HideCirlces());
    }

    /// <summary>
    /// Example with four pieces: the first three wrong clicks show pieces 0 to 2 and raise
    /// CutPiecesIndex to 3. The fourth shows piece 3, and since 3 &gt;= 4 - 1 the game ends, unless
    /// lives ran out first.
    /// </summary>
    IEnumerator ClipperReturn()
    {
        yield return new WaitForSeconds(2f);
        Clipper.transform.position = ClipperPosition;
        Transform sCloud = sheep.transform.GetChild(0);
        sCloud.transform.GetChild(0).gameObject.SetActive(true); // sheep1 avtive
        sCloud.transform.GetChild(2).gameObject.SetActive(false); // sheep3 disabled

        if (CutPiecesIndex >= sheepPieces.Length - 1)
        {
            Debug.Log("END GAME BAD!!!");
            // canClick stays false, so ClickedCircle ignores any click after die.
            canClick = false;
            die(DIE_FLAGS.END_GAME);
        }
        else
        {
            CutPiecesIndex++;
            pieceIndex++;
            // Clicking resumes on the same layout without rebuilding it, and the wrong circle's
            // collider stays off.
            canClick = true;
        }
    }

    /// <summary>
    /// Declar sau sterg in metoda DoStart()
    /// </summary>
    void DoStart()
    {
        // The sheep is shown again because a correct click hid it. Asked is checked before the
        // increment: with ToAsk = 9 the ninth round is built while Asked is 8, and the DoStart
        // after that round's correct answer finds 9 >= 9 and completes the level. Any
        // SequenceIndex above 1 falls through to the third layout.
        sheep.SetActive(true);
        if (Asked >= ToAsk)
        {
            Debug.Log("END GAME GOOD!!!");
            canClick = false;
            die(DIE_FLAGS.COMPLETE_LEVEL);
            return;
        }
        else
        {
            if (SequenceIndex == 0)
            {
                DoFirstSequence();
            }
            else if (SequenceIndex == 1)
            {
                DoSecundSequence();
            }
            else
            {
                DoThirdSequence();
            }
        }
        Asked++;
    }

    //-> Matrice cind prima secventa
    //-> 2, 3 inima, onomatopeea, steaua
    //-> 0 Cazanele mari
    //-> 1 Dirijalbul
    //-> 2 Inima
    //-> 3 Tunul
    //-> 4 Cutia cu cadouri
    //-> 5 Balkonul
    IEnumerator Restore()
    {
        // Index lists and the repeatKindIndex/repeatVariantIndex cursors are cleared at once, before
        // the wait. The next layout method reads them with both cursors starting from 0.
        usedIndex.Clear();
        usedShapes.Clear();
        usedFormCollors.Clear();
        shapeCurrentIndex.Clear();
        repeatKindIndex = 0;
        repeatVariantIndex = 0;
        yield return new WaitForSeconds(1.5f);
        // With zero duration, DOFade sets every circle sprite straight back to full alpha, undoing
        // the correct circle's fade after HideCirlces has started shrinking the circles.
        for (int i = 0; i < circles.Length; i++)
        {
            SpriteRenderer[] allRend = circles[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer rend in allRend)
            {
                rend.DOFade(1f, 0f).SetEase(Ease.Linear);
            }
        }
        // Returns the cloud to its normal child after the correct-answer state.
        Transform sCloud = sheep.transform.GetChild(0);
        sCloud.transform.GetChild(0).gameObject.SetActive(true); // sheep1 avtive
        sCloud.transform.GetChild(1).gameObject.SetActive(false); // sheep2 disabled

        for (int i = 0; i < hiddenObjects.Length; i++)
        {
            // Indexes 2 and 3 are handled together. hiddenObjects[2] is switched off and
            // hiddenObjects[3] tweens back to hPosition; when it arrives, every child of
            // hiddenObjects[2] and the child with the same index in hiddenObjects[3] are switched
            // off, so hiddenObjects[3] needs at least as many children as hiddenObjects[2].
            if (i == 2 || i == 3)
            {
                hiddenObjects[2].gameObject.SetActive(false);
                hiddenObjects[3].transform.DOMove(hPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    hiddenObjects[3].transform.GetChild(3).gameObject.SetActive(false);
                    for (int j = 0; j < hiddenObjects[2].transform.childCount; j++)
                    {
                        hiddenObjects[2].transform.GetChild(j).gameObject.SetActive(false);
                        hiddenObjects[3].transform.GetChild(j).gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                // The other hidden objects stay active but fade to zero alpha, ready to fade in on
                // a later correct click.
                hiddenObjects[i].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetEase(Ease.Linear);
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Children 0 to 3 of each circle are the colour sprites the layout methods switch on. All
        // four are switched off here, each circle returns to its start position, and any collider
        // disabled by a wrong click is enabled again.
        for (int i = 0; i < circles.Length; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                //dezactivam culorile
                circles[i].transform.GetChild(j).gameObject.SetActive(false);
            }
            //ii dam pozitia displacedata
            circles[i].transform.position = circlesIPos[i];
            circles[i].GetComponent<CircleCollider2D>().enabled = true;
        }
        // All slots are deactivated, and each layout reactivates only the slots it fills, so slots
        // a layout doesn't use stay hidden.
        for (int i = 0; i < shapes.Length; i++)
        {
            shapes[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the first layout around one shape kind, ShapeIndex. Reference slots 0 and 2 show a
    /// decoy variant x, slot 1 the correct variant y, and the correct circle also shows y.
    /// showCircles runs in parallel and enables clicks once the circles have grown.
    /// </summary>
    void DoFirstSequence()
    {
        StartCoroutine(showCircles());
        //luam o forma random pe care o dam sa inceapa de la sequenta 0 pana sa termine
        ShapeIndex = shapeRandom.getRandom(false);
        shapes[0].gameObject.SetActive(true);
        shapes[0].setCurrentChildIndex(ShapeIndex);
        shapes[2].gameObject.SetActive(true);
        shapes[2].setCurrentChildIndex(ShapeIndex);

        //luam random un obiect din secventa pentru formele gresite
        ObjectSequence CurrentChild = shapes[0].CurrentChild.GetComponent<ObjectSequence>();
        // Slots 0 and 2 share one decoy variant, drawn from the variant count of the chosen kind.
        badChildSeqRandom = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
        int badShapeIndexRand = badChildSeqRandom.getRandom(false);
        CurrentChild.setCurrentChildIndex(badShapeIndexRand);
        CurrentChild = shapes[2].CurrentChild.GetComponent<ObjectSequence>();
        CurrentChild.setCurrentChildIndex(badShapeIndexRand);

        //luam un index random negresit
        int currentSeqShapeRandom = ShapeIndex;
        //retinem index-ul formei pt a sti forma pe care va trebui sa o mai apasam
        usedShapes.Add(currentSeqShapeRandom);
        //-> Matrice cind prima secventa
        //-> 2, 3 inima, onomatopeea, steaua
        //-> 0 Cazanele mari
        //-> 1 Dirijalbul
        //-> 2 Inima
        //-> 3 Tunul
        //-> 4 Cutia cu cadouri
        //-> 5 Balkonul

        //setam secventa de care o sa avem nevoie la cerc
        shapes[1].gameObject.SetActive(true);
        // currentSeqShapeRandom equals ShapeIndex, so the correct slot, the correct circle and
        // most decoy circles are all the same kind.
        shapes[1].setCurrentChildIndex(currentSeqShapeRandom);
        //acolo o sa luam numele formei pe care va trebui sa o dam pe cerc
        CurrentChild = shapes[1].CurrentChild.GetComponent<ObjectSequence>();
        //Calculam cit de multer Objecte in sps are 
        goodChildSeqRandom = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
        //Luam un index care ne ajuta ca sa platim obiectul bun
        int goodShapeIndexRand = 0;
        // Redraws until the correct variant differs from the decoy variant. The loop ends only
        // when the randomizer returns a different value, so the kind needs more than one variant.
        do
        {
            goodShapeIndexRand = goodChildSeqRandom.getRandom(false); //Forma pt cerc
        } while (goodShapeIndexRand == badShapeIndexRand);
        //Pt a sti numele
        CurrentChild.setCurrentChildIndex(goodShapeIndexRand);
        Debug.Log("Forma buna este: " + shapes[1].CurrentChild.name);

        //luam random cercul
        //-> 0 Lila
        //-> 1 Albastru
        //-> 2 Portocaliu
        //-> 3 Verde
        do
        {
            goodCircleIndex = CircleRandom.getRandom(false);
        } while (goodCircleIndex == lastUsedPosition);
        lastUsedPosition = goodCircleIndex;

        // The correct circle's ObjectSequence is set in two levels, kind then variant, to match
        // slot 1. ClickedCircle copies the answer slot's indices from shapes[1], not from the
        // circle.
        ObjectSequence child = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
        child.setCurrentChildIndex(currentSeqShapeRandom);
        child.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(goodShapeIndexRand);


        //luam random un cerc pentru culoarea gresita
        int circleBad = 0;
        do
        {
            // Random.Range with int arguments excludes the max, so this picks any circle 0..3.
            circleBad = Random.Range(0, circles.Length);
        } while (circleBad == goodCircleIndex);

        //Aici facem sa aducem obiectele la pozitii
        //Facem init la cercuri
        for (int i = 0; i < circles.Length; i++)
        {
            //aici iau random culoarea pentru a arata
            int circleCollorsRandomCollor = circleCollorsRandom.getRandom(false);
            // Each circle, the correct one included, gets a colour child from circleCollorsRandom,
            // chosen without regard to which circle is correct.
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(circleCollorsRandomCollor).gameObject.SetActive(true);//activam culoarea
            }

            //daca formele sunt patrat triungi si stee
            if (i != goodCircleIndex)
            {
                // For kinds 0, 2, 3 and 5, one decoy, circleBad, uses badShapeIndexRand as its
                // kind index and a variant other than the correct one; for kinds 1 and 4 that
                // circle is treated like the others. The remaining decoys keep kind ShapeIndex and
                // draw variants that are neither the correct one nor already in usedFormCollors,
                // so they differ from each other.
                if (ShapeIndex == 0 || ShapeIndex == 2 || ShapeIndex == 3 || ShapeIndex == 5)
                {
                    if (i == circleBad)
                    {
                        child = circles[i].GetComponentInChildren<ObjectSequence>();
                        //dam forma buna ( pt a omiti secventa aceasta - 2)
                        child.setCurrentChildIndex(badShapeIndexRand); //forma bad rand
                        CurrentChild = child.CurrentChild.GetComponent<ObjectSequence>();
                        badCircleRnd = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
                        int shapeBad = 0;
                        do
                        {
                            shapeBad = badCircleRnd.getRandom(false);
                        } while (shapeBad == goodShapeIndexRand);
                        CurrentChild.setCurrentChildIndex(shapeBad);
                    }
                    else
                    {
                        child = circles[i].GetComponentInChildren<ObjectSequence>();
                        child.setCurrentChildIndex(ShapeIndex);
                        CurrentChild = child.CurrentChild.GetComponent<ObjectSequence>();

                        badCircleRnd = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
                        int curShapeSeqRand = 0;
                        // Ends only once a variant comes up that is neither the correct one nor
                        // already used, so the kind must offer enough distinct variants for every
                        // decoy that takes this path.
                        do
                        {
                            curShapeSeqRand = badCircleRnd.getRandom(false);
                        } while (curShapeSeqRand == goodShapeIndexRand || usedFormCollors.Contains(curShapeSeqRand));
                        usedFormCollors.Add(curShapeSeqRand);
                        CurrentChild.setCurrentChildIndex(curShapeSeqRand);
                    }
                }
                else
                {
                    child = circles[i].GetComponentInChildren<ObjectSequence>();
                    child.setCurrentChildIndex(ShapeIndex);
                    CurrentChild = child.CurrentChild.GetComponent<ObjectSequence>();
                    badCircleRnd = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
                    int curShapeSeqRand = 0;
                    do
                    {
                        curShapeSeqRand = badCircleRnd.getRandom(false);
                    } while (curShapeSeqRand == goodShapeIndexRand || usedFormCollors.Contains(curShapeSeqRand));
                    usedFormCollors.Add(curShapeSeqRand);
                    CurrentChild.setCurrentChildIndex(curShapeSeqRand);
                }
            }
        }
        // The reference slots slide into view after the circles are set up.
        StartCoroutine(showShapes());
    }

    /// <summary>
    /// Builds the second layout. Slots 0 and 1 get random kinds A and B with random variants, slot
    /// 2 the correct kind C and its variant, and slots 3 and 4 repeat slots 0 and 1, so the row
    /// reads A, B, C, A, B and the answer slot shapes[5] receives C. One decoy circle shows A
    /// exactly; the other two take the kind left in ShapeIndex with distinct variants.
    /// </summary>
    void DoSecundSequence()
    {
        maxShapes = 3;
        int shapeBad = 0, goodSlot = 2; //aici o sa setam pe goodSlot 2 pentru ca la index-ul de 2 o sa si initializam forma buna

        int child = 0;
        StartCoroutine(showCircles());
        for (int i = 0; i < maxShapes; i++)
        {
            // ShapeIndex is assigned only in this branch, so after the loop it holds slot 1's
            // kind, which the plain decoy circles below use.
            if (i != goodSlot)
            {
                //luam o forma random
                ShapeIndex = shapeRandom.getRandom(false);
                shapeCurrentIndex.Add(ShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(ShapeIndex);
                ObjectSequence sps = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                badShapeChildRandom = new Randomizer(0, sps.transform.childCount - 1, false);
                shapeBad = badShapeChildRandom.getRandom(false);
                usedIndex.Add(shapeBad); //-> indexul formei BAD
                sps.setCurrentChildIndex(shapeBad);
            }
            else
            {
                //luam o forma random
                int PoseShapeIndex = shapeRandom.getRandom(false);
                usedShapes.Add(PoseShapeIndex); //-> indexul formei GOOD
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(PoseShapeIndex);
                ObjectSequence poseSPS = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                goodChildSeqRandom = new Randomizer(0, poseSPS.transform.childCount - 1, false);
                child = goodChildSeqRandom.getRandom(false);
                poseSPS.setCurrentChildIndex(child);
                Debug.Log("Forma buna este: " + shapes[i].CurrentChild.name);
                do
                {
                    goodCircleIndex = CircleRandom.getRandom(false);
                } while (goodCircleIndex == lastUsedPosition);
                lastUsedPosition = goodCircleIndex;


                // Sets the correct circle to the same kind and variant as slot 2.
                ObjectSequence circleSequence = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
                circleSequence.setCurrentChildIndex(PoseShapeIndex);
                circleSequence.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(child);
            }
        }
        int circleRndBad;
        do
        {
            circleRndBad = Random.Range(0, circles.Length);
        } while (circleRndBad == goodCircleIndex);

        //aici o sa facem initializarea pentru a obtine formele gresite
        for (int i = maxShapes; i < maxShapes + 2; i++)
        {
            // With maxShapes = 3, i runs 3 and 4 and the cursors read entries 0 and 1, so slot 3
            // copies slot 0 and slot 4 copies slot 1. Both lists need those two entries, which the
            // loop above adds after Restore has emptied them.
            shapes[i].gameObject.SetActive(true);
            shapes[i].setCurrentChildIndex(shapeCurrentIndex[repeatKindIndex]);
            ObjectSequence poseSPS = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
            poseSPS.setCurrentChildIndex(usedIndex[repeatVariantIndex]);
            repeatVariantIndex++;
            repeatKindIndex++;
        }

        //aici facem sa aducem obiectele la pozitii
        //Facem init la cercuri
        for (int i = 0; i < circles.Length; i++)
        {
            //aici iau random culoarea pentru a arata
            int circleCollorsRandomCollor = circleCollorsRandom.getRandom(false);
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(circleCollorsRandomCollor).gameObject.SetActive(true);//activam culoarea
            }

            //Facem index-ul la formele gresite pe cercuri
            if (i != goodCircleIndex)
            {
                // This decoy copies slot 0 exactly: its kind comes from shapes[0] and its variant
                // from usedIndex[0].
                if (i == circleRndBad)
                {
                    ObjectSequence circleSequence = circles[circleRndBad].GetComponentInChildren<ObjectSequence>();
                    circleSequence.setCurrentChildIndex(shapes[0].CurrentChildIndex);
                    ObjectSequence poseSPS = circleSequence.CurrentChild.GetComponent<ObjectSequence>();
                    badCircleRnd = new Randomizer(0, poseSPS.transform.childCount - 1, false);
                    poseSPS.setCurrentChildIndex(usedIndex[0]);
                }
                else
                {
                    ObjectSequence circleSequence = circles[i].GetComponentInChildren<ObjectSequence>();
                    circleSequence.setCurrentChildIndex(ShapeIndex);
                    ObjectSequence CurrentChild = circleSequence.CurrentChild.GetComponent<ObjectSequence>();
                    badCircleRnd = new Randomizer(0, CurrentChild.transform.childCount - 1, false);
                    int curShapeSeqRand = 0;
                    do
                    {
                        // Ends only when a variant not yet in usedFormCollors comes up, so the two
                        // plain decoys differ from each other.
                        curShapeSeqRand = badCircleRnd.getRandom(false);
                    } while (usedFormCollors.Contains(curShapeSeqRand));
                    usedFormCollors.Add(curShapeSeqRand);
                    CurrentChild.setCurrentChildIndex(curShapeSeqRand);
                }
            }
        }
        StartCoroutine(showShapes());
    }

    /// <summary>
    /// 3 Forme corecte
    /// </summary>
    void DoThirdSequence()
    {
        // Builds the third layout. Slots 0 to 2 get three different kinds with random variants,
        // slot 3 a fourth kind holding the correct variant, and slots 4 to 6 repeat slots 0 to 2,
        // so the row reads A, B, C, D, A, B, C and the answer slot shapes[7] receives D. The three
        // decoy circles show A, B and C exactly, in circle order.
        maxShapes = 4;
        int goodSlot = 3;

        int child = 0;
        StartCoroutine(showCircles());
        for (int i = 0; i < maxShapes; i++)
        {
            if (i != goodSlot)
            {
                //luam o forma random
                do
                {
                    // Redraws until a kind not yet in shapeCurrentIndex comes up, so the three
                    // decoy kinds and the correct kind below are all different. shapeCurrentIndex
                    // must start empty, and shapeRandom must be able to produce four distinct
                    // kinds.
                    ShapeIndex = shapeRandom.getRandom(false);
                } while (shapeCurrentIndex.Contains(ShapeIndex));
                shapeCurrentIndex.Add(ShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(ShapeIndex);
                ObjectSequence sps = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                badShapeChildRandom = new Randomizer(0, sps.transform.childCount - 1, false);
                int shapeBad = badShapeChildRandom.getRandom(false);
                usedIndex.Add(shapeBad); //-> indexul formei BAD
                sps.setCurrentChildIndex(shapeBad);
            }
            else
            {
                //luam o forma random

                int PoseShapeIndex = 0;
                do
                {
                    PoseShapeIndex = shapeRandom.getRandom(false);
                } while (shapeCurrentIndex.Contains(PoseShapeIndex));
                usedShapes.Add(PoseShapeIndex); //-> indexul formei GOOD
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(PoseShapeIndex);
                ObjectSequence poseSPS = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                goodChildSeqRandom = new Randomizer(0, poseSPS.transform.childCount - 1, false);
                child = goodChildSeqRandom.getRandom(false);
                poseSPS.setCurrentChildIndex(child);
                Debug.Log("Forma buna este: " + shapes[i].CurrentChild.name);
                do
                {
                    goodCircleIndex = CircleRandom.getRandom(false);
                } while (goodCircleIndex == lastUsedPosition);
                lastUsedPosition = goodCircleIndex;


                ObjectSequence circleSequence = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
                circleSequence.setCurrentChildIndex(PoseShapeIndex);
                circleSequence.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(child);
            }
        }
        //aici o sa facem initializarea pentru a obtine formele gresite
        for (int i = maxShapes; i < maxShapes + 3; i++)
        {
            // i runs from 4 to 6 and reads entries 0 to 2, so slots 4, 5 and 6 copy slots 0, 1 and
            // 2.
            shapes[i].gameObject.SetActive(true);
            shapes[i].setCurrentChildIndex(shapeCurrentIndex[repeatKindIndex]);
            ObjectSequence poseSPS = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
            poseSPS.setCurrentChildIndex(usedIndex[repeatVariantIndex]);
            repeatVariantIndex++;
            repeatKindIndex++;
        }

        //aici facem sa aducem obiectele la pozitii
        int decoyKindIndex = 0, decoyVariantIndex = 0;
        // decoyKindIndex and decoyVariantIndex advance once per non-correct circle and reach at
        // most 3 with four circles, matching the three entries in each list. Example: if circle 1
        // is correct, circles 0, 2 and 3 get the shapes of slots 0, 1 and 2.
        for (int i = 0; i < circles.Length; i++)
        {
            //aici iau random culoarea pentru a arata
            int circleCollorsRandomCollor = circleCollorsRandom.getRandom(false);
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(circleCollorsRandomCollor).gameObject.SetActive(true);//activam culoarea
            }

            //Facem index-ul la formele gresite pe cercuri
            if (i != goodCircleIndex)
            {
                ObjectSequence circleSequence = circles[i].GetComponentInChildren<ObjectSequence>();
                circleSequence.setCurrentChildIndex(shapeCurrentIndex[decoyKindIndex]);
                ObjectSequence poseSPS = circleSequence.CurrentChild.GetComponent<ObjectSequence>();
                badCircleRnd = new Randomizer(0, poseSPS.transform.childCount - 1, false);
                poseSPS.setCurrentChildIndex(usedIndex[decoyVariantIndex]);
                decoyVariantIndex++;
                decoyKindIndex++;
            }
        }
        StartCoroutine(showShapes());
    }

    /// <summary>
    /// Slides every slot, active or not, down 2 units, one every 0.2 seconds. hideShapes raises
    /// each by the same amount, so the slots return to their start positions as long as every show
    /// is matched by a hide.
    /// </summary>
    IEnumerator showShapes()
    {
        for (int i = 0; i < shapes.Length; i++)
        {
            Vector3 newPos = new Vector3(shapes[i].transform.position.x, shapes[i].transform.position.y - 2f);
            shapes[i].transform.DOMove(newPos, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Grows the circles back to full scale after 0.2 seconds, 0.1 seconds apart, and only then
    /// sets canClick, so with four circles clicks open 0.6 seconds after the layout starts.
    /// </summary>
    IEnumerator showCircles()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < circles.Length; i++)
        {
            circles[i].transform.DOScale(1, 0.3f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.1f);
        }
        canClick = true;
    }

    /// <summary>
    /// Waits one second into the teardown, then shrinks every circle to zero with a 0.01-second
    /// stagger; showCircles in the next layout grows them back to 1.
    /// </summary>
    IEnumerator HideCirlces()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < circles.Length; i++)
        {
            circles[i].transform.DOScale(0, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Raises every slot by 2 units, undoing showShapes. For example, with eight slots the last
    /// tween starts at 1.4 seconds and ends at 1.9, just before Restore deactivates every slot at 2
    /// seconds.
    /// </summary>
    IEnumerator hideShapes()
    {
        for (int i = 0; i < shapes.Length; i++)
        {
            Vector3 newPos = new Vector3(shapes[i].transform.position.x, shapes[i].transform.position.y + 2f);
            shapes[i].transform.DOMove(newPos, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
