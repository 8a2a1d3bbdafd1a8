/*
 * Walks the new-game flow from the main menu: destiny, hero and companion are each chosen by
 * holding a key, one step is taken back, and the loading screen gives way to the map. It ends by
 * checking the starting roster.
 */
using Xunit;

public class J3DestinyTest
{
    [Fact]
    public void DestinyHeroAndCompanionThenTheMapFadesIn()
    {
        Game.Start();
        string screen = Game.Play("enter\nenter\nwait 3");
        Assert.Contains("image Choose: ChooseDestiny", screen);
        Assert.Contains("image Portrait4: Destiny4", screen);
        Assert.Contains("text SpeechText: \"Grow rich on the silk trade", screen);
        // A half-second hold leaves the destiny screen up. The two-second holds below are what
        // move the choice on.
        Assert.Contains("ChooseDestiny", Game.Play("hold enter 0.5\nwait 1"));
        Assert.Contains("image Choose: ChooseHero", Game.Play("hold enter 2"));
        Assert.Contains("image Choose: ChooseDestiny", Game.Play("back\nwait 1"));
        Assert.Contains("image Choose: ChooseHero", Game.Play("hold 1 2"));
        Assert.Contains("image Choose: ChooseCompanion", Game.Play("hold 2 2"));
        screen = Game.Play("hold enter 2");
        Assert.Contains("text LoadingTitle: Loading", screen);
        Assert.DoesNotContain("image Portrait1:", screen);

        screen = Game.Play("wait 90");
        Assert.Contains("state: Tutorial", screen);
        Assert.DoesNotContain("Loading", screen);
        Assert.DoesNotContain("Choose", screen);
        screen = Game.Play("roster\nwait 1");
        Assert.Contains("text AdvisorCount: 2", screen);
        // The two advisors are the hero and the companion, so the third slot reads No Advisor.
        Assert.Contains("text Name3: No Advisor", screen);
        Assert.Contains("text Silk: 20", screen);
        Assert.Contains("text Camels: 4", screen);
    }
}
