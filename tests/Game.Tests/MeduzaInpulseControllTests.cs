/*
 * Steers the jellyfish by mouse taps at points around it, then clicks the keys it gathered in
 * increasing order of the numbers they show. It wins both levels through the Level2Script found in
 * the scene, and it loses three lives by swimming into a tentacle. Delays between taps leave time
 * for each push to finish.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MeduzaInpulseControllTests
{
    private static void Tap(float x, float y)
    {
        Host.MouseTo(new Vector3(x, y, 0));
        Host.MouseDown();
        Host.Step(Host.FrameTime);
        Host.MouseUp();
        Host.Step(Host.FrameTime);
    }

    // The number a key shows: its visible digits.
    private static int Number(string key)
    {
        // Each digit is an ObjectSequence whose shown child is named for the digit; the names join
        // in child order, so "1" and "7" read as 17.
        return int.Parse(string.Concat(Player.Find(key).GetComponentsInChildren<ObjectSequence>().Select(s => s.CurrentChild.name)));
    }

    private static void ClickInOrder(params string[] keys)
    {
        // Keys are clicked from the smallest number up, with 0.3 seconds between clicks.
        foreach (string key in keys.OrderBy(Number))
        {
            Host.Click(Player.Find(key));
            Host.Step(0.3f);
        }
    }

    [Fact]
    public void CollectingAndOrderingTheKeysOfBothLevelsWins()
    {
        var game = (MeduzaInpulseControll)Program.Start("MeduzaInpulseControll", 2);
        Host.Step(0.1f);
        Tap(-7, 0);                          // pushed right through the three keys
        Host.Step(4.5f);
        ClickInOrder("Key0", "Key1", "Key2");
        Host.Step(3f);
        // Level2Script is only looked up once the first level is done and the three seconds have
        // passed.
        Level2Script level2 = Object.FindObjectOfType<Level2Script>();
        Tap(-7, 0);                          // through Key3 and Key4
        Host.Step(4f);
        // Taps are placed relative to where the jellyfish is now: one ahead of it stops it, and
        // one below sends it up.
        float x = Player.Find("Meduza2").transform.position.x;
        Tap(x + 1, 0);                       // stop
        Tap(x, -1);                          // up to Key5
        Host.Step(1.5f);
        ClickInOrder("Key3", "Key4", "Key5");
        // The second level reports the win in its own dieResult, while the outer game's result
        // stays null.
        Assert.Equal(1, level2.dieResult);
        Assert.Null(game.dieResult);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void SwimmingIntoATentacleEveryLifeLoses()
    {
        var game = (MeduzaInpulseControll)Program.Start("MeduzaInpulseControll", 2);
        Host.Step(0.1f);
        for (int life = 0; life < 3; life++)
        {
            Assert.Null(game.dieResult);
            // Each tap sends it into Tentacle0, and the seven seconds cover the 4.5 seconds it
            // takes to return to the checkpoint.
            Tap(-6, -1);                     // pushed up into Tentacle0, back at the checkpoint 4.5 s later
            Host.Step(7f);
        }
        Assert.Equal(0, game.dieResult);
        Assert.Equal(0, Host.Exceptions);
    }
}
