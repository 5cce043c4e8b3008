/*
 * At startup, sets each ObjectSequence under fish to a child index drawn from one shared
 * Randomizer.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;




public class FishScript : MonoBehaviour
{
    public GameObject fish;
    private Randomizer lookRandom;
    private int fishIndex;
    private ObjectSequence[] fishChildSequence;

    void Start()
    {
        fishChildSequence = fish.GetComponentsInChildren<ObjectSequence>();
        lookRandom = new Randomizer(0, 6, true);
        DoStart();
    }

    void DoStart()
    {
        for( int i = 0; i < fishChildSequence.Length; i ++)
        {
            // Each sequence gets its own draw from the Randomizer.
            fishIndex = lookRandom.getRandom();
            fishChildSequence[i].setCurrentChildIndex(fishIndex);
        }
    }

}
