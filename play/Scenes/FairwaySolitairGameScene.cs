using System.Linq;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Solitaire: a hand of five face-down cards (Hand, top card H4), the pile it deals to (Pile), the
/// reload button (Reload) and two levels of card decks; each deck is dealt by a CardDeckGenerator.
/// </summary>
public static class FairwaySolitairGameScene
{
    public static MonoBehaviour Build()
    {
        FairwaySolitairGame game = SceneKit.Make("FairwaySolitair").AddComponent<FairwaySolitairGame>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.reloadBtn = SceneKit.Clickable("Reload", null, -8, -3);
        Card cardPrefab = MakeCard("Card", null, 0, 0);
        Host.Prefab(cardPrefab.gameObject);
        game.levels = new[] { Level("Level0", cardPrefab, 3, 3), Level("Level1", cardPrefab, 2, 4) };

        GameObject handObject = SceneKit.Make("Hand", null, -6, -3);
        CardHand hand = handObject.AddComponent<CardHand>();
        hand.solitaireGame = game;
        hand.target = SceneKit.Make("Pile", null, -3, -3).transform;
        hand.allCards = new Card[5];
        for (int i = 0; i < hand.allCards.Length; i++)
        {
            Card card = MakeCard("H" + i, handObject.transform, -6, -3);
            card.renderIndex = i * 2;
            // Only the top card (the last one) can be clicked; the hand opens the next as one is taken.
            card.collider.enabled = i == hand.allCards.Length - 1;
            hand.allCards[i] = card;
        }
        game.hand = hand;
        return game;
    }

    // A level template whose decks are dealt by their CardDeckGenerator, as its inspector toggle does.
    private static FairwaySolitairLevel Level(string name, Card cardPrefab, int decks, int cards)
    {
        GameObject root = Host.Prefab(SceneKit.Make(name));
        FairwaySolitairLevel level = root.AddComponent<FairwaySolitairLevel>();
        level.decks = new CardDeck[decks];
        for (int d = 0; d < decks; d++)
        {
            GameObject deckObject = SceneKit.Make("Deck" + d, root.transform, -4 + d * 4, 2);
            CardDeckGenerator generator = deckObject.AddComponent<CardDeckGenerator>();
            generator.cardPrefab = cardPrefab;
            generator.numberOfCards = cards;
            generator.offset = new Vector3(0, -0.5f, 0);
            generator.generate = true;
            generator.Update();
            level.decks[d] = deckObject.GetComponent<CardDeck>();
            for (int c = 0; c < cards; c++)
                level.decks[d].allCards[c].name = "D" + d + "C" + c;
        }
        return level;
    }

    // A card: faces 0..9 in an ObjectSequence, a back over them, a collider.
    private static Card MakeCard(string name, Transform parent, float x, float y)
    {
        GameObject go = SceneKit.Make(name, parent, x, y);
        Card card = go.AddComponent<Card>();
        card.cardGraphics = SceneKit.Sequence("Face", go.transform, x, y, Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray());
        card.cardBack = SceneKit.Sprite("Back", go.transform, x, y);
        card.collider = go.AddComponent<BoxCollider2D>();
        return card;
    }
}
