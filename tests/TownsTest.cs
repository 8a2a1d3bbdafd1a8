using UnityEngine;
using Xunit;

public class TownsTest
{
    const string Turn3 = "right\nwait 1\nright\nwait 1\nright\nwait 1\n";

    [Fact]
    public void TashRabatHiresGuardsAndAnAdvisorAndPaysTributeAndSupplies()
    {
        Game.Start();
        Random.InitState(1);
        // Titus the soldier and Kujula the priest enter Tash Rabat facing its Guards stall.
        string screen = Game.Play(Game.NewGame("2", "enter", "4") + "\nright\nwait 1\nright\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 3\nroster\nwait 1");
        Assert.Contains("text Stock2: In Stock: 20", screen);
        Assert.Contains("text Name3: Arsaces", screen);
        Assert.Contains("text SpeechText: \"I know these men. Five good swords for the road.\"", Game.Play("enter\nwait 2"));
        screen = Game.Play("hold 1 2");
        Assert.Contains("text Guards: 5", screen);
        Assert.Contains("text Silver: 50", screen);
        Assert.Contains("text Stock2: In Stock: 15", screen);
        Assert.Contains("image NoteIcon2: Guards (#2C7BB6)", screen);

        // The advisor's stall, south-east.
        screen = Game.Play("right\nwait 1\nenter\nwait 2\nhold 1 2");
        Assert.Contains("text AdvisorCount: 3", screen);
        Assert.Contains("text Silver: 0", screen);
        Assert.Contains("text Stock3: Empty", screen);
        Assert.Contains("text Note2: Arsaces was hired", screen);

        // Titus demands tribute at the silk stall, west, and the silk and silver stalls lose what he takes; Kujula asks alms at the provisions, north-east.
        screen = Game.Play(Turn3 + "enter\nwait 2\nhold 1 2");
        Assert.Contains("text Silver: 5", screen);
        Assert.Contains("text Silk: 1", screen);
        Assert.Contains("text Stock6: In Stock: 9", screen);
        Assert.Contains("text Stock7: In Stock: 45", screen);
        screen = Game.Play(Turn3 + "enter\nwait 2\nhold 2 2");
        Assert.Contains("text Provisions: 80", screen);
        Assert.Contains("text Stock1: In Stock: 80", screen);

        // Five days on, the caravan steps off and back: every stall is full again.
        TimeOfDay.Instance()._DaysElapsed += 5;
        screen = Game.Play("roster\nwait 1\nup\nwait 2\ndown\nwait 2\nup\nwait 3\nroster\nwait 1");
        Assert.Contains("text Stock1: In Stock: 100", screen);
        Assert.Contains("text Stock6: In Stock: 10", screen);
        Assert.Contains("text Stock7: In Stock: 50", screen);
    }

    [Fact]
    public void WildHorsesWanderTheCartIsLootedAndADroverCatchesHorses()
    {
        Game.Start();
        Random.InitState(1);
        // Vima the drover, south-east toward the cart.
        string screen = Game.Play(Game.NewGame("enter", "4", "enter") + "\n" + Turn3 + "up\nwait 2");
        Assert.Contains("npc: Wild Horses (32, 31)", screen);
        screen = Game.Play("up\nwait 2");
        Assert.DoesNotContain("Abandoned Cart", screen);
        Assert.Contains("image NoteIcon2: Silver (#2C7BB6)", screen);
        Assert.Contains("text Note2: +34 (#2C7BB6)", screen);

        // North onto the horses.
        screen = Game.Play("left\nwait 1\nleft\nwait 1\nleft\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 2");
        Assert.Contains("state: Advisor", screen);
        Assert.Contains("text Note1: You have encountered Wild Horses", screen);
        Assert.Contains("sound: Bansuri 1", screen);
        screen = Game.Play("hold 1 2");
        Assert.DoesNotContain("npc: Wild Horses", screen);
        Assert.Contains("image NoteIcon2: Horses (#2C7BB6)", screen);
        Assert.Contains("text Note2: +4 (#2C7BB6)", screen);
        Assert.Contains("sound: Bansuri 3", screen);
    }
}
