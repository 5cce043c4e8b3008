/*
 * Runs a card game over a series of level prefabs. The player draws from the hand onto a pile,
 * then clicks deck cards whose number is one above or below the pile's current card. currentCard
 * tracks the pile's top, badCards stops a wrong card from costing more than one life between good
 * moves, and cardsDealt gives each card that lands on the pile its draw order. Clicks on the draw
 * card, the deck cards and the reload button go through separate handlers, which subscribe and
 * unsubscribe each other as the hand empties and refills. A level ends when its decks hold four or
 * fewer cards, and the game completes after the last level.
 */
#region NAMESPACES
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface;
#endregion

public class FairwaySolitairGame : MainGameScript
{
    #region Variables

    // Layout
    public LifeHUD lifeHUD;

    // Audio Clip variables
    public AudioClip goodFX;        // Good
    public AudioClip badFX;         // Bad
    public AudioClip clickFX;			// Clicky

    // Level variables
    public int levelIndex;                          // Current level index of levels array 
    public FairwaySolitairLevel[] levels;           // All levels with decks and cards
    public FairwaySolitairLevel currentLevel;       // Instantiated current level

    // Audio Manager variables
    [HideInInspector]
    public SoundManager sManager;                   // Sound manager
    private SoundClip goodFXClip;                   // loaded good clip
    private SoundClip badFXClip;                    // loaded bad clip

    [HideInInspector]
    public SoundClip clickFXClip;                   // loaded click clip

    // CardHand
    public CardHand hand;

    private Card currentCard;

    /// <summary>
    /// Cleared while a drawn card is in flight and set again when it lands; moves of deck cards
    /// leave it set.
    /// </summary>
    public bool canClick = true;

    public GameObject reloadBtn;

    #endregion

