/*
 * Moves this object every frame to the mouse's world position minus xAngle and yAngle on x and y,
 * with z kept at 0.
 */
using UnityEngine;
using EduUtils.Common;

public class TheCursorDoubles : MonoBehaviour {

    private Vector3 mousePosition;
   private  Vector3 objPosition;
    public float xAngle;
    public float yAngle;

    void Update()
    {

        mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        objPosition = new Vector3(mousePosition.x - xAngle, mousePosition.y - yAngle, mousePosition.z);
        objPosition.z = 0;
        transform.position = objPosition;

    }
}
