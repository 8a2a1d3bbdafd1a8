using UnityEngine;

public static partial class Scenes
{
    /// <summary>The Storm objects of "MainGame": one hidden effect per storm, named as TimeOfDay names it.</summary>
    static void StormObjects(Transform canvas)
    {
        StormManager manager = Kit.Obj("StormManager").AddComponent<StormManager>();
        GameObject sand = Kit.Image("Sand", canvas, "SandStorm").gameObject;
        GameObject rain = Kit.Image("Rain", canvas, "RainStorm").gameObject;
        sand.SetActive(false);
        rain.SetActive(false);
        Kit.Set(manager, "_Storms", new[] { sand, rain });
    }
}
