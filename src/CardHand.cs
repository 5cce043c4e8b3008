/*
 * Holds a pile of cards that are taken from the end of allCards toward the start. Awake randomizes
 * each face and points at the last card. takeTopMostCard hands that card out, plays a click and
 * enables the collider of the card below it, and canTake turns false once the pile is empty.
 * createBackup parks a clone at (15,15,0), and Reset moves that clone to this hand's position and
 * returns it.
 */
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using UnityEngine;

public class CardHand : MonoBehaviour
{
    public FairwaySolitairGame solitaireGame;
    public Card[] allCards;
    public Transform target;
    private GameObject backup;
    [ReadOnly]
    public int topMostCardIndex;

    public bool canTake = true;
    
    
    public void Awake()
    {
        Randomizer rnd = Randomizer.CreateRandomizer<SemiRandom>(0, 9);
        foreach (Card card in allCards) {
            card.cardGraphics.setCurrentChildIndex(rnd.getRandom());
        }

        topMostCardIndex = allCards.Length - 1;
    }

    public void createBackup() {
        backup = Instantiate(gameObject);
        backup.transform.position = new Vector3(15, 15, 0);
    }

    public Card getTopMostCard() {
        if (topMostCardIndex == -1) {
            canTake = false;
        }
        Debug.Log(topMostCardIndex);
        if (!canTake) {
            return null;
        }
        Debug.Log("Returning:" + allCards[topMostCardIndex].name);
        return allCards[topMostCardIndex];
    }

    public CardHand Reset() {
        backup.transform.position = transform.position;
        return backup.GetComponent<CardHand>();
    }

    public Card takeTopMostCard() {
        if (!canTake) {
            return null;
        }

        Debug.Log("Gettin card");
        solitaireGame.sManager.Play(solitaireGame.clickFXClip);
        Card ret = allCards[topMostCardIndex];
        
        // e.g. with 3 cards the index goes 2, 1, 0, then -1, where no card is left whose collider
        // could be enabled.
        topMostCardIndex--;

        if (topMostCardIndex == -1) {
            canTake = false;
            return ret;
        }
        
        allCards[topMostCardIndex].collider.enabled = true;

        return ret;
    }
}
