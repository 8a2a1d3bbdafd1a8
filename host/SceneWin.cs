/*
 * Builds the win screen under the canvas. It is an object with a WinState and its own Canvas, plus
 * a fade image, destiny text, two option texts and a highlight image, each handed to WinState by
 * field name.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The Win objects of "MainGame".</summary>
    static void WinObjects(Transform canvas)
    {
        GameObject go = Kit.Obj("WinScreen", canvas);
        WinState win = go.AddComponent<WinState>();
        Kit.Set(win, "_WinCanvas", go.AddComponent<Canvas>());
        Kit.Set(win, "_Fade", Kit.Image("WinFade", go.transform, "Fade"));
        Kit.Set(win, "_Destiny", Kit.Text("WinDestiny", go.transform));
        Text quit = Kit.Text("WinQuit", go.transform, "Return to the main menu");
        // Only the quit option is moved, 40 units down. The continue option keeps the position
        // Kit.Text gives it.
        quit.transform.localPosition = new Vector3(0, -40, 0);
        Kit.Set(win, "_Continue", Kit.Text("WinContinue", go.transform, "Continue the journey"));
        Kit.Set(win, "_Quit", quit);
        Kit.Set(win, "_Highlight", Kit.Image("WinHighlight", go.transform, "Highlight"));
    }
}
