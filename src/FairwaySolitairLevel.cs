using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using UnityEngine;


/// <summary>
/// Fairway solitair level.
/// Add numbers from 0 - 9 to the decks respectivley
/// and setting the correct amount of cards to the decks
/// </summary>
public class FairwaySolitairLevel : MonoBehaviour {

    public CardDeck[] decks;                // all decks

    [ReadOnly]
    public int totalCardCount;               // total amount of cards

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        foreach(CardDeck d in decks)
        {
            totalCardCount += d.allCards.Count;
        }

        // Values are drawn from 0 to 9, once for each card across all decks, then shuffled so that
        // the decks share one mixed sequence.
        Randomizer random = Randomizer.CreateRandomizer<SemiRandom>(0, 9, false);

        // create list with all possible numbers
        int[] numbers = new int[totalCardCount];
        for(int i = 0; i < totalCardCount; i++)
        {
            numbers[i] = random.getRandom(false);
        }

        ArrayUtils.randomize(ref numbers);
        Debug.Log(ArrayUtils.ArrayToString(numbers));

        // Cards are handed out in deck order. With decks of 3 and 4 cards, the first deck gets
        // numbers[0..2] and the second gets numbers[3..6].
        int currentCount = 0;
        // set deck cards number array
        foreach(CardDeck d in decks)
        {
            
            int[] cardNumbers = new int[d.allCards.Count];
            for (int i = 0; i < d.allCards.Count; i++)
            {
                cardNumbers[i] = numbers[currentCount];
                currentCount++;
            }
            Debug.Log(ArrayUtils.ArrayToString(cardNumbers));
            d.setCards(cardNumbers);     
        }
    }

}
