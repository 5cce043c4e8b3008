/*
 * Links a brick's selection outline with the IgluImage that shows its picture.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class IgluBrick : MonoBehaviour
{
    public GameObject outline;
    public IgluImage image;

}
