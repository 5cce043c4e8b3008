/*
 * When generate is ticked in the inspector, builds numberOfCards copies of the prefab under this
 * object, spreads them by offset, gives them ascending even render indices and hands them to a
 * CardDeck, which shows only the last one as playable.
 */
using System.Collections.Generic;
using EduUtils;
using UnityEngine;

[ExecuteInEditMode]
public class CardDeckGenerator : MonoBehaviour
{
    public Card cardPrefab;
    
    public int numberOfCards;
    public Vector3 offset;
    public bool generate;

    public void Update()
    {
        if (generate) {
            int render = 0;
            generate = false;
            CardDeck deck = gameObject.GetOrAddComponent<CardDeck>();
            deck.allCards = new List<Card>();

            for (int i = 0; i < numberOfCards; i++) {
                Card newCard = Instantiate(cardPrefab);
                newCard.transform.parent = transform;
                newCard.transform.localPosition = Vector3.zero;
                newCard.transform.position += offset * i;

                newCard.renderIndex = render;
                // Steps of 2 keep every index even, as Card requires; e.g. three cards get 0, 2
                // and 4.
                render += 2;

                deck.allCards.Add(newCard);
            }
            
            deck.updateDeck();
        }
    }
}
