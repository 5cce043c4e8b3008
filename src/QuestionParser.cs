/*
 * Runs a nine-question picture quiz loaded from a JSON asset and, on a good score, saves a diploma
 * image. Awake parses the JSON, picks nine questions and caches their question sprites, voice
 * clips and answer sprites by key. Start wires the answer buttons and shows the first question
 * through putQ. Each answer click sets a mark in the indicator row and advances currentQIndex.
 * After the ninth answer a result panel appears: seven or more correct lets OK save the diploma,
 * and fewer just return to the Interface scene.
 */
using System;
using System.IO;
using System.Diagnostics;

using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Interface.Navigation;

using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Visual;
using Debug = UnityEngine.Debug;


public class QuestionParser : MonoBehaviour
{

    public TextAsset json;
    public TestQuestionHolder questions;
    private TestQuestion[] toAsk;
    /// <summary>
    /// currentQIndex selects both the question in toAsk and its indicator, so indicators needs at
    /// least nine entries; correctIndex is the slot of the right answer after shuffling.
    /// </summary>
    private int currentQIndex, correctIndex, goodCount;

    /// <summary>
    /// Keys are "q" plus a picture or question number, or "v" plus an option value; each key is
    /// loaded once even when questions share assets.
    /// </summary>
    private Dictionary<string, Sprite> spriteAtlas = new Dictionary<string, Sprite>();
    private Dictionary<string, SoundClip> soundAtlas = new Dictionary<string, SoundClip>();

    public SpriteRenderer questionRenderer;
    public SpriteRenderer[] answerRenderers;

    public ObjectSequence[] indicators;

    public Button okButton;

    public Image holder;
    public Image badPanel, goodPanel;
    public InputField nameField;
    public Texture2D originalDiploma, diploma;
    public RenderTexture resultTexture;
    public Text diplomaText;
    public GameObject replayButton, closeButton;

    AudibleSound currentSound;
    bool canClick = true;

    void Awake()
    {
        questions = JsonUtility.FromJson<TestQuestionHolder>(json.text);

        Randomizer rnd = new Randomizer(questions.questions);
        toAsk = new TestQuestion[9];
        replayButton.AddComponent<MouseEventSystem>().MouseEvent += this.doReplay;


        for (int i = 0; i < toAsk.Length; i++)
        {
            TestQuestion q = questions.questions[rnd.getRandom()];
            toAsk[i] = q;
            string qKey = "q" + q.nrPozaInstrebare.ToString();
            if (!spriteAtlas.ContainsKey(qKey)) spriteAtlas.Add(qKey, Resources.Load<Sprite>("UselessTest/" + qKey));
            string sndKey = "q" + q.nrIntrebare.ToString();
            if (!soundAtlas.ContainsKey(sndKey)) soundAtlas.Add(sndKey, SoundManager.getInstance().addSound(Resources.Load<AudioClip>("UselessTest/sounds/" + sndKey), EduSoundTypes.VOICE));
            // Only the first three options of each question are loaded, matching the three answer
            // slots in putQ.
            for (int j = 0; j < 3; j++)
            {
                string aKey = "v" + q.variente[j].ToString();
                if (!spriteAtlas.ContainsKey(aKey)) spriteAtlas.Add(aKey, Resources.Load<Sprite>("UselessTest/" + aKey));
            }
        }

        closeButton.AddComponent<MouseEventSystem>().MouseEvent += this.doClose;

        Debug.Log("Load done");
    }


