/*
 * Sets canItemMove true only while the mouse pointer is over this object's collider.
 */
using UnityEngine;

public class ClickableBGController : MonoBehaviour
{
    public bool canItemMove=false;
    private void OnMouseEnter()
    {
        canItemMove = true;
    }
    private void OnMouseExit()
    {
        canItemMove = false;
    }

}
