using UnityEngine;

public static partial class Scenes
{
    /// <summary>The TradeUI objects of "MainGame".</summary>
    static void TradeUIObjects(Transform canvas)
    {
    }
}
