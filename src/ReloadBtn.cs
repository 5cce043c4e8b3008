/*
 * Restarts the current sheep round on an OnMouse1Down event while canClick is true. Before
 * CloudSheepJump.DoStart runs again, it clears spawned sheep, running tweens and the white and
 * black tallies.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

public class ReloadBtn : MonoBehaviour
{
    public CloudSheepJump sheep;
    public SheepWoodJumps sh;
    public bool canClick = true;

    private void Start()
    {
        MouseEventSystem mouseEvent = gameObject.GetOrAddComponent<MouseEventSystem>();
        mouseEvent.MouseEvent += ReloadClick;
    }

    private void ReloadClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.OnMouse1Down && canClick)
        {
            Debug.Log("Reloading...");
            // Sheep objects are found by the "sheep" tag, so a sheep spawned without that tag
            // would survive the reload.
            foreach (GameObject spawned in GameObject.FindGameObjectsWithTag("sheep"))
            {
                Destroy(spawned);
            }
            // Killing all tweens without completing them stops the removed sheep's jump and walk
            // callbacks from running.
            DOTween.KillAll();
            sheep.whiteJumpedSheeps.Clear();
            sheep.blackJumpedSheeps.Clear();
            // The old spawn coroutine is stopped before DoStart, so only the new round launches
            // sheep.
            sheep.Resset();
            sh.RessetGame();
            sheep.DoStart();
            for (int i = 0; i < sh.sheepWoods.Length; i++)
            {
                sh.sheepWoods[i].transform.DOScale(0.8f, 0.5f);
            }
            canClick = false;
            ReloadingCurrentStage();
        }
    }

    private void ReloadingCurrentStage()
    {
        // Sets canClick back to true straight away, so the button accepts another click at once.
        canClick = true;
    }
}
