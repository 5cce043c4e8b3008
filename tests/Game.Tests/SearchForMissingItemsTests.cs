/*
 * Plays one seeded run of the picture game to a win. In each of the game's ToAsk rounds it clicks
 * the right picture's hidden items, at most maxHiddenObjectsIndex of them. It then checks the
 * round's mark, the result, the cursor position and that no exception was recorded.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SearchForMissingItemsTests
{
    [Fact]
    public void FindingTheMissingItemsOfEveryPictureWins()
    {
        var game = (SearchForMissingItems)Program.Start("SearchForMissingItems", 1);
        Host.Step(0.1f);
        for (int round = 0; round < game.ToAsk; round++)
        {
            // The items the left picture shows that the right one lacks.
            Transform items = Player.Find("Right").GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(0);
            // An item counts as missing when its sprite alpha is exactly 0.
            GameObject[] missing = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).gameObject)
                .Where(item => item.GetComponent<SpriteRenderer>().color.a == 0).ToArray();
            foreach (GameObject item in missing.Take(game.maxHiddenObjectsIndex))
                Host.Click(item);
            Assert.True(Player.Find("Mark3").transform.GetChild(1).gameObject.activeSelf);
            Host.Step(2.5f);
        }
        Assert.Equal(1, game.dieResult);
        Assert.Equal(Input.mousePosition, Player.Find("Cursor").transform.position);
        Assert.Equal(0, Host.Exceptions);
    }
}
