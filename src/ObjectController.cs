/*
 * Stores integer x and y values and a wall flag on an object.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour {

    public int x;
    public int y;
    public bool isWall;
}
