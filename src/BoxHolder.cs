/*
 * Pairs each fruit display with the box at the same array index.
 */
using EduUtils.Visual;
using UnityEngine;


public class BoxHolder : MonoBehaviour
{
    public ObjectSequence[] fruits;
    public GameObject[] boxes;
}
