using UnityEngine;

public static partial class Scenes
{
    /// <summary>The Win objects of "MainGame".</summary>
    static void WinObjects(Transform canvas)
    {
    }
}
