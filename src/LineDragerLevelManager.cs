/*
 * Runs a sequence of LineDragger levels. It instantiates a copy of the level at currentLevelIndex
 * and wires the start and pause buttons to that copy's Play and Pause. It listens for LevelDone: a
 * loss reloads the same index and a win advances it, each after a one-second delay. Winning the
 * last level calls die with COMPLETE_LEVEL, while EndGame, which a level calls when lives run out,
 * calls die with END_GAME. The sound clips registered here are the ones levels play through their
 * mainScript reference.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using UnityEngine;

public class LineDragerLevelManager : MainGameScript {
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;

    public LineDragger[] levels;
    public int currentLevelIndex;
    public GameObject restart;
    public GameObject start;
    public GameObject pause;

    [HideInInspector]
    public EduUtils.Sound.SoundManager sManager;
    [HideInInspector]
    public EduUtils.Sound.SoundClip goodFXClip;
    [HideInInspector]
    public EduUtils.Sound.SoundClip badFXClip;

    private LineDragger currentLevel;
    private bool canStart = true;

    private void Start() {
        // Clips must be registered before any level plays goodFXClip or badFXClip through
        // sManager.
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        renderLevel();
        start.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += startClick;
        pause.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += pauseClick;
        restart.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += restartClick;

        pause.SetActive(false);
    }

    private void restartClick(GameObject target, EduUtils.Events.MouseEventType type) {
        // After the last level is won the index equals levels.Length, so restart is ignored
        // instead of indexing past the array.
        if (type is EduUtils.Events.MouseEventType.DOWN && currentLevelIndex < levels.Length) {
            renderLevel();
        }
    }

    private void pauseClick(GameObject target, EduUtils.Events.MouseEventType type) {
        // The buttons swap only when the level accepts the call; it refuses while its character is
        // hidden after an obstacle hit.
        if (type is EduUtils.Events.MouseEventType.DOWN && canStart && currentLevel.Pause()) {
            pause.SetActive(false);
            start.SetActive(true);
        }
    }

    private void startClick(GameObject target, EduUtils.Events.MouseEventType type) {
        if (type is EduUtils.Events.MouseEventType.DOWN && canStart && currentLevel.Play()) {
            pause.SetActive(true);
            start.SetActive(false);
        }
    }


    private void renderLevel() {
        if (currentLevel != null) {
            // Unsubscribing before destruction stops the old copy from reporting a result to this
            // manager.
            currentLevel.LevelDone -= CurrentLevel_LevelDone;
            Destroy(currentLevel.gameObject);
        }
        // A fresh copy of the level is used each time, so a retry starts with every coin and the
        // character back in their initial state.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);

        pause.SetActive(false);
        start.SetActive(true);
        currentLevel.LevelDone += CurrentLevel_LevelDone;
    }

    private void CurrentLevel_LevelDone(bool won) {
        if (!won) {
            Debug.Log("level end bad!");
            // A loss keeps the same index, so the failed level is rebuilt after one second.
            Invoke("renderLevel", 1);
        } else {
            currentLevelIndex++;
            // For example, with three levels, winning index 2 makes the index 3, which ends the
            // game instead of rendering.
            if (currentLevelIndex >= levels.Length) {
                Debug.Log("end game good");
                die(DIE_FLAGS.COMPLETE_LEVEL);
                return;
            }
            Invoke("renderLevel", 1);
        }   
    }

    public void EndGame() {
        Debug.Log("end game bad");
        die(DIE_FLAGS.END_GAME);
    }
}
