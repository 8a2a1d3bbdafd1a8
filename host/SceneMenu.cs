using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] MenuEntries = { "Start", "Load", "Controls", "Credits", "Quit" };

    /// <summary>"MainMenu": the persistent managers, then the menu's screens.</summary>
    static void MainMenu()
    {
        Persistent();
        Transform canvas = Kit.Obj("MenuCanvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        MainMenuManager menu = Kit.Obj("MainMenuManager").AddComponent<MainMenuManager>();

        GameObject main = Kit.Obj("MainMenu", canvas);
        Kit.Set(menu, "_MainMenu", main);
        for (int i = 0; i < MenuEntries.Length; i++)
            Kit.Set(menu, "_" + MenuEntries[i], Place(Kit.Image(MenuEntries[i], main.transform, MenuEntries[i]), 0, -i));

        GameObject games = Kit.Obj("GameMenu", canvas);
        Kit.Set(menu, "_GameMenu", games);
        var loadImages = new Image[5];
        for (int i = 0; i < 4; i++)
        {
            loadImages[i] = Place(Kit.Image("Game" + (i + 1), games.transform, "Slot"), i, 0);
            loadImages[i].rectTransform.sizeDelta = new Vector2(200, 300);
            Slot(loadImages[i].transform, "Name", "Destiny");
        }
        loadImages[4] = Place(Kit.Image("GameBack", games.transform, "Back"), 0, -1);
        Kit.Set(menu, "_LoadImages", loadImages);
        Kit.Set(menu, "_SelectHero", Kit.Image("SelectHero", games.transform, "Choose a game"));
        Kit.Set(menu, "_ReplaceHero", Kit.Image("ReplaceHero", games.transform, "Choose a game to replace"));

        GameObject sure = Kit.Obj("AreYouSure", games.transform, null, false);
        Kit.Image("Marker", sure.transform, "Marker");
        Place(Kit.Image("Yes", sure.transform, "Yes"), -1, -2);
        Place(Kit.Image("No", sure.transform, "No"), 1, -2);
        Kit.Text("Question", sure.transform, "Are you sure? This game will be lost.");
        Kit.Set(menu, "_AreYouSure", sure);

        GameObject saves = Kit.Obj("SaveMenu", canvas);
        Kit.Set(menu, "_SaveMenu", saves);
        var saveImages = new Image[9];
        for (int i = 0; i < 8; i++)
        {
            saveImages[i] = Place(Kit.Image("Save" + (i + 1), saves.transform, "SaveSlot"), 0, -i);
            saveImages[i].rectTransform.sizeDelta = new Vector2(600, 80);
            Slot(saveImages[i].transform, "Name", "Town", "Days");
        }
        saveImages[8] = Place(Kit.Image("SaveBack", saves.transform, "Back"), 0, -8);
        Kit.Set(menu, "_SaveImages", saveImages);

        GameObject controls = Kit.Obj("ControlsMenu", canvas);
        Kit.Set(menu, "_ControlsMenu", controls);
        Kit.Set(menu, "_ControlSlide", Kit.Image("ControlSlide", controls.transform));
        Kit.Set(menu, "_LeftArrow", Place(Kit.Image("LeftArrow", controls.transform, "Arrow"), -1, 0));
        Kit.Set(menu, "_RightArrow", Place(Kit.Image("RightArrow", controls.transform, "Arrow"), 1, 0));
        Kit.Set(menu, "_Slides", new[] { Kit.Sprite("Keyboard controls"), Kit.Sprite("Controller controls"), Kit.Sprite("Touch controls") });
        Kit.Set(menu, "_Deselected", Kit.Sprite("Arrow"));
        Kit.Set(menu, "_Selected", Kit.Sprite("Arrow lit"));

        GameObject credits = Kit.Obj("CreditsMenu", canvas);
        Kit.Set(menu, "_CreditsMenu", credits);
        RectTransform roll = Kit.Ui<RectTransform>("Credits", credits.transform);
        Kit.Text("CreditsText", roll, "Caravan: design, code, art and sound by its team. Thank you for playing.");
        Kit.Set(menu, "_CreditsObject", roll);
        menu._CreditsStart = -600;
        menu._CreditsEnd = 600;
        menu._CreditsSpeed = 20;

        Kit.Set(menu, "_Highlight", Kit.Image("Highlight", canvas, "Highlight"));
        Image saveHighlight = Kit.Image("SaveHighlight", canvas, "SaveHighlight");
        saveHighlight.enabled = false;
        Kit.Set(menu, "_SaveHighlight", saveHighlight);
        Kit.Set(menu, "_Fade", Kit.Image("Fade", canvas, "Black"));
        Kit.Set(menu, "_MusicPrefab", MusicPrefab());
    }

    static T Place<T>(T ui, float x, float y) where T : Component
    {
        ui.transform.localPosition = new Vector3(x * 100, y * 100, 0);
        return ui;
    }

    /// <summary>A slot's portrait, then its texts, as the menu reads them by child index.</summary>
    static void Slot(Transform slot, params string[] texts)
    {
        Place(Kit.Image("Portrait", slot), 0, 0.5f);
        for (int i = 0; i < texts.Length; i++) Place(Kit.Text(texts[i], slot), 0, -0.2f * (i + 1));
    }

    /// <summary>The music that the menus and the game's end reuse by its "Music" tag.</summary>
    public static GameObject MusicPrefab()
    {
        GameObject music = Kit.Obj("Music", null, "Music");
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "Theme" };
        return Engine.MakePrefab(music);
    }

    /// <summary>The managers that keep themselves across scenes, and the DoNotDestroy root with MapHolder.</summary>
    static void Persistent()
    {
        Kit.Obj("EventManager").AddComponent<EventManager>();
        Kit.Obj("AdvisorReader").AddComponent<AdvisorReader>();
        Kit.Obj("MapLoader").AddComponent<MapLoader>();
        Kit.Obj("SaveLoad").AddComponent<SaveLoad>();
        GameObject holder = Kit.Obj("MapHolder", null, "Location");
        holder.AddComponent<DoNotDestroy>();
        MapHolder map = holder.AddComponent<MapHolder>();
        map.xy = new Vector2(64, 64);
        Kit.Set(map, "_locationPrefab", LocationPrefab());
    }
}
