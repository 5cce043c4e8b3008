using DG.Tweening;
using UnityEngine;

/// <summary>
/// A fish that swims once across, from startX to endX. FishInit shows one of its two looks at
/// random: the hook tells them apart by the name of the shown child's collider ("fish", "good").
/// </summary>
public class FishController : MonoBehaviour
{
    /// <summary>
    /// Child with the trigger collider of a good fish, named with "fish" and "good".
    /// </summary>
    public GameObject goodFish;

    /// <summary>
    /// Child with the trigger collider of a bad fish, named with "fish" only.
    /// </summary>
    public GameObject badFish;

    public float goodChance = 0.5f;

    /// <summary>
    /// The crossing takes a random time between minTime and maxTime seconds.
    /// </summary>
    public void FishInit(float startX, float endX, float minTime, float maxTime)
    {
        bool good = Random.value < goodChance;
        goodFish.SetActive(good);
        badFish.SetActive(!good);
        transform.DOMoveX(endX, Random.Range(minTime, maxTime)).SetEase(Ease.Linear);
    }

    public void StopMoving()
    {
        transform.DOKill();
    }
}
