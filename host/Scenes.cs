using UnityEngine;

/// <summary>
/// The scenes, built in code as Unity would load them: every object that their scripts find and every
/// serialized field that the scripts read, set before the scene wakes.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("MainGame", () => MainGame(false));
        Engine.RegisterScene("LoadGame", () => MainGame(true));
    }


    static void MainGame(bool load)
    {
        Transform canvas = GameObjects(load);
        TradeUIObjects(canvas);
        MapScreenObjects(canvas);
        StormObjects(canvas);
        TaskObjects(canvas);
        WinObjects(canvas);
    }
}
