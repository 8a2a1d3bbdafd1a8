/*
 * Each test starts with Game.Start, feeds command scripts to Game.Play and matches lines of the
 * screen text it returns. Pick confirms three choices after the main menu's enter, and Open waits
 * out a long stretch and opens and closes the roster. Facing runs a script and checks the
 * caravan's tile and heading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TravelTest
{
    const string Pick = "hold enter 2\nhold enter 2\nhold enter 2";
    const string Open = "wait 92\nroster\nwait 1\nroster\nwait 1";

    static void Facing(string at, string commands)
    {
        // The trailing newline keeps a shorter position or heading from matching as the prefix of
        // a longer one.
        Assert.Contains("caravan: " + at + "\n", Game.Play(commands));
    }

    [Fact]
    public void KeysAndSwipesStepTurnAndAreBlocked()
    {
        Game.Start();
        Assert.Contains("text MovementStyleText: Fixed", Game.Play("enter\nwait 3\nclick MovementStyle"));
        Assert.Contains("text MovementStyleText: Free", Game.Play("click MovementStyle"));
        Assert.DoesNotContain("MovementStyle", Game.Play(Pick + "\n" + Open));

        // Left and right turn 45 degrees in place: left from the start gives 315, right brings it
        // back to 0, and down turns to the opposite heading without a step.
        Facing("(30, 30) facing 315", "left\nwait 1");
        Facing("(30, 30) facing 0", "right\nwait 1");
        Facing("(30, 30) facing 180", "down\nwait 2");
        // Facing 225, a step moves one tile down on both axes, from (30, 30) to (29, 29).
        Facing("(29, 29) facing 225", "right\nwait 1\nup\nwait 2");
        Facing("(27, 27) facing 225", "swipe up\nwait 2\nswipe up\nwait 2");
        // Water at (26, 26): no step, no time. Three diagonal steps at camel speed take 4.2.
        Facing("(27, 27) facing 225", "swipe up\nwait 2");
        // The third argument compares to three decimal places; 4.2 over three steps is 1.4 each.
        Assert.Equal(4.2f, TimeOfDay.Instance().GetCurrentTime, 3);
        // Swipes turn like the keys: left and right by 45 degrees, down to the opposite of 225,
        // which is 45.
        Facing("(27, 27) facing 180", "swipe left\nwait 1");
        Facing("(27, 27) facing 225", "swipe right\nwait 1");
        Facing("(27, 27) facing 45", "swipe down\nwait 2");
        // The 51-tile window follows the caravan.
        Assert.True(MapHolder.Instance().LocationExists(new Vector2(2, 2)));
        // From (27, 27) the window spans 2 to 52 on each axis, so (2, 2) is its corner and (55,
        // 55) falls outside.
        Assert.False(MapHolder.Instance().LocationExists(new Vector2(55, 55)));
    }

    [Fact]
    public void RosterShowsInventoryAndAdvisors()
    {
        Game.Start();
        string screen = Game.Play(Game.NewGame("4") + "\nroster\nwait 1");
        foreach (string line in new[] { "Spirit: Caravan is Contented", "Provisions: 80", "Wool: 0", "Silver: 100", "Spices: 0", "Silk: 0",
            "Camels: 2", "Horses: 4", "Oxen: 0", "Sheep: 0", "Goats: 0", "Guards: 0", "AdvisorCount: 2", "Speed: Fast", "Name3: No Advisor" })
            Assert.Contains("text " + line + "\n", screen);
        Assert.Contains("text Weight: The Caravan is ", screen);
        Assert.Contains("text Name1: Liu\ntext Stats1: A maker / of maps /  / Wayfare: Excellent / Battle: Fair / Rituals: Fair / Trade: Fair /  / <size=20><color=#f3b85e>Reach Merv within / thirty days / </color></size> / <size=20>Days left: 30</size>", screen);
        Assert.Contains("text Name2: Altan\ntext Stats2: A tracker / of game /  / Wayfare: Very Good", screen);
        // Names of the sprites on active Portrait objects, in the order the engine lists them;
        // exactly Liu and Altan means the third advisor slot shows none.
        var portraits = Engine.LiveObjects().Where(o => o.name.StartsWith("Portrait") && o.GetComponent<SpriteRenderer>() != null && o.activeInHierarchy)
            .Select(o => o.GetComponent<SpriteRenderer>().sprite.name).ToList();
        Assert.Equal(new[] { "Liu", "Altan" }, portraits);
        screen = Game.Play("roster\nwait 1");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("Spirit", screen);
    }

    [Fact]
    public void PauseShowsStandingAndQuitsToTheMainMenu()
    {
        Game.Start();
        Game.Play("enter\nwait 3\n" + Pick + "\n" + Open);
        string screen = Game.Play("pause");
        Assert.Contains("state: Pause", screen);
        Assert.Contains("text KushanReputation: Neutral\ntext KushanFriends: 0\ntext KushanAllies: 0\ntext KushanCaptured: 0\ntext KushanRebellious: 0", screen);
        // Up and down move the highlight between Quit and Continue, and enter on Continue resumes
        // play.
        Assert.Contains("Highlight on Quit", Game.Play("up"));
        Assert.Contains("Highlight on Continue", Game.Play("down"));
        Assert.Contains("state: Game", Game.Play("enter"));
        Assert.Contains("image ControlsPage: ControlsKeyboard", Game.Play("pause\ndown\nenter"));
        Assert.DoesNotContain("ControlsPage", Game.Play("pause"));
        Assert.Contains("Selection on Yes", Game.Play("down\ndown\nenter"));
        screen = Game.Play("down\nenter");
        Assert.DoesNotContain("AreYouSure", screen);
        Assert.Contains("state: Pause", screen);
        screen = Game.Play("up\nenter\nenter\nwait 2");
        Assert.Contains("image Start: Start", screen);
        Assert.DoesNotContain("state:", screen);
    }

    [Fact]
    public void ThreeNightsWithoutProvisionsLose()
    {
        Game.Start();
        Random.InitState(1);
        // Julia sells all sixty provisions at Bactra's provisions stall.
        string screen = Game.Play(TaskTest.ToBactra("enter") + "\nleft\nwait 1\nroster\nwait 1\nenter\nwait 2\nhold 2 2\nwait 1\nright\nenter\nwait 1\nroster\nwait 1");
        Assert.Contains("text Note3: -60", screen);
        // To and fro until three camps (and whatever else the first advisor answers) pass.
        for (int i = 0; i < 120 && !screen.Contains("GameOver"); i++)
            screen = Game.Play(screen.Contains("state: Advisor") ? "hold 1 2\nwait 1" : "up\nwait 0.6\ndown\nwait 0.6");
        Assert.Contains("state: GameOver", screen);
        screen = Game.Play("wait 3");
        Assert.Contains("image Lost: Defeat", screen);
        Assert.Contains("text LoseQuit: Press Enter", screen);
        Assert.Contains("image Start: Start", Game.Play("enter\nwait 2"));
    }

    [Fact]
    public void FrameCapAndCounter()
    {
        Game.Start();
        string screen = Game.Play("enter\nwait 3\n" + Pick);
        // The target rate is 60 while the counter reads 30 here; each fps command toggles the
        // counter.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Contains("text FPS: 30 fps", screen);
        Assert.DoesNotContain("FPS", Game.Play("fps"));
        Assert.Contains("text FPS: 30 fps", Game.Play("fps"));
    }

    [Fact]
    public void JoystickMarksTheController()
    {
        Game.Start();
        Assert.Contains("Hold A to make selection", Game.Play("joystick\nwait 3"));
    }
}
