/*
 * Defines only an empty Start, so it adds no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Common;
using EduUtils.Interface;

public class ShapeForms : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        
    }
    
}
