/*
 * Sets the alpha of the sprite on the sequence's current child to 0.5 when faded and to 1
 * otherwise. The existing red, green and blue values are kept.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;

public class IconController : MonoBehaviour
{

    public ObjectSequence thisObjectSequence;
    public bool isDeactivated = false;
    public bool canBeClicked = true;

    public void FadeIcon(bool isFaded)
    {
        SpriteRenderer thisChildSpriteRenderer = thisObjectSequence.CurrentChild.GetComponent<SpriteRenderer>();

        if (isFaded == true)
            thisChildSpriteRenderer.color = new Color(thisChildSpriteRenderer.color.r, thisChildSpriteRenderer.color.g, thisChildSpriteRenderer.color.b, 0.5f);
        else
            thisChildSpriteRenderer.color = new Color(thisChildSpriteRenderer.color.r, thisChildSpriteRenderer.color.g, thisChildSpriteRenderer.color.b, 1f);
    }
}
