using UnityEngine;

public static partial class Scenes
{
    /// <summary>The MapScreen objects of "MainGame".</summary>
    static void MapScreenObjects(Transform canvas)
    {
    }
}
