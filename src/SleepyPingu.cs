/*
 * Toggles this object's active state every second, starting after time seconds.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;

public class SleepyPingu : MonoBehaviour
{
    public float time;

    void Start()
    {
        InvokeRepeating("RefreshSequence", time, 1);
    }

    void RefreshSequence()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
