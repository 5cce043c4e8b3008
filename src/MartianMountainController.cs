using UnityEngine;

/// <summary>
/// A mountain good robots mine: they mine at its position for mineTime seconds.
/// </summary>
public class MartianMountainController : MonoBehaviour
{
    public float mineTime = 1f;
}
