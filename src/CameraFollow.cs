/*
 * Eases the camera toward the player's x and y on each physics step with Mathf.SmoothDamp, keeping
 * the camera's own z. When bounds is set, it then clamps all three axes between minCameraPos and
 * maxCameraPos.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public bool follow = true;
    /// <summary>
    /// Holds SmoothDamp's current speed for x and y between calls. It has to last across steps, so
    /// it is a field rather than a local.
    /// </summary>
    private Vector2 velocity;
    public float smoothTimeY;
    public float smoothTimeX;
    public bool bounds;
    public Vector3 minCameraPos;
    public Vector3 maxCameraPos;
    public GameObject player;
    public Camera cam;

    void FixedUpdate()
    {
        if (follow)
        {
            float posX = Mathf.SmoothDamp(cam.transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
            float posY = Mathf.SmoothDamp(cam.transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeX);

            cam.transform.position = new Vector3(posX, posY, cam.transform.position.z);

            if (bounds)
            {
                // Clamping runs after smoothing, so the camera stops at the edge even while the
                // player keeps moving past it.
                cam.transform.position = new Vector3(Mathf.Clamp(cam.transform.position.x, minCameraPos.x, maxCameraPos.x),
                                                     Mathf.Clamp(cam.transform.position.y, minCameraPos.y, maxCameraPos.y),
                                                     Mathf.Clamp(cam.transform.position.z, minCameraPos.z, maxCameraPos.z));
            }
        }
    }



}
