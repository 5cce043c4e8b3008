/*
 * Steps through the RainingOnParrot prefabs in levels one instance at a time, and turns each
 * round's sound and done events into sounds, lives and progress. A won round advances
 * currentLevelIndex, while a lost one reloads the same index after levelDelay; the replay button
 * reloads it at once. Running past the last prefab ends the game as complete, and losing the last
 * life ends it as lost.
 */
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using UnityEngine;
using UnityEngine.Events;

public class RainingOnParrotLevelManager : MainGameScript
{
    [Header("Scene Objects")]
    public LifeHUD lifeHUD;

    // SFX
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    [Header("Level Settings")]
    public float levelDelay = 1.0f;
    /// <summary>
    /// Guards the replay button; false from the end of a round until the next instance is loaded.
    /// </summary>
    [ReadOnly]
    public bool canClick = true;
    public RainingOnParrot[] levels;
    public int currentLevelIndex = 0;
    [ReadOnly]
    public RainingOnParrot currentLevel;

    public GameObject replayButton;

    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        // Reset and creat Sound Manager instance
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        addNextLevel();
    }

    // Others
    private void addNextLevel()
    {
        if(currentLevelIndex >= levels.Length) {
            Debug.Log("End game good!");

            // Finishing the list ends the game with the complete flag, and no instance is created.
            die(DIE_FLAGS.COMPLETE_LEVEL);
            return;
        }

        if(currentLevel != null)
        {
            // The old instance is destroyed before the next one is made, so only one round is in
            // the scene.
            Destroy(currentLevel.gameObject);
        }

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);

        // Handlers are attached to every new instance, since the prefab's events are never hooked.
        currentLevel.RainingOnParrotLevelDone += levelDone;
        currentLevel.DoSound += DoSound;

        canClick = true;
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown && canClick)
        {
            canClick = false;
            addNextLevel();
        }
    }

    // Callbacks
    private void levelDone(bool loadNextLevel = true)
    {
        sManager.Play(clickFXClip);
        canClick = false;
        if(loadNextLevel) {
            // Only a won round moves on; a lost one is rebuilt from the same prefab as a retry.
            currentLevelIndex++;
        }
        // The name passed to Invoke must match addNextLevel exactly.
        Invoke("addNextLevel", levelDelay);
    }

    public void DoSound(int soundType)
    {
        // The round sends 1 for a win and 0 for a loss; any other value only plays the click.
        if(soundType == 1) {
            sManager.Play(goodFXClip);
            return;
        }
        else if(soundType == 0){
            sManager.Play(badFXClip);

            // A round raises this before its done event, so removing levelDone here prevents the
            // reload that would otherwise follow.
            if(lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;

                Debug.Log("END GAME BAD");
                if(currentLevel != null)
                {
                    // The lost level's done event must not bring in the level again.
                    currentLevel.RainingOnParrotLevelDone -= levelDone;
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                
                die(DIE_FLAGS.END_GAME);
            }
        }
        else {
            sManager.Play(clickFXClip);
        }
    }
}
