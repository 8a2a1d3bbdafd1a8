using UnityEngine;
using Xunit;

public class TaskTest
{
    /// <summary>From the main menu: a new game with that destiny, then three steps north onto Bactra (an autosave), turning east.</summary>
    public static string ToBactra(string destiny)
    {
        return Game.NewGame(destiny) + "\nup\nwait 2\nup\nwait 2\nup\nwait 3\nright\nwait 1\nright\nwait 1";
    }

    /// <summary>Walks to and fro until the day's end, then camps with the first advisor.</summary>
    public static string Camp()
    {
        for (int i = 0; i < 20 && !Host.Screen().Contains("state: Advisor"); i++) Game.Play("up\nwait 2\ndown\nwait 2");
        return Game.Play("hold 1 2\nwait 3");
    }

    /// <summary>The first destiny, fifty silk: thirty bought at Bactra's silk stall, then the night.</summary>
    static string Win()
    {
        Game.Start();
        Random.InitState(1);
        Game.Play(ToBactra("enter"));
        string screen = Game.Play("roster\nwait 1\nenter\nwait 2\nhold 1 2\nwait 1\nright\nright\nright\nenter\nwait 1");
        Assert.Contains("text Silk: 50", screen);
        Assert.DoesNotContain("Win", Game.Play("roster\nwait 1\nup\nwait 2"));
        return Camp();
    }

    [Fact]
    public void TaskDoneWinsAtNightAndTheJourneyContinues()
    {
        string screen = Win();
        Assert.Contains("state: WinScreen", screen);
        Assert.Contains("text WinDestiny: Bring fifty bales", screen);
        Assert.Contains("Highlight on WinContinue", screen);
        Assert.Contains("Highlight on WinQuit", Game.Play("down"));
        Assert.Contains("Highlight on WinContinue", Game.Play("up"));
        screen = Game.Play("enter\nwait 1");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("Win", screen);
    }

    [Fact]
    public void WinScreenQuitsToTheMainMenu()
    {
        Win();
        string screen = Game.Play("down\nenter\nwait 2");
        Assert.Contains("image Start: Start", screen);
        Assert.Contains("image Load: Load\n", screen);
    }

    [Fact]
    public void TimeLimitRunningOutLoses()
    {
        Game.Start();
        Random.InitState(1);
        string screen = Game.Play(Game.NewGame("4") + "\nroster\nwait 1");
        Assert.Contains("Reach Merv within / thirty days / </color></size> / <size=20>Days left: 30", screen);
        Game.Play("roster\nwait 1");
        // As if 29 of the thirty days had passed.
        TaskManager.Instance()._DaysLeft = 1;
        Assert.Contains("state: GameOver", Camp());
    }
}
