/*
 * Keeps a card's sprite sorting orders in step with renderIndex, in edit mode too: face sprites
 * get renderIndex and the back sprite the order just above it.
 */
using System;
using EduUtils.Visual;
using UnityEngine;

[ExecuteInEditMode]
public class Card : MonoBehaviour
{
    public ObjectSequence cardGraphics;

    //Turned back card thingy
    public GameObject cardBack;
    
    private int oldRenderIndex = -1;

    public BoxCollider2D collider;

    public int renderIndex;

    void Update() {
        if (renderIndex != oldRenderIndex) {
            // Even values leave renderIndex+1 free for this card's back, so cards spaced by 2
            // never share an order; an odd value is reverted to the last accepted one.
            if (renderIndex % 2 != 0) {
                Debug.LogError("Render Index must be an even number!");
                renderIndex = oldRenderIndex;
            }

            oldRenderIndex = renderIndex;
            
            
            foreach (GameObject go in cardGraphics.children) {
                go.GetComponent<SpriteRenderer>().sortingOrder = renderIndex;
            }
            cardBack.GetComponent<SpriteRenderer>().sortingOrder = renderIndex + 1;
        }
    }
}
