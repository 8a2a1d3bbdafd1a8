using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventsTest
{
    /// <summary>West from the start onto the Fire Altar (27, 30).</summary>
    const string ToFireAltar = "left\nwait 1\nleft\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 3";
    /// <summary>South from the start onto Travellers Rest (30, 27).</summary>
    const string ToTravellersRest = "down\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 3";
    /// <summary>One step on off the shrine, and back onto it.</summary>
    const string OffAndBack = "up\nwait 2\ndown\nwait 2\nup\nwait 3";

    static string Repeat(string commands, int n) { return string.Concat(Enumerable.Repeat(commands + "\n", n)); }

    /// <summary>A new game with destiny {destiny} and the first hero and companion; twelve straight steps make a day.</summary>
    static void Begin(string destiny)
    {
        Game.Start();
        UnityEngine.Random.InitState(1);
        Game.Play(Game.NewGame(destiny));
    }

    [Fact]
    public void J6NightUsesADayOfProvisionsDawnCountsTheDayAndSandBlowsNearDesert()
    {
        Begin("4");
        Kit.Set(TimeOfDay.Instance(), "_StormChance", 100);
        CaravanInventoryManager.Instance().Dec("Provisions", 78);
        string screen = Game.Play("right\nwait 1\nright\nwait 1\n" + Repeat("up\nwait 2", 6) + Repeat("down\nwait 2\nup\nwait 2", 6));
        Assert.Contains("caravan: (36, 30)", screen);
        Assert.Contains("image Sand: SandStorm", screen);
        Assert.Contains("sound: SandStorm", screen);
        Assert.Contains("text SpeechText: \"I know a hollow out of the wind.", screen);

        screen = Game.Play("hold 1 2\nwait 3");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("Sand", screen);
        Assert.Contains("The Provisions have run out", screen);
        Assert.Equal(0f, TimeOfDay.Instance().GetCurrentTime);
        Assert.Equal(((Color[])Kit.Get(TimeOfDay.Instance(), "_colours"))[0], ((Camera)Kit.Get(TimeOfDay.Instance(), "_camera")).backgroundColor);
        screen = Game.Play("roster\nwait 1");
        Assert.Contains("text Provisions: 0", screen);
        Assert.Contains("Days left: 29", screen);
    }

    [Fact]
    public void J7AdvisorsSpeakTheChosenOnesEffectsRunThenTheQueuedEvent()
    {
        Begin("enter");
        // One diagonal step, then straight ones: the twelfth, onto the Fire Altar, ends the day.
        string screen = Game.Play("left\nwait 1\nup\nwait 2\nleft\nwait 1\nup\nwait 2\n" + Repeat("down\nwait 2\nup\nwait 2", 8)
            + "up\nwait 2\nleft\nwait 1\nleft\nwait 1\nup\nwait 3");
        Assert.Contains("image Portrait1: Marcus", screen);
        Assert.Contains("image Portrait2: Julia", screen);
        Assert.DoesNotContain("Portrait3", screen);
        Assert.Contains("text SpeechText: \"We pray before the fire and take heart.\"", screen);
        Assert.Contains("image BlueLamp: BlueOn", screen);
        Assert.Contains("text SpeechText: \"Let us keep this blessing for harder days.\"", Game.Play("right"));

        screen = Game.Play("hold 1 2\nwait 1");
        Assert.Contains("text Note1: Marcus's Rituals skill rose to level 1", screen);
        Assert.Contains("text Note2: Marcus gained experience in Rituals", screen);
        Assert.Contains("text Note3: The Caravan's spirit was slightly raised", screen);
        Assert.Contains("state: Advisor", screen);
        Assert.Contains("text SpeechText: \"Let us make camp here for the night.\"", screen);
        Assert.Contains("state: Game", Game.Play("hold 1 2\nwait 3"));
    }

    [Fact]
    public void J9RepeatableShrineAnswersWithTheErrorEventUntilTheNight()
    {
        Begin("4");
        // An event with no script ends at once, and the shrine's event still runs.
        EventManager.Instance().NotifySilkSpeakEvent("Missing");
        string screen = Game.Play("wait 1\n" + ToTravellersRest);
        Assert.Contains("text TownName: Travellers Rest", screen);
        Assert.Contains("text SpeechText: \"Travellers before us marked the road here.", screen);
        Game.Play("hold 1 2\nwait 2");
        Assert.Contains("text SpeechText: \"The shrine is silent.", Game.Play(OffAndBack));
        // North and to and fro until the twelfth step ends the day at (30, 28), facing the shrine.
        Assert.Contains("state: Advisor", Game.Play("hold 1 2\nwait 2\nup\nwait 2\nup\nwait 2\n" + Repeat("down\nwait 2\nup\nwait 2", 5)));
        Assert.Contains("caravan: (30, 28) facing 180", Game.Play("hold 1 2\nwait 3"));
        Assert.Contains("text SpeechText: \"Travellers before us marked the road here.", Game.Play("up\nwait 3"));
    }

    [Fact]
    public void J20DraggingAPortraitChoosesThatAdvisor()
    {
        Begin("enter");
        Assert.Contains("image Portrait2: Julia", Game.Play(ToFireAltar));
        string screen = Game.Play("drag 2\nwait 2");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("text Note", screen);
        // Julia kept the blessing for later: the altar blesses again, and Marcus takes it.
        Assert.Contains("text SpeechText: \"We pray before the fire", Game.Play(OffAndBack));
        screen = Game.Play("drag 1\nwait 1");
        Assert.Contains("state: Game", screen);
        Assert.Contains("text Note1: Marcus's Rituals skill rose to level 1", screen);
    }

    [Fact]
    public void J18ShrinesNarrationAndTheNightLoopSound()
    {
        Begin("enter");
        Assert.Contains("sound: Santur 2", Game.Play(ToFireAltar));
        Assert.Contains("sound: H0 KU 02", Game.Play("hold 1 2\nwait 2"));
        // A single-use shrine, used: the error event, and no narration again.
        string screen = Game.Play(OffAndBack);
        Assert.Contains("text SpeechText: \"The shrine is silent.", screen);
        Assert.Contains("sound: Bansuri 2", screen);
        Assert.DoesNotContain("H0 KU 02", Game.Play("hold 1 2\nwait 4"));

        screen = Game.Play("up\nwait 2\nup\nwait 2\n" + Repeat("down\nwait 2\nup\nwait 2", 5));
        Assert.Contains("state: Advisor", screen);
        Assert.Contains("sound: Night", screen);
        Game.Play("hold 1 2\nwait 3");
        Assert.True((GameObject)Kit.Get(AudioManager.Instance(), "_StormObject") == null);
    }

    [Fact]
    public void ConditionsNoAdvisorMeetsUnknownWordsAndLevelUps()
    {
        Begin("enter");
        // Neither Marcus nor Julia is a ritegiver: the altar's first line has no speaker.
        EventManager.Instance().NotifySilkSpeakEvent("ShrineFire");
        Assert.Contains("image Portrait2: Julia", Game.Play("wait 1"));
        Assert.DoesNotContain(AdvisorManager.Instance().advisors, a => a.dialogue.Contains("offer silver"));
        Assert.Contains("state: Game", Game.Play("hold 2 2\nwait 2"));

        TextWriter stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        IDManager.Instance().EffectCheck("Feast(Provisions,5)", 0);
        int luck = IDManager.Instance().IDCheck("Luck", 0);
        Console.SetOut(stdout);
        Assert.Contains("Error: Unknown effect Feast(Provisions,5)", log.ToString());
        Assert.Contains("Error: Unknown condition Luck", log.ToString());
        Assert.Equal(0, luck);
        Assert.Equal(60, CaravanInventoryManager.Instance().GetInventorySize("Provisions"));

        // Nine Battle experience lifts Marcus (Battle 1, four to the next level).
        IDManager.Instance().EffectCheck("Spirit(5%,Battle,9)", 0);
        IDManager.Instance().DealExp();
        Assert.Contains("text Note1: Marcus's Battle skill rose to level 2", Game.Play("wait 1"));
    }
}
