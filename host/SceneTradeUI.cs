/*
 * Builds the game scene's trade interface under the canvas. It creates a manager object with five
 * note rows, each an icon and a text, and a trade screen holding give, get and price fields. Each
 * part is then written into the manager's serialized fields by name.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The TradeUI objects of "MainGame".</summary>
    static void TradeUIObjects(Transform canvas)
    {
        TradeUIManager manager = Kit.Obj("TradeUIManager", canvas).AddComponent<TradeUIManager>();
        Transform t = manager.transform;
        var goods = new Sprite[12];
        // Index 0 stays null because the loop starts at 1, so goods[i] holds the sprite named
        // after Goods value i for i from 1 to 11.
        for (int i = 1; i < goods.Length; i++) goods[i] = Kit.Sprite(((TradeUIManager.Goods)i).ToString());
        var texts = new Text[5];
        var icons = new Image[5];
        for (int i = 0; i < texts.Length; i++)
        {
            // Row i is passed y 2.5 - 0.6i, which gives 2.5, 1.9, 1.3, 0.7 and 0.1 for the five
            // rows; the icon gets x 1.5 and the text x 2.8.
            icons[i] = Place(Kit.Image("NoteIcon" + (i + 1), t), 1.5f, 2.5f - 0.6f * i);
            texts[i] = Place(Kit.Text("Note" + (i + 1), t), 2.8f, 2.5f - 0.6f * i);
        }
        Transform screen = Kit.Obj("TradeScreen", t, null, false).transform;
        Kit.Set(manager, "_NoteTexts", texts);
        Kit.Set(manager, "_NoteIcons", icons);
        Kit.Set(manager, "_GoodSprites", goods);
        Kit.Set(manager, "_NoteTime", 4f);
        Kit.Set(manager, "_TradeScreen", screen.gameObject);
        Kit.Set(manager, "_GiveIcon", Place(Kit.Image("GiveIcon", screen), -2, 0.5f));
        Kit.Set(manager, "_GiveText", Place(Kit.Text("Give", screen), 0, 0.5f));
        Kit.Set(manager, "_GetIcon", Place(Kit.Image("GetIcon", screen), -2, -0.5f));
        Kit.Set(manager, "_GetText", Place(Kit.Text("Get", screen), 0, -0.5f));
        Kit.Set(manager, "_PriceText", Place(Kit.Text("Price", screen), 0, -1.5f));
    }
}
