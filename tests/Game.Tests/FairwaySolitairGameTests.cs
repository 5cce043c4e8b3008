/*
 * Plays FairwaySolitairGame by reading cards from the scene. Face gives the number a card shows,
 * OpenCards lists the face-up cards still lying in a deck, HandTop finds the next card to draw,
 * and Draw clicks that card and returns its face. The winning test keeps taking a card one away
 * from the current face, draws when none fits and reloads when the hand is empty. The other tests
 * check that a card already flying to the pile cannot be taken again, and that wrong cards cost
 * every life.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FairwaySolitairGameTests
{
    // The face a card shows once its back is off.
    private static int Face(Card card)
    {
        // The face is the name of the card graphic's current child, parsed as an int. A name that
        // is not a number throws here.
        return int.Parse(card.cardGraphics.CurrentChild.name);
    }

    // The open cards on top of the decks: face up, still in a deck.
    private static Card[] OpenCards()
    {
        // Looks up the twelve names D0C0 to D2C3. A card counts only while its parent holds a
        // CardDeck and its back is hidden, and the ?. lets cards with no parent fall out of the
        // list.
        return Enumerable.Range(0, 3).SelectMany(d => Enumerable.Range(0, 4).Select(c => GameObject.Find("D" + d + "C" + c)))
            .Where(go => go != null && go.transform.parent?.GetComponent<CardDeck>() != null)
            .Select(go => go.GetComponent<Card>()).Where(c => !c.cardBack.activeSelf).ToArray();
    }

    private static Card HandTop()
    {
        // The top hand card is the first one whose back still shows and whose collider is on. It
        // is null once none is left, which is what sends the winning test to Reload.
        return Player.Find("Hand").GetComponentsInChildren<Card>().FirstOrDefault(c => c.cardBack.activeSelf && c.collider.enabled);
    }

    private static int Draw()
    {
        Card top = HandTop();
        Host.Click(top.gameObject);
        Host.Step(0.6f);
        // The face is read only after the 0.6 s step, once the drawn card has turned over.
        return Face(top);
    }

    [Fact]
    public void TakingNeighbourCardsClearsBothLevelsAndWins()
    {
        var game = (FairwaySolitairGame)Program.Start("FairwaySolitairGame", 1);
        Host.Step(0.1f);
        // -1 means no card has been taken yet; it is set again after each Reload.
        int current = -1;
        for (int move = 0; move < 300 && game.dieResult == null; move++)
        {
            // Neighbours differ by exactly 1, so a current 5 accepts a 4 or a 6. There is no
            // wrap-around between the lowest and the highest face.
            Card open = OpenCards().FirstOrDefault(c => Math.Abs(Face(c) - current) == 1);
            // Without the current >= 0 check, a card showing 0 would match the starting -1, since
            // |0 - (-1)| = 1.
            if (current >= 0 && open != null)
            {
                current = Face(open);
                Host.Click(open.gameObject);
                Host.Step(0.6f);
            }
            else if (HandTop() != null)
                current = Draw();
            else
            {
                // After Reload the next pass goes straight on, with no time step in between.
                Host.Click(Player.Find("Reload"));
                current = -1;
            }
        }
        Assert.Equal(1, game.dieResult);
        // Clearing both levels leaves levelIndex at 2.
        Assert.Equal(2, game.levelIndex);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void ACardOnItsWayToThePileIsNotTakenAgain()
    {
        var game = (FairwaySolitairGame)Program.Start("FairwaySolitairGame", 3);
        Host.Step(0.1f);
        int current = Draw();
        Card first = OpenCards().First(c => Math.Abs(Face(c) - current) == 1);
        Host.Click(first.gameObject);
        Card second = OpenCards().First(c => Math.Abs(Face(c) - Face(first)) == 1);
        // The three clicks come with no time step between them, so the first card is still on its
        // way to the pile when it is clicked again.
        Host.Click(second.gameObject);
        // The first card, still flying to the pile, neighbours the second.
        Host.Click(first.gameObject);
        Host.Step(0.6f);
        // No life is lost, so the repeated click on the moving card is not counted as a wrong
        // move.
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void WrongCardsCostEveryLife()
    {
        var game = (FairwaySolitairGame)Program.Start("FairwaySolitairGame", 2);
        Host.Step(0.1f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            int current = Draw();
            // Clicks the first open card that is not a neighbour of the drawn face; First throws
            // if every open card is a neighbour.
            Host.Click(OpenCards().First(c => Math.Abs(Face(c) - current) != 1).gameObject);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }
}
