/*
 * Runs one level where the player drags path handles and then sends a character along the
 * resulting curve. Mouse down on a child of the creator's IntermediateObject selects it as the
 * drag target. Update moves that target to the cursor each frame and, on release, refreshes the
 * creator. Play builds the path tween once and afterwards only resumes it. During the run, trigger
 * contacts either collect items or count as an obstacle hit. The level reports through LevelDone:
 * false once the bad effect finishes, or at the end of the tween, true only if no coin is still
 * active.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class LineDragger : MonoBehaviour {
    public LineDragerLevelManager mainScript;
    public GameObject character;
    public PathCreator creator;
    public GameObject[] coins;
    public GameObject[] obstacles;
    public ParticleSystemCleaner goodEffectprefab;
    public ParticleSystemCleaner badEffectprefab;
    [ReadOnly]
    public GameObject dragTarget;

    private Tweener pathTween;

    public event UnityAction<bool> LevelDone;

    private void Start() {
        // Contacts on the character drive collection and obstacle hits, and each intermediate
        // handle becomes draggable.
        character.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += animalCollision;
        foreach (Transform child in creator.IntermediateObject) {
            child.gameObject.AddComponent<MouseEventSystem>().MouseEvent += dragableMouseDown;
        }
    }

    private void animalCollision(ColliderEventSystem trigger, Collider2D other) {
        if (other.name.Contains("GameCloseButton")) {
            return;
        }
        Debug.Log(other.name);
        // Anything not listed in obstacles counts as collected and is hidden. A null array skips
        // the effect and sound, while an empty array plays them.
        if (obstacles == null) {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
        } else if (obstacles.Length == 0) {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            Instantiate(goodEffectprefab, other.transform.position, Quaternion.identity);
            mainScript.sManager.Play(mainScript.goodFXClip);
        } else if (System.Array.IndexOf(obstacles, other.gameObject) == -1) {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            mainScript.sManager.Play(mainScript.goodFXClip);
            Instantiate(goodEffectprefab, other.transform.position, Quaternion.identity);
        } else {
            Debug.Log("Hit obstacle");
            // With the character hidden and the tween paused, doneTween never runs, so the result
            // comes from badEffectDone or EndGame.
            character.gameObject.SetActive(false);
            pathTween.Pause();
            mainScript.sManager.Play(mainScript.badFXClip);
            if (mainScript.lifeHUD.decreaseLifes() <= 0) {
                mainScript.EndGame();
            } else {
                ParticleSystemCleaner badEffect = Instantiate(badEffectprefab.gameObject, character.transform.position, new Quaternion()).GetComponent<ParticleSystemCleaner>();
                // While lives remain, the loss is reported only when the bad particle effect
                // signals it is done.
                badEffect.ParticleSystemDone += badEffectDone;
            }
        }
    }

    private void badEffectDone(EduUtils.Events.ParticleSystemEvent target) {
        LevelDone?.Invoke(false);
    }

    private void dragableMouseDown(GameObject target, MouseEventType type) {
        // Dragging is possible only before Play has created the tween, so the path cannot change
        // during a run.
        if (type == MouseEventType.DOWN && pathTween == null) {
            creator.genPath = true;
            dragTarget = target;
        }
    }

    private void Update() {
        if (dragTarget != null) {
            Vector3 newPosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            // The z value is zeroed to keep the handle on the 2D plane.
            newPosition.z = 0;
            dragTarget.transform.position = newPosition;
        }
        // Either mouse button's release ends the drag. creator.Update runs while genPath is still
        // true, and only then is the flag cleared.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
            dragTarget = null;
            creator.Update();
            creator.genPath = false;
        }
    }

    public bool Play() {
        // A hidden character means an obstacle was hit, so both Play and Pause return false and
        // the manager leaves its buttons as they are.
        if (!character.gameObject.activeSelf) {
            return false;
        }
        if (pathTween == null) {
            creator.setGrayscale();
            character.transform.position = creator.startObject.position;
            // The path tween runs for 8 seconds with linear easing along a CatmullRom curve in
            // top-down 2D mode, at resolution 31, looking 0.1 ahead.
            pathTween = character.transform.DOPath(creator.getRealPath(), 8, PathType.CatmullRom, PathMode.TopDown2D, 31).SetLookAt(0.1f).SetEase(Ease.Linear).OnComplete(doneTween);
        } else {
            pathTween.Play();
        }
        return true;
    }

    public bool Pause() {
        if (!character.gameObject.activeSelf) {
            return false;
        }
        pathTween.Pause();
        return true;
    }

    private void doneTween() {
        // Clearing the tween lets the next Play build a new one and allows dragging again.
        pathTween = null;
        bool isGood = true;
        // A single coin left active makes the result a loss.
        foreach (GameObject coin in coins) {
            if (coin.activeSelf) {
                isGood = false;
            }
        }
        LevelDone?.Invoke(isGood);
    }
}
