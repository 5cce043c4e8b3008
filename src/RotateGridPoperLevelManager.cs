/*
 * Steps through the grid levels. Each entry in levels is instantiated in turn and its LevelDone
 * and DoSound events are hooked. The replay button rebuilds the current level from its prefab.
 * LevelDone with 0 advances the index, and any other value rebuilds the same level. Passing the
 * last level completes the game. DoSound plays the pop clip for 1 and the click clip for anything
 * else.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;

public class RotateGridPoperLevelManager : MainGameScript
{
    public AudioClip popFX;
    public AudioClip clickFX;
    public GameObject replayButton;
    public RotateGridPoper[] levels;
    public int currentLevelIndex;


    SoundManager sManager;
    SoundClip popFXClip;
    SoundClip clickFXClip;
    RotateGridPoper currentLevel;


    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        popFXClip = sManager.addSound(popFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        showLevel();
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown)
        {
            sManager.Play(clickFXClip);
            showLevel();
        }
    }

    private void showLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        // A fresh copy from the prefab, so a replay restores the level's starting layout.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        // Activated explicitly, so it shows even if the prefab is stored inactive.
        currentLevel.gameObject.SetActive(true);
    }

    private void levelDone(int index)
    {
        if (index == 0)
        {
            currentLevelIndex++;
        }

        if (currentLevelIndex < levels.Length)
        {
            showLevel();
        }
        else
        {
            Debug.Log("End game good!");
            die(DIE_FLAGS.COMPLETE_LEVEL);
        }
    }

    private void DoSound(int soundType)
    {
        if (soundType == 1)
            sManager.Play(popFXClip);
        else
            sManager.Play(clickFXClip);
    }

}
