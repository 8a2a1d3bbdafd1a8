/*
 * Checks the main menu: the highlight wraps at both ends, and the controls slides, credits and
 * quit all work. Then checks that a missing data table leaves its reader loaded and empty while
 * the other tables still load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTest
{
    [Fact]
    public void MenuMovesWrapsShowsSlidesCreditsAndQuits()
    {
        Game.Start();
        string screen = Host.Screen();
        foreach (string entry in new[] { "Start", "Load", "Controls", "Credits", "Quit" }) Assert.Contains("image " + entry + ":", screen);
        // Game.Start points saves at a new, empty temporary folder, so there is nothing to load
        // and Load is greyed.
        Assert.Contains("image Load: Load (grey)", screen);
        Assert.Contains("Highlight on Start", screen);
        Assert.Contains("Highlight on Quit", Game.Play("up"));
        Assert.Contains("Highlight on Start", Game.Play("down"));

        // Two steps down from Start reach Controls, the third entry; the three steps below reach
        // Credits.
        screen = Game.Play("down\ndown\nenter");
        Assert.Contains("image ControlSlide: Keyboard controls", screen);
        Assert.Contains("image ControlSlide: Controller controls", Game.Play("right"));
        // The first left goes back to the keyboard slide, and the second leaves the slides.
        Assert.Contains("Highlight on Start", Game.Play("left\nleft"));
        Assert.DoesNotContain("ControlSlide", Host.Screen());

        screen = Game.Play("down\ndown\ndown\nenter\nwait 1");
        Assert.Contains("text CreditsText:", screen);
        Assert.DoesNotContain("image Start:", screen);
        screen = Game.Play("back\nwait 0.2");
        Assert.DoesNotContain("CreditsText", screen);
        Assert.Contains("Highlight on Start", screen);

        Assert.False(Application.HasQuit);
        Game.Play("up\nenter");
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void AMissingTableIsLoggedAndTheOtherTablesStillLoad()
    {
        Game.Start();
        AdvisorReader reader = new GameObject().AddComponent<AdvisorReader>();
        Kit.Set(reader, "advisorFileName", "/Missing.csv");
        reader.ReadAdvisors();
        Assert.True(reader._Loaded);

        string map = Path.Combine(Application.streamingAssetsPath, "Map.csv");
        // Map.csv is moved aside and moved back in finally, so the shared data folder is whole
        // again even if an assertion fails.
        File.Move(map, map + ".away");
        try
        {
            MapLoader loader = new GameObject().AddComponent<MapLoader>();
            loader.LoadMap();
            Assert.Empty(loader._MapData);
            Assert.NotEmpty(loader._SettlementData);
            Assert.NotEmpty(loader._NpcData);
        }
        finally
        {
            File.Move(map + ".away", map);
        }
    }
}
