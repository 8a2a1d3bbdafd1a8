using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The MapScreen objects of "MainGame": the map on its own canvas, hidden until shown.</summary>
    static void MapScreenObjects(Transform canvas)
    {
        GameObject root = Kit.Obj("MapScreen");
        Canvas mapCanvas = root.AddComponent<Canvas>();
        mapCanvas.enabled = false;
        MapScreenManager manager = root.AddComponent<MapScreenManager>();
        Kit.Set(manager, "_MapCanvas", mapCanvas);
        Kit.Set(manager, "_MapImage", Kit.Ui<RawImage>("Map", root.transform));
        Kit.Set(manager, "_MapText", Place(Kit.Text("MapView", root.transform), 0, -3));
        Kit.Set(manager, "_Unexplored", Color.black);
        Kit.Set(manager, "_PanSpeed", 60f);
        Kit.Set(manager, "_ZoomSpeed", 3f);
        Kit.Set(manager, "_MaxZoom", 8f);
    }
}
