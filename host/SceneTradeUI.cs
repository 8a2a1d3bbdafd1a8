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
        for (int i = 1; i < goods.Length; i++) goods[i] = Kit.Sprite(((TradeUIManager.Goods)i).ToString());
        var texts = new Text[5];
        var icons = new Image[5];
        for (int i = 0; i < texts.Length; i++)
        {
            icons[i] = Kit.Image("NoteIcon" + (i + 1), t);
            texts[i] = Kit.Text("Note" + (i + 1), t);
        }
        Transform screen = Kit.Obj("TradeScreen", t, null, false).transform;
        Kit.Set(manager, "_NoteTexts", texts);
        Kit.Set(manager, "_NoteIcons", icons);
        Kit.Set(manager, "_GoodSprites", goods);
        Kit.Set(manager, "_NoteTime", 4f);
        Kit.Set(manager, "_TradeScreen", screen.gameObject);
        Kit.Set(manager, "_GiveIcon", Kit.Image("GiveIcon", screen));
        Kit.Set(manager, "_GiveText", Kit.Text("Give", screen));
        Kit.Set(manager, "_GetIcon", Kit.Image("GetIcon", screen));
        Kit.Set(manager, "_GetText", Kit.Text("Get", screen));
        Kit.Set(manager, "_PriceText", Kit.Text("Price", screen));
    }
}