    #region Start()
    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        // Audio managers setup
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        initHand();
        initLevel();
    }

    private void initHand()
    {
        hand.createBackup();
        // Only the current top card listens; topMostClick moves the listener down the hand as
        // cards are drawn.
        hand.getTopMostCard().gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += topMostClick;
    }

    /// <summary>
    /// Instanciates the current level prefab and adds MouseEvent listeners to each individual card
    /// </summary>
    private void initLevel()
    {

        // The previous level instance is destroyed first, so only one level's decks exist at a
        // time.
        if(currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
        }

        currentLevel = Instantiate(levels[levelIndex]);
        currentLevel.gameObject.SetActive(true);

        foreach(CardDeck d in currentLevel.decks)
        {
            foreach(Card c in d.allCards)
            {
                c.gameObject.AddComponent<CardMouseEvnet>().MouseEvent += doCardClick;
            }
        }
    }

    private List<Card> badCards;
    private void doCardClick(Card target, MouseEventType type)
    {
        // A deck card counts only after a first draw has set currentCard, and that same draw
        // creates badCards, so the list exists whenever this branch runs; target != currentCard
        // ignores clicks on the pile card itself.
        if(type == MouseEventType.Click && canClick && currentCard != null && target != currentCard)
        {
            // Neighbours only: with the pile at 5, cards showing 4 or 6 are accepted and anything
            // else is a miss.
            if ((target.cardGraphics.CurrentChildIndex + 1 == currentCard.cardGraphics.CurrentChildIndex) || (target.cardGraphics.CurrentChildIndex - 1 == currentCard.cardGraphics.CurrentChildIndex))
            {
                sManager.Play(goodFXClip);
                Debug.Log("Good click");
                // The played card becomes the pile top at once, before its move finishes, so the
                // next click is compared against it.
                currentCard = target;
                CardDeck deck = target.transform.parent.GetComponent<CardDeck>();
                StartCoroutine(doCardAnim(target, deck));
                // A good move clears the misses, so earlier wrong cards can cost a life again.
                badCards = new List<Card>();
            }
            else
            {
                if (!badCards.Contains(target))
                {
                    badCards.Add(target);
                    sManager.Play(badFXClip);
                    Debug.Log("Bad click");

                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD");
                        die(DIE_FLAGS.END_GAME);
                    }
                }
            }
        }
    }

    private IEnumerator doCardAnim(Card target, CardDeck targetDeck)
    {
        // Removing the card from the deck list before updateDeck keeps it out of the deck's
        // remaining cards and out of the level-end count.
        targetDeck.allCards.Remove(target);
        // A played card can't be taken again, on its way to the pile or lying on it.
        target.collider.enabled = false;
        target.transform.parent = null;
        targetDeck.updateDeck();
        target.transform.DOMove(hand.target.transform.position, 0.5f).SetEase(Ease.Linear);

        yield return new WaitForSeconds(0.25f);
        // Halfway through the move the card switches to sorting layer 0 and takes the next draw
        // order, so it lands above every earlier pile card; the fifth card on the pile, for
        // example, gets order 5.
        target.cardGraphics.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerID = 0;

        cardsDealt.Add(target);
        target.cardGraphics.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = cardsDealt.Count;
        target.transform.parent = hand.transform;

        yield return new WaitForSeconds(0.25f);

        // Four or fewer cards left across all decks finish the level: decks with 3, 1 and 0 cards
        // left total 4, which counts as done.
        bool levelDone = true;

        int deckTotal = 0;
        foreach(CardDeck d in currentLevel.decks)
        {
            deckTotal += d.allCards.Count;
        }

        if(deckTotal > 4)
        {
            levelDone = false;
        }

        if (levelDone)
        {
            Debug.Log("Level done!");

            // levelIndex advances before the bound check, so after the last prefab the game
            // completes instead of instantiating another level.
            levelIndex++;
            if(levelIndex < levels.Length)
            {
                initLevel();
            } else
            {
                die(DIE_FLAGS.COMPLETE_LEVEL);
                canClick = false;
                Debug.Log("end game good");
            }
        }


    }

    private void topMostClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick && hand.canTake)
        {
            // The drawn card stops listening so it can't be drawn twice; the next top card takes
            // over, or the reload button does once the hand can't give more.
            target.GetComponent<MouseEventSystem>().MouseEvent -= topMostClick;
            Card topMostCard = hand.takeTopMostCard();
            topMostCard.cardBack.SetActive(false);
            StartCoroutine(doHandAnimation(topMostCard));
            canClick = false;
            badCards = new List<Card>();
            if(hand.canTake)
            {
                hand.getTopMostCard().gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += topMostClick;
            } else
            {
                reloadBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += doHandReset;
            }
        }
    }

    private void doHandReset(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.Click && canClick)
        {
            // The hand is replaced with the object Reset returns and the old one is destroyed,
            // then the top card is rewired and reload is unhooked, so reload works once per empty
            // hand.
            CardHand newHand = hand.Reset();
            Destroy(hand.gameObject);
            hand = newHand;
            hand.gameObject.name = "Hand";
            initHand();
            reloadBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent -= doHandReset;
            // Clearing cardsDealt restarts the pile's sorting order from 1.
            cardsDealt = new List<Card>();
        }
    }

    List<Card> cardsDealt = new List<Card>();
    private IEnumerator doHandAnimation(Card topMostCard)
    {
        // Unlike deck moves, a draw sets currentCard immediately and keeps clicks blocked for the
        // whole half-second move.
        topMostCard.transform.DOMove(hand.target.transform.position, 0.5f);
        currentCard = topMostCard;
        yield return new WaitForSeconds(0.5f);
        // If the card no longer exists after the wait, the pile top is cleared, so deck clicks are
        // ignored until another draw.
        if(topMostCard != null)
        {
            topMostCard.cardGraphics.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerID = 0;

            cardsDealt.Add(topMostCard);
            topMostCard.cardGraphics.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = cardsDealt.Count;
        } else
        {
            currentCard = null;
        }
        canClick = true;

    }

    #endregion
}
