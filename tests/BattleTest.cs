using UnityEngine;
using Xunit;

public class BattleTest
{
    [Fact]
    public void BanditsChaseTheCaravanRetreatsThenBuysItsWayOut()
    {
        Game.Start();
        Random.InitState(4);
        // Oyun the guide and Julia the merchant, north-west toward the bandits.
        Game.Play(Game.NewGame("enter", "3", "enter") + "\nup\nwait 2\nup\nwait 2\nleft\nwait 1");
        Assert.Contains("sound: Threat", Game.Play("up\nwait 2"));
        string screen = Game.Play("up\nwait 2\nup\nwait 2");
        Assert.Contains("state: Advisor", screen);
        Assert.Contains("text Note1: You have encountered Bandits", screen);
        Assert.Contains("sound: Drums", screen);

        // Oyun leads the caravan away; the bandits stay until it steps back onto them.
        screen = Game.Play("hold 1 2");
        Assert.Contains("state: Game", screen);
        Assert.Contains("caravan: (26, 34)", screen);
        Assert.Contains("npc: Bandits (27, 35)", screen);
        Assert.Contains("state: Advisor", Game.Play("down\nwait 2\nup\nwait 2"));

        // Julia pays them off.
        screen = Game.Play("hold 2 2\nwait 1\nroster\nwait 1");
        Assert.DoesNotContain("npc: Bandits", screen);
        Assert.Contains("text Silver: 22", screen);
    }

    [Fact]
    public void TheTownGuardBoughtOffTheRaidersLeaveOnceTheCaravanIsOutOfMervsReach()
    {
        Game.Start();
        Random.InitState(1);
        // Oyun the guide and Julia the merchant march north-east on Merv; Oyun falls back from the raiders.
        Game.Play(Game.NewGame("enter", "3", "enter") + "\nup\nwait 2\nright\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 2\nhold 1 2\nwait 2");
        // Julia buys off the town guard, south-east.
        string screen = Game.Play("down\nwait 1\nright\nwait 1\nup\nwait 2\nhold 2 2");
        Assert.DoesNotContain("npc: Town Guard", screen);
        Assert.Contains("npc: Raiders", screen);

        // The night's camp, then west and south, out of reach.
        screen = Game.Play("right\nwait 1\nup\nwait 2\nhold 1 2\nwait 2\nup\nwait 2\nright\nwait 1\nright\nwait 1\nup\nwait 2\nup\nwait 2\nleft\nwait 1\nleft\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 2\nup\nwait 2");
        Assert.Contains("caravan: (34, 30)", screen);
        Assert.DoesNotContain("npc: Raiders", screen);
    }

    [Fact]
    public void MervsArmiesFallTheTownIsCapturedRebelsAndSettles()
    {
        Game.Start();
        Random.InitState(1);
        // Titus the soldier, with ten guards, marches north-east on Merv.
        Game.Play(Game.NewGame("2", "enter", "enter"));
        CaravanInventoryManager.Instance().Inc("Guards", 10);
        string screen = Game.Play("up\nwait 2\nright\nwait 1\nup\nwait 2\nup\nwait 2\nup\nwait 2");
        Assert.Contains("npc: Raiders (37, 37)", screen);
        Assert.Contains("npc: Town Guard (37, 37)", screen);
        Assert.Contains("sound: Threat", Game.Play("up\nwait 2"));
        screen = Game.Play("up\nwait 2\nup\nwait 2");
        Assert.Contains("text Note1: You have encountered Raiders", screen);
        Assert.Contains("sound: Drums", screen);

        // The night's camp, then the fight: the raiders fall, a guard with them; war and standing lost.
        screen = Game.Play("hold 1 2\nwait 1\nhold 1 2");
        Assert.DoesNotContain("npc: Raiders", screen);
        Assert.Contains("text Note2: The reputation of the caravan among the Parthians fell", screen);
        Assert.Contains("text Note3: You are now at war with the Parthian Empire", screen);
        Assert.Contains("image NoteIcon4: Guards (#D7191C)", screen);
        Assert.Contains("text Note4: -1 (#D7191C)", screen);

        // South onto the town guard: it falls and Merv flies the caravan's banner.
        Assert.Contains("text Note1: You have encountered Town Guard", Game.Play("wait 3\nright\nwait 1\nright\nwait 1\nright\nwait 1\nup\nwait 2"));
        screen = Game.Play("hold 1 2\nwait 3\npause\nwait 1");
        Assert.DoesNotContain("npc: Town Guard", screen);
        Assert.Contains("text ParthianCaptured: 1", screen);
        LookAtPlayer merv = MapHolder.Instance().FindLocation(new Vector2(37, 37)).GetComponent<LookAtPlayer>();
        Assert.True(merv._Bannered);
        Assert.Equal("RomanFlag", ((Transform)Kit.Get(merv, "_Banner")).GetChild(0).GetComponent<SpriteRenderer>().sprite.name);

        // At standing -1000 it rebels; raised again, it settles.
        CaravanInventoryManager.Instance().ChangeCultureRep(-1000, "Parthian");
        screen = Game.Play("pause\nwait 1\ndown\nwait 2\nup\nwait 2\npause\nwait 1");
        Assert.Contains("text ParthianRebellious: 1", screen);
        Assert.False(merv._Bannered);
        CaravanInventoryManager.Instance().ChangeCultureRep(1000, "Parthian");
        screen = Game.Play("pause\nwait 1\ndown\nwait 2\nup\nwait 2\npause\nwait 1");
        Assert.Contains("text ParthianCaptured: 1", screen);
        Assert.True(merv._Bannered);
    }
}
