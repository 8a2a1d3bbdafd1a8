/*
 * Plays from the main menu to Bactra and trades there, checking the screen text each Game.Play
 * returns. Notices stay off while the destiny's goods arrive; trade amounts stop at the stall's
 * stock or at what the silver buys, back cancels, and enter trades and leaves notices that are
 * gone five seconds later.
 */
using Xunit;

public class TradeTest
{
    [Fact]
    public void TradesAtBactraWithNoticesOnceTheJourneyStarts()
    {
        Game.Start();
        // The destiny's goods come while notices are off.
        Assert.DoesNotContain("text Note", Game.Play("enter\nenter\nwait 3\nhold enter 2\nhold 1 2\nhold 2 2"));
        // Waits out the opening, opens and closes the roster, steps north three times and opens
        // the roster again.
        Game.Play("wait 90\nroster\nwait 1\nroster\nwait 1\nup\nwait 1\nup\nwait 1\nup\nwait 2\nroster\nwait 1");

        // Provisions: the amount stops at the stall's stock; back cancels.
        string screen = Game.Play("right\nwait 1\nenter\nwait 1\nhold 1 2\nwait 1\nhold right 3");
        Assert.Contains("state: Menu", screen);
        Assert.Contains("text Get: Get 200 Provisions (in stock 200)", screen);
        screen = Game.Play("back\nwait 1");
        Assert.Contains("state: Roster", screen);
        Assert.DoesNotContain("text Get:", screen);
        Assert.Contains("text Provisions: 60", screen);

        // Silk: the amount stops at what the silver buys; enter trades at the town's price.
        screen = Game.Play("right\nwait 1\nenter\nwait 1\nhold 1 2\nwait 1\nhold right 3");
        Assert.Contains("text Price: Price: 4.17 Silver each", screen);
        Assert.Contains("text Give: Give 150 Silver (you have 150)", screen);
        // The 36 bought plus the 20 already held give the 56 below, and stock falls from 40 to 4.
        Assert.Contains("text Get: Get 36 Silk (in stock 40)", screen);
        screen = Game.Play("enter\nwait 0.5");
        Assert.Contains("state: Roster", screen);
        Assert.Contains("text Silver: 0", screen);
        Assert.Contains("text Silk: 56", screen);
        Assert.Contains("text Stock2: In Stock: 4", screen);
        Assert.Contains("text Note1: Marcus gained experience in Trade", screen);
        Assert.Contains("image NoteIcon2: Silk (#2C7BB6)", screen);
        Assert.Contains("text Note3: -150 (#D7191C)", screen);
        Assert.DoesNotContain("text Note", Game.Play("wait 5"));
    }
}
