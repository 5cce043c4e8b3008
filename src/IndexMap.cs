/*
 * Holds a single shared map index that other scripts read and advance.
 */
using UnityEngine;

public class IndexMap : MonoBehaviour
{
    public int mapIndex;
}
