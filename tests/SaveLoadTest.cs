/*
 * Saves a game in Bactra and checks that loading it restores the same roster texts, day count,
 * destiny and tile. It then checks that with four save slots full, starting a new game asks before
 * replacing one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTest
{
    /// <summary>
    /// The pause menu's third entry and two enters lead back to the main menu, as the second test
    /// asserts.
    /// </summary>
    const string Quit = "pause\nwait 1\ndown\ndown\nenter\nenter\nwait 2";

    /// <summary>
    /// Leaves out notes, the FPS counter and the movement style, so the two rosters can be compared
    /// line for line.
    /// </summary>
    static string[] Texts(string screen)
    {
        return screen.Split('\n').Where(l => l.StartsWith("text ") && !l.StartsWith("text Note") && !l.StartsWith("text FPS") && !l.StartsWith("text MovementStyle")).ToArray();
    }

    [Fact]
    public void TownSaveLoadsWithTheSameGoodsAdvisorsDayTaskAndTile()
    {
        Game.Start();
        Random.InitState(1);
        Game.Play(TaskTest.ToBactra("4"));
        // The night falls east of Bactra, facing east, or on it, facing west; then out, back in
        // for a save on the second day, and out again.
        if (TaskTest.Camp().Contains("caravan: (30, 33)")) Game.Play("down\nwait 2\nup\nwait 2");
        string screen = Game.Play("down\nwait 2\nup\nwait 2\ndown\nwait 2\nup\nwait 2");
        Assert.Contains("caravan: (31, 33) facing 90", screen);
        string[] before = Texts(Game.Play("roster\nwait 1"));
        Assert.Contains("text Stats1:", string.Join("\n", before));
        Assert.Contains("Days left: 29", string.Join("\n", before));
        Game.Play("roster\nwait 1");

        // After quitting, down and enter open the load screen.
        screen = Game.Play(Quit + "\ndown\nenter\nwait 1");
        Assert.Contains("text Destiny: Reach Merv within thirty days", screen);
        screen = Game.Play("enter\nwait 1");
        Assert.Contains("text Town: Bactra", screen);
        // The day-1 save is listed above the day-0 one.
        Assert.True(screen.IndexOf("Days Passed: 1") < screen.IndexOf("Days Passed: 0"));
        screen = Game.Play("enter\nwait 95");
        Assert.Contains("state: Game", screen);
        // The load puts the caravan back on the saved tile, Bactra at (30, 33) facing west, not at
        // (31, 33) where the game was quit.
        Assert.Contains("caravan: (30, 33) facing 270", screen);
        Assert.Equal(before, Texts(Game.Play("down\nwait 2\nup\nwait 2\nroster\nwait 1")));
    }

    [Fact]
    public void WithAllFourSlotsUsedStartAsksBeforeReplacingOne()
    {
        Game.Start();
        Random.InitState(1);
        for (int slot = 1; slot <= 4; slot++)
        {
            Assert.Contains("state: Game", Game.Play(TaskTest.ToBactra("enter")));
            Assert.Contains("image Start: Start", Game.Play(Quit));
        }
        Assert.Contains("image ReplaceHero", Game.Play("enter"));
        Assert.Contains("text Question: Are you sure", Game.Play("enter"));
        Assert.DoesNotContain("Question", Game.Play("down\nenter"));
        Assert.Contains("image Start: Start", Game.Play("up\nenter"));
        Assert.Contains("image Choose: ChooseDestiny", Game.Play("enter\nenter\nenter\nwait 3"));
        // The confirmed replacement removed the Game1 folder and left the Game4 one.
        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "Game1")));
        Assert.True(Directory.Exists(Path.Combine(Application.persistentDataPath, "Game4")));
    }
}
