using UnityEngine;

public static partial class Scenes
{
    /// <summary>The Storm objects of "MainGame".</summary>
    static void StormObjects(Transform canvas)
    {
    }
}
