/*
 * Holds one cake recipe as parallel arrays of item types and required counts.
 */
using UnityEngine;

using EduUtils.Events;

public class CakeReceipe : MonoBehaviour
{
    public CakeItemsEnum[] itemTypes;
    public int[] nrOfItems;
}
