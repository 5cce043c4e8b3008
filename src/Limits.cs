/*
 * Holds an x range and four Y values, each with an active flag.
 */
using UnityEngine;

public class Limits : MonoBehaviour
{

    public float MinX, MaxX;
    public float Y_1, Y_2, Y_3, Y_4;
    public bool y_1_active = true, y_2_active = true, y_3_active = true, y_4_active = true;

}
