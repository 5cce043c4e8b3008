/*
 * Starting after time seconds, flips the object's active state every two seconds.
 */
using UnityEngine;

public class YellowFishExplodingScript : MonoBehaviour
{
    public float time;
    void Start()
    {
        InvokeRepeating("RefreshSequence", time, 2f);
    }
    void RefreshSequence()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
