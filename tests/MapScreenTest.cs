/*
 * Starts a new game at (30, 30) and checks the map screen: the explored area on the map texture,
 * panning, zoom and the mute toggle. It also checks a storm that rises at nightfall and clears at
 * dawn.
 */
using UnityEngine;
using Xunit;

public class MapScreenTest
{
    [Fact]
    public void MapShowsTheCaravansSurroundingsPansZoomsAndMutes()
    {
        Game.Start();
        Game.Play(Game.NewGame("enter", "1", "2"));
        var map = (Texture2D)Kit.Get(MapScreenManager.Instance(), "_Map");
        Assert.Equal(64, map.width);
        // The explored square runs 25 tiles each way from (30, 30), that is from 5 to 55. That
        // makes 51 by 51, the 2601 tiles the view reports, and (56, 56) lies outside.
        Assert.NotEqual(Color.black, map.GetPixel(30, 30));
        Assert.NotEqual(Color.black, map.GetPixel(55, 55));
        Assert.Equal(Color.black, map.GetPixel(56, 56));

        string screen = Game.Play("map");
        Assert.Contains("state: Map", screen);
        Assert.Contains("text MapView: Map at (30, 30), zoom 1.0x, 2601 tiles explored, sound on", screen);
        Assert.Contains("text MapView: Map at (32, 30),", Game.Play("right"));
        Assert.Contains("text MapView: Map at (32, 63),", Game.Play("hold up 2"));
        Assert.Contains("zoom 4.0x", Game.Play("hold zoomin 1"));
        Assert.Contains("sound off", Game.Play("enter"));
        screen = Game.Play("map");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("MapView", screen);
        // Muting on the map screen holds after the screen closes.
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void StormRisesAtNightfallAndEndsAtDawn()
    {
        Game.Start();
        Game.Play(Game.NewGame("enter", "1", "2"));
        // A storm chance of 100 makes the night's storm certain.
        Kit.Set(Host.Find<TimeOfDay>(), "_StormChance", 100);
        string screen = string.Empty;
        for (int i = 0; i < 12; i++) screen = Game.Play("up\nwait 1\ndown\nwait 1");
        Assert.Contains("The storm batters the camp", screen);
        Assert.Contains("image Rain: RainStorm", screen);
        screen = Game.Play("hold 1 2\nwait 3");
        Assert.Contains("state: Game", screen);
        Assert.DoesNotContain("Storm", screen);
    }
}
