/*
 * Makes only the card or cards with the highest renderIndex playable. Those keep their collider
 * enabled and their back hidden, while every lower card shows its back and loses its collider. An
 * inspector flag can force this refresh, in edit mode too.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CardDeck : MonoBehaviour
{
    public List<Card> allCards;
    public bool forceUpdate;
    
    public void updateDeck() {
        int renderIndex = int.MinValue;
        
        //Enable all colliders to the max
        foreach (Card card in allCards) {
            if(card.renderIndex > renderIndex)
                renderIndex = card.renderIndex;
            
            card.collider.enabled = true;
            card.cardBack.SetActive(false);
        }

        //Disable previous card colliders
        foreach (Card card in allCards) {
            if (card.renderIndex < renderIndex) {
                card.cardBack.SetActive(true);
                card.collider.enabled = false;
            }
        }
        
    }

    /// <summary>
    /// Sets card faces in list order; cardIndexes must be no longer than allCards.
    /// </summary>
    public void setCards(int[] cardIndexes) {
        for (int i = 0; i < cardIndexes.Length; i++) {
            allCards[i].cardGraphics.setCurrentChildIndex(cardIndexes[i]);
        }
    }

    public void Update()
    {
        if (forceUpdate) {
            forceUpdate = false;
            updateDeck();
        }
    }
}
