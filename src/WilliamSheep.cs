/*
 * Runs a quiz where the player aims an arrow with the mouse and shoots it at one of four fruit
 * boxes chosen to fit a spoken question. Start registers sounds, builds six questions and calls
 * putQ. putQ spawns a fresh shooter and box holder, picks one correct fruit plus three
 * non-matching ones, shuffles them and plays the question audio. Update turns the shooter toward
 * the cursor and launches the arrow on a press, and the arrow's collider callback judges the first
 * hit. Both hits and misses lead to resetGame, which destroys the current objects and asks again
 * until toAsk is reached; losing all lives ends the game.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;


public class WilliamSheep : MainGameScript
{
    public LifeHUD lifeHUD;

    public bool canShoot = true;
    public AudioClip goodFX, badFX;
    public AudioClip[] speechFX;
    public BoxHolder boxHolderPrefab;
    public SheepParent sheepParentPrefab;
    public float arrowSpeed = 10f;
    /// <summary>
    /// The inspector range matches the six questions built in Start.
    /// </summary>
    [Range(1, 6)]
    public int toAsk = 5;
    public GameObject relistenBtn;
    public SheepParent sheepBodyParent;
    public Transform arrowTarget;
    public ObjectSequence animal;
    public ParticleSystemCleaner goodEffectPrefab;
    public Rigidbody2D arrow;

    /// <summary>
    /// A name's position here is used as the child index of each fruit display, so this order must
    /// match the fruit sprites' order.
    /// </summary>
    private string[] allFruits = new string[] { "mar", "capsuna", "cireasa", "aluna", "nuca", "para", "piersica", "pruna", "pepene" };
    private Question[] allQuestions;
    Randomizer qRandom;
    BoxHolder boxHolder;
    GameObject correctBox;
    /// <summary>
    /// Makes only the first collision of each arrow count; putQ clears it.
    /// </summary>
    bool alreadyChecked;
    int asked = 0;
    int questionIndex;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    private SoundClip[] speechFXClip;

    AudibleSound reListenSound;

    private class Question
    {
        public string question;
        public string[] correctAnswers;

        public Question(string question, string[] correctAnswers)
        {
            this.question = question;
            this.correctAnswers = correctAnswers;
        }
    }

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        // Clips are indexed by question index, so speechFX must follow the order of allQuestions.
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;


        allQuestions = new Question[6];
        allQuestions[0] = new Question("un fruct din livadă (măr, pară, cireașă, piersică, prună, nucă)", new string[] { "mar", "para", "cireasa", "piersica", "pruna", "nuca" });
        allQuestions[1] = new Question("un fruct care nu crește în livadă(pepene, căpșună, alună)", new string[] { "pepene", "capsuna", "aluna" });
        allQuestions[2] = new Question("un fruct a cărui denumire are o singură silabă (măr)", new string[] { "mar" });
        allQuestions[3] = new Question("un fruct a cărui denumire are două silabe (pară, prună, nucă)", new string[] { "para", "pruna", "nuca" });
        allQuestions[4] = new Question("un fruct a cărui denumire are trei silabe (cireașă, piersică, căpșună, alună, pepene)", new string[] { "cireasa", "piersica", "capsuna", "aluna", "pepene" });
        allQuestions[5] = new Question("un fruct a cărui denumire începe cu sunetul ”p” (pară, prună, piersică, pepene)", new string[] { "para", "pruna", "piersica", "pepene" });
        // getRandom returns an index into allQuestions, which also selects the speech clip.
        qRandom = new Randomizer(allQuestions);


        putQ();

    }

    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else
            {
                // Reached only when no question sound has played yet.
                reListenSound = sManager.Play(speechFXClip[questionIndex]);

            }
        }
    }

    void putQ()
    {

        canShoot = true;

        alreadyChecked = false;

        // The chosen animal's own sequence uses child 0 here, 1 after a hit and 2 after a miss.
        animal.setRandomCurrentChildIndex();

        animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);

        // A new shooter is spawned each question, because resetGame destroys the previous one, so
        // arrow and target references and the collider subscription are taken from it again.
        sheepBodyParent = Instantiate(sheepParentPrefab);

        arrow = sheepBodyParent.arrow;
        arrow.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += WilliamSheep_ColliderEntered;
        arrowTarget = sheepBodyParent.arrowTarget;


        boxHolder = Instantiate(boxHolderPrefab);


        questionIndex = qRandom.getRandom();
        Question question = allQuestions[questionIndex];
        Debug.Log(question.question);

        List<string> answers = new List<string>();

        if (question.correctAnswers.Length > 1)
        {
            Randomizer goodAnswersRandomizer = new Randomizer(question.correctAnswers);
            answers.Add(question.correctAnswers[goodAnswersRandomizer.getRandom()]);
        }
        else
        {
            answers.Add(question.correctAnswers[0]);
        }
        Debug.Log(answers[0]);

        Randomizer rndFruit = new Randomizer(allFruits);
        // Fillers exclude every correct answer, so exactly one box is correct; for question 0 six
        // of nine fruits are correct, leaving exactly three fillers.
        while (answers.Count < 4)
        {
            string fruit = allFruits[rndFruit.getRandom()];
            if (!answers.Contains(fruit) && Array.IndexOf(question.correctAnswers, fruit) == -1)
                answers.Add(fruit);
        }

        // Shuffles so the correct fruit's position varies.
        ArrayUtils.randomizeList(ref answers);

        // Needs at least four fruits and boxes in the holder; correctBox ends as the one box whose
        // fruit is a correct answer.
        for (int i = 0; i < answers.Count; i++)
        {
            ObjectSequence fruit = boxHolder.fruits[i];
            GameObject box = boxHolder.boxes[i];
            fruit.setCurrentChildIndex(Array.IndexOf(allFruits, answers[i]));
            if (Array.IndexOf(question.correctAnswers, answers[i]) != -1)
            {
                correctBox = box;
            }
        }

        // Counted when asked, so resetGame compares the number of questions already posed with
        // toAsk.
        asked++;

        if (reListenSound != null && reListenSound.isPlaying)
        {
            reListenSound.Stop();
        }
        reListenSound = sManager.Play(speechFXClip[questionIndex]);
    }

    private void WilliamSheep_ColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Ignores later contacts of the same arrow.
        if (alreadyChecked)
            return;

        alreadyChecked = true;
        // Compares the collided object itself, so the box GameObjects must carry the colliders.
        if (other.gameObject == correctBox)
        {
            Debug.Log("good hit");
            sManager.Play(goodFXClip);

            animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;
        }

        else
        {
            animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
            Debug.Log("Bad hit!");
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() <= 0)
            {
                // Cancels any pending resetGame call so it cannot run after the game ends.
                CancelInvoke();
                Debug.Log("END GAME BAD");
                die(DIE_FLAGS.END_GAME);

            }
            else
            {
                // The one-second delay leaves the miss pose and sound visible before the next
                // question.
                Invoke("resetGame", 1);
            }
        }
    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        resetGame();
    }

    void resetGame()
    {
        // With toAsk 5, the fifth putQ sets asked to 5, so the following reset completes the level
        // instead of asking again.
        if (asked < toAsk)
        {
            Destroy(boxHolder.gameObject);
            Destroy(sheepBodyParent.gameObject);
            putQ();
        }
        else
        {
            Debug.Log("end game good!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (sheepBodyParent == null)
            return;

        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;
        // Rotation toward the cursor is mapped to -180..180 and clamped to -10..30 degrees; 350
        // becomes -10, and 200 becomes -160 and is clamped to -10.
        Vector3 look = sheepBodyParent.transform.GetLookRotaion2D(mousePosition);
        look.z = look.z > 180 ? look.z - 360 : look.z;
        look.z = look.z < -10 ? -10 : look.z;
        look.z = look.z > 30 ? 30 : look.z;
        sheepBodyParent.transform.set2DRotation(look.z);



        // Presses within 0.68 units of the relisten button do not fire, so clicking it does not
        // shoot.
        if (Vector3.Distance(mousePosition, relistenBtn.transform.position) > 0.68f)
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                // Holding a button would otherwise relaunch every frame; canShoot allows one shot
                // until putQ resets it.
                if (canShoot)
                {
                    canShoot = false;
                    // Switching to Dynamic lets physics move the arrow launched toward arrowTarget
                    // at arrowSpeed.
                    arrow.bodyType = RigidbodyType2D.Dynamic;
                    Geom.launchObj(arrow.gameObject, arrow.transform.position, arrowTarget.position, arrowSpeed);
                    sheepBodyParent.arrowString.Play("ata_moving", 0);
                }
            }
        }




    }
}
