/*
 * Holds one grid cell's occupied flag, which the path search treats as a wall.
 */
using UnityEngine;

public class CellController : MonoBehaviour
{
    public bool isOccupied;
}
