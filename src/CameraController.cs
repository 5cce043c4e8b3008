/*
 * Moves the camera to the player every frame, clamped to a rectangle set by the min and max
 * bounds.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;
    public float minX, maxX, minY, maxY;
    Transform thisTransfrom;
    Vector3 newPosition;
 
    void Start() {
        thisTransfrom = transform;        
    }
 
    void Update() {
        // z is fixed at -10, then x and y are clamped separately; e.g. a player at x=20 with
        // maxX=15 leaves the camera at x=15.
        newPosition = new Vector3(player.position.x, player.position.y, -10);
        if (newPosition.x < minX) {
            newPosition.x = minX;
        }
        if (newPosition.x > maxX) {
            newPosition.x = maxX;
        }
        if (newPosition.y < minY) {
            newPosition.y = minY;
        }
        if (newPosition.y > maxY) {
            newPosition.y = maxY;
        }
        thisTransfrom.position = newPosition;
    }
}
