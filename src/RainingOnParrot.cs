/*
 * Runs one rain-on-the-parrot round. The player picks an item from a row of icons, the item
 * follows the mouse, and a click on the background drops it under physics. Once every icon has
 * been used, a cloud sweeps across and drops bullets for the length of its tween, and any bullet
 * that touches the parrot starts fading it to black. When the sweep ends the cloud jumps back to
 * its start, and the round reports success only if the parrot is still white and above a height
 * limit. The result goes out through DoSound and then RainingOnParrotLevelDone, in that order.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using System.Collections;
using UnityEngine.Events;

public class RainingOnParrot : MonoBehaviour
{
    [Header("Object in Scene")]
    public GameObject clickableBG;
    public ClickableBGController clickableBGController;

    /// <summary>
    /// Parallel to iconControllers: an icon's position found here is used as its index there, so
    /// both arrays must match in length and order.
    /// </summary>
    public ObjectSequence[] iconsToClick;
    public IconController[] iconControllers;
    /// <summary>
    /// Indexed by an icon's current child index, not by its position in iconsToClick.
    /// </summary>
    public GameObject[] itemPrefabs;

    public GameObject parrot;
    public SpriteRenderer parrotSpriteRenderer;
    public Transform cloudTransform;
    public GameObject bulletPrefab;

    [Header("Settings")]
    public float cloudXToMoveTo = 10.0f;
    public float cloudMoveSpeed = 5.0f;
    public float bulletDropInterval = 0.3f;
    public bool isSnowBullet = false;
    public bool canClick = false;

    /// <summary>
    /// Index of the icon whose item was picked last; -1 means none yet, which the checks in
    /// IconClicked rely on.
    /// </summary>
    private int lastUsedIconIndex = -1;
    private float cloudInitialXCoord;

    private GameObject currentItem;

    // EVENTS
    public event UnityAction<bool> RainingOnParrotLevelDone;
    public event UnityAction<int> DoSound;

    // Start is called before the first frame update
    void Start()
    {
        // SUPSCRIBE EVENTS
        foreach(ObjectSequence objSeq in iconsToClick) {
            objSeq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += IconClicked;
        }
        clickableBG.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickableBGClicked;
        parrot.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += ParrotColliderEntered;

        // Saved so the cloud can be put back after each sweep.
        cloudInitialXCoord = cloudTransform.position.x;

        ShuffleIcons();
        
        putQ();
    }

    // Shuffle items in level
    private void ShuffleIcons() {
        // The shuffle swaps the child index each icon shows, not the array entries, so icons keep
        // their place but show and spawn a different item; with fewer than two icons nothing
        // changes.
        if(iconsToClick.Length < 2) {
            return;
        }

        // Fisher-Yates shuffle alg
        System.Random rand = new System.Random();
        int currentVal = iconsToClick.Length;
        while(currentVal > 1)
        {
            // Next(currentVal) returns 0 to currentVal-1, which includes the slot about to be
            // fixed, so an icon can keep its own value; with three icons, slot 2 swaps with 0..2,
            // then slot 1 swaps with 0..1.
            int nextIndex = rand.Next(currentVal);
            --currentVal;

            int tempVar = (int) iconsToClick[currentVal].CurrentChildIndex;
            iconsToClick[currentVal].setCurrentChildIndex((int) iconsToClick[nextIndex].CurrentChildIndex);
            
            iconsToClick[nextIndex].setCurrentChildIndex(tempVar);
        }
    }

    // Callbacks
    private void IconClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown && canClick) {
            int indexOfTarget = System.Array.IndexOf(iconsToClick, target);
            // Icons whose item was already dropped stay dead; canBeClicked is false only for the
            // one currently held.
            if(iconControllers[indexOfTarget].isDeactivated)
            {
                return;
            }

            if(!iconControllers[indexOfTarget].canBeClicked)
            {
                // Nothing happen
                return;
            }

            int targetChildIndex = (int) target.CurrentChildIndex;
            // Destory current item
            if(currentItem != null)
            {
                // Picking again replaces a held item that was never released.
                Destroy(currentItem);
            }
            // The previously held icon gets its click and normal look back, unless its item was
            // dropped and it is deactivated.
            if(lastUsedIconIndex > -1 && !iconControllers[lastUsedIconIndex].isDeactivated)
            {
                iconControllers[lastUsedIconIndex].canBeClicked = true;
                iconControllers[lastUsedIconIndex].FadeIcon(false);
            }

            iconControllers[indexOfTarget].canBeClicked = false;
            iconControllers[indexOfTarget].FadeIcon(true);
            lastUsedIconIndex = indexOfTarget;

            // Instantiate item
            currentItem = Instantiate(itemPrefabs[targetChildIndex], target.transform.position, Quaternion.identity);
            // Parenting to this object means the spawned item is destroyed along with the round.
            currentItem.transform.parent = this.transform;
        }
    }

    private bool AllItemsUsed()
    {
        bool allUsed = true;
        foreach(IconController iconController in iconControllers) {
            if(!iconController.isDeactivated) {
                allUsed = false;
                break;
            }
        }

        return allUsed;
    }

    private void ClickableBGClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && clickableBGController.canItemMove) {
            if(currentItem == null)
            {
                return;
            }

            // The held item's icon is retired and its body is handed to physics so it falls;
            // clearing currentItem stops Update from moving it.
            iconControllers[lastUsedIconIndex].isDeactivated = true;
            currentItem.GetComponent<Rigidbody2D>().isKinematic = false;
            currentItem = null;

            if(AllItemsUsed())
            {
                canClick = false;
                // Clicks are locked first so no item can be picked while the cloud waits one
                // second and then sweeps.
                Invoke("MoveCloud", 1.0f);
            }
        }
    }

    private void ParrotColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(other.tag != "bullet") {
            return;
        }

        // Each bullet hit restarts a half-second fade to black; once a fade has started, the color
        // is no longer exactly white, which CheckForWin tests.
        parrotSpriteRenderer.DOColor(Color.black, 0.5f).SetEase(Ease.Linear);
    }

    private void putQ()
    {
        canClick = true;
    }

    // Others
    private void MoveCloud()
    {
        // The bullets fall for the same span as the cloud tween, because cloudMoveSpeed is passed
        // as both the drop time and the tween duration.
        StartCoroutine(DropBullets(cloudMoveSpeed));
        cloudTransform.DOMoveX(cloudXToMoveTo, cloudMoveSpeed).SetEase(Ease.Linear).OnComplete(() => {
            cloudTransform.position = new Vector3(cloudInitialXCoord, cloudTransform.position.y);
            
            CheckForWin();
        });
    }

    private IEnumerator DropBullets(float dropTime)
    {
        // With dropTime 5 and interval 0.3 the loop runs at 5, 4.7, ... 0.2, so 17 bullets fall,
        // each spawned at the cloud's current position.
        while(dropTime > 0.0f) {
            GameObject bulletObj = Instantiate(bulletPrefab, cloudTransform.position, Quaternion.identity);
            bulletObj.transform.parent = this.transform;
            if(isSnowBullet) {
                // Child 1 of the bullet's sequence is used as the snow look.
                bulletObj.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
            }

            dropTime -= bulletDropInterval;
            yield return new WaitForSeconds(bulletDropInterval);
        }
    }

    private void CheckForWin()
    {
        // Both tests must hold: a parrot that stayed white but fell to -6.5 or lower also counts
        // as a loss.
        if(parrotSpriteRenderer.color == Color.white && parrot.transform.position.y > -6.5f) {
            Debug.Log("Good level end");
            // Perfom sound event
            DoSound?.Invoke(1);
            RainingOnParrotLevelDone?.Invoke(true);
        }
        else {
            Debug.Log("Bad level end");
            
            DoSound?.Invoke(0);
            RainingOnParrotLevelDone?.Invoke(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(currentItem == null) {
            return;
        }

        if(clickableBGController.canItemMove)
        {
            // Stick to mouse position
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Set to z 0 so the item stays on the sprite plane instead of taking the camera's
            // depth.
            mousePos.z = 0.0f;

            currentItem.transform.position = mousePos;
        }
    }
}