    void doClose(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && !Navigator.getInstance().isLoading)
            Navigator.getInstance().LoadLevel("Interface");
    }

    void OnDestroy()
    {
        // Frees sprites and clips loaded from Resources that nothing references any more.
        Resources.UnloadUnusedAssets();
    }

    void doReplay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            if (currentSound.isPlaying)
                currentSound.Stop();

            currentSound.Play();
        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (SpriteRenderer r in answerRenderers)
        {
            // Handlers go on each renderer's parent, whose name clickAnswer parses for the slot
            // index.
            r.transform.parent.gameObject.AddComponent<MouseEventSystem>().MouseEvent += this.clickAnswer;
        }
        putQ();
    }

    /// <summary>
    /// ReadPixels copies from the active RenderTexture, so rt is made active for the read and the
    /// previous one is restored once the PNG is written.
    /// </summary>
    public static void DumpRenderTexture(RenderTexture rt, string pngOutPath)
    {
        var oldRT = RenderTexture.active;

        var tex = new Texture2D(rt.width, rt.height);
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        File.WriteAllBytes(pngOutPath, tex.EncodeToPNG());
        RenderTexture.active = oldRT;
    }

    void clickAnswer(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // The slot comes from the seventh character of the clicked object's name, so a 2 there
            // selects slot 2; it must match the renderer's position in answerRenderers, and a
            // non-digit makes int.Parse throw.
            int resIndex = int.Parse(target.name.ToCharArray()[6].ToString());
            if (resIndex == correctIndex)
            {
                goodCount++;
                // Indicator child 1 marks a right answer, and child 2 marks a wrong one.
                indicators[currentQIndex].setCurrentChildIndex(1);
            }
            else
            {
                indicators[currentQIndex].setCurrentChildIndex(2);
            }

            currentQIndex++;
            if (currentQIndex < toAsk.Length)
            {
                putQ();
            }
            else
            {
                Debug.Log("end useless test!");
                foreach (SpriteRenderer r in answerRenderers)
                    r.transform.parent.gameObject.SetActive(false);

                foreach (ObjectSequence indicator in indicators)
                    indicator.gameObject.SetActive(false);

                questionRenderer.gameObject.SetActive(false);
                // Pass mark: at least seven right out of nine.
                if (goodCount >= 7)
                {
                    holder.gameObject.SetActive(true);
                    goodPanel.gameObject.SetActive(true);
                    okButton.onClick.AddListener(DoGoodClick);
                }
                else
                {
                    holder.gameObject.SetActive(true);
                    badPanel.gameObject.SetActive(true);
                    okButton.onClick.AddListener(doBadClick);
                }

            }
        }
    }

    void DoGoodClick()
    {
        StartCoroutine(doSaveDiploma());
    }

    IEnumerator doSaveDiploma()
    {
        diplomaText.text = nameField.text;
        // Two end-of-frame waits let the new name be rendered before resultTexture is read.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        string diplomaFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/" + ProductConfig.getInstance().SAVEFILE_FOLDER_NAME + "/";
        bool saved = false;
        int k = 1;
        // Tries diploma1.png, diploma2.png and so on until a name is free; with diploma1 and
        // diploma2 present it writes diploma3.png, then opens the folder through the shell.
        while (!saved)
        {
            if (File.Exists(diplomaFolder + "diploma" + k.ToString() + ".png"))
            {
                k++;
                continue;
            }

            saved = true;
            DumpRenderTexture(resultTexture, diplomaFolder + "diploma" + k.ToString() + ".png");
            Process.Start(new ProcessStartInfo(diplomaFolder) { UseShellExecute = true });
        }



        Navigator.getInstance().LoadLevel("Interface");
    }

    void doBadClick()
    {
        Debug.Log("bad ok clicked!");
        Navigator.getInstance().LoadLevel("Interface");
    }

    /// <summary>
    /// Shuffles the current question's option keys, records where the correct one landed, shows the
    /// sprites and starts the question's voice after stopping the previous one.
    /// </summary>
    void putQ()
    {
        TestQuestion question = toAsk[currentQIndex];

        string[] ans = new string[3];
        // Expects exactly three answer renderers, the size of ans.
        for (int i = 0; i < answerRenderers.Length; i++)
            ans[i] = "v" + question.variente[i].ToString();

        ArrayUtils.randomize(ref ans);
        // correctIndex is -1 if variantaCorrecta is not among the options, and then no slot counts
        // as right.
        correctIndex = Array.IndexOf(ans, "v" + question.variantaCorrecta.ToString());

        for (int i = 0; i < answerRenderers.Length; i++)
            answerRenderers[i].sprite = spriteAtlas[ans[i]];


        if (currentSound != null)
            currentSound.Stop();

        currentSound = soundAtlas["q" + question.nrIntrebare.ToString()].Play();
        this.questionRenderer.sprite = spriteAtlas["q" + question.nrPozaInstrebare.ToString()];

        Debug.Log("Correct index:" + correctIndex.ToString());
    }
}
