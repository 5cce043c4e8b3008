/*
 * On each physics step, eases the camera's x and y toward the player with Mathf.SmoothDamp and
 * keeps its z. When bounds is set, it then clamps the position to the box between minCameraPos and
 * maxCameraPos, and clearing follow stops all of this.
 */
using UnityEngine;

public class CamFollowScript : MonoBehaviour
{

    
    /// <summary>
    /// Holds the per-axis velocity that SmoothDamp updates by ref; it must persist between steps
    /// for the easing to stay smooth.
    /// </summary>
    Vector2 velocity;
    public float smoothTimeY;
    public float smoothTimeX;
    public bool bounds;

    public Vector3 minCameraPos;

    public Vector3 maxCameraPos;


    public GameObject player;
    public Camera cam;
    public bool follow = true;


    void FixedUpdate()
    {
        if (follow)
        {
            float posX = Mathf.SmoothDamp(cam.transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
            float posY = Mathf.SmoothDamp(cam.transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeX);
            cam.transform.position = new Vector3(posX,posY, cam.transform.position.z);

            if (bounds)
            {
                cam.transform.position = new Vector3(
                    Mathf.Clamp(cam.transform.position.x, minCameraPos.x, maxCameraPos.x), //min position x  || max position x
                    Mathf.Clamp(cam.transform.position.y, minCameraPos.y, maxCameraPos.y),  //min position y  || max position y
                    Mathf.Clamp(cam.transform.position.z, minCameraPos.z, maxCameraPos.z)  // same for z
                    );
            }
        }
      
    }
}
