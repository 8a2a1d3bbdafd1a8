using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects of "MainGame" and "LoadGame", and the prefabs that they hand to Instantiate.
/// </summary>
public static partial class Scenes
{
    /// <summary>The caravan's start tile on the map.</summary>
    public static readonly Vector3 PlayerStart = new Vector3(30, 0, 30);

    static readonly string[] Goods = { "Provisions", "Wool", "Silver", "Spices", "Silk", "Camels", "Horses", "Oxen", "Sheep", "Goats", "Guards" };
    static readonly string[] Icons = { "Silver", "Silk", "Provisions", "Spices", "Wool", "Guards", "Horses", "Camels", "Oxen", "Sheep", "Goats" };
    static readonly string[] Cultures = { "Roman", "Parthian", "Kushan", "Han", "Nomad" };
    static readonly string[] Sky = { "#f2a65a", "#f6c885", "#b4d8ef", "#93cdee", "#84c6ee", "#7bc1ec", "#74bbe8",
        "#7db3dc", "#92a8c6", "#d98c5f", "#b8624d", "#5a3f6a", "#1b1b3f" };

    static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Kit.Set(target, (string)fields[i], fields[i + 1]);
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Kit.Obj(name, parent).AddComponent<T>();
    }

    static TextMesh Mesh(string name, Transform parent)
    {
        TextMesh mesh = Add<TextMesh>(name, parent);
        mesh.gameObject.AddComponent<Renderer>();
        return mesh;
    }

    static Image Img(string name, Transform parent, string sprite = null, bool enabled = true)
    {
        Image image = Kit.Image(name, parent, sprite);
        image.enabled = enabled;
        return image;
    }

    static Sprite[] Sprites(string[] names, string suffix = "")
    {
        return System.Array.ConvertAll(names, n => Kit.Sprite(n + suffix));
    }

    static Canvas NewCanvas(string name)
    {
        GameObject go = Kit.Obj(name);
        go.AddComponent<RectTransform>();
        return go.AddComponent<Canvas>();
    }

    /// <summary>Builds the scene's objects and returns the main UI canvas.</summary>
    static Transform GameObjects(bool load)
    {
        GameObject advisor = Engine.MakePrefab(AdvisorTemplate());
        Add<FPSTarget>("FPSTarget", null)._TargetFps = 60;
        InputManager input = Add<InputManager>("InputManager", null);
        Set(input, "_BackSpeed", 2f, "_SideSpeed", 3f);
        Kit.Obj("CaravanInventory", null, "Inventory").AddComponent<CaravanInventoryManager>().spirit = 1f;

        AdvisorManager advisors = Add<AdvisorManager>("AdvisorManager", null);
        advisors.advisors = new List<AdvisorStatus>();
        Set(advisors, "_AdvisorTemplate", advisor);
        for (int i = 1; i <= 4 && !load; i++) advisors.advisors.Add(Blank(Add<AdvisorStatus>("Advisor" + i, advisors.transform)));

        IDManager ids = Add<IDManager>("IDManager", null);
        DialogueManager dialogue = Add<DialogueManager>("DialogueManager", null);
        Set(dialogue, "_DialogueReader", dialogue.gameObject.AddComponent<DialogueReader>(), "_IDManager", ids);

        GameObject player = Kit.Obj("Caravan Player", null, "Player");
        player.transform.position = PlayerStart;
        Camera camera = Add<Camera>("Main Camera", player.transform);
        TimeOfDay time = Add<TimeOfDay>("TimeOfDay", null);
        Color[] sky = new Color[Sky.Length];
        for (int i = 0; i < Sky.Length; i++) ColorUtility.TryParseHtmlString(Sky[i], out sky[i]);
        Set(time, "_colours", sky, "_camera", camera, "_colourChangeSpeed", 2f, "_StormChance", 20);

        NpcManager npcs = Add<NpcManager>("NpcManager", null);
        Set(npcs, "_Npc", Npc("Npc", false), "_Troop", Npc("Troop", true), "_NpcHolder", Kit.Obj("NPCs").transform);

        AudioManager audio = Add<AudioManager>("AudioManager", null);
        GameObject source = Kit.Obj("AudioSource");
        source.AddComponent<AudioSource>();
        Set(audio, "_NarratorSource", Add<AudioSource>("Narrator", audio.transform), "_AudioSource", Engine.MakePrefab(source));

        Player(player);

        Transform canvas = NewCanvas("Canvas").transform;
        AdvisorObjects(canvas);
        Text fps = Place(Kit.Text("FPS", canvas), -4, 3);
        fps.gameObject.AddComponent<FpsCount>();
        input.fps = fps.gameObject;

        PauseObjects();
        LoseObjects();
        DestinyObjects(load);

        MovementUI movement = Add<MovementUI>("MovementUI", canvas);
        Button button = Place(Img("MovementStyle", movement.transform, "MovementButton"), 4, -3).gameObject.AddComponent<Button>();
        button.onClick.AddListener(movement.ToggleMovementStyle);
        Set(movement, "_moveTypeButton", button.gameObject, "_movementStyleText", Kit.Text("MovementStyleText", button.transform, "Free"));
        return canvas;
    }

    /// <summary>An advisor as the scene serializes it: empty strings, no effects.</summary>
    static AdvisorStatus Blank(AdvisorStatus a)
    {
        a.advisorName = a.advisorGender = a.temper = a.subclass = a.region = a.dialogue = a.description = "";
        a.effects = new string[0];
        return a;
    }

    static GameObject AdvisorTemplate()
    {
        return Blank(Add<AdvisorStatus>("Advisor", null)).gameObject;
    }

    static GameObject Npc(string name, bool troop)
    {
        GameObject go = Kit.Obj(name, null, "NPC");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        LookAtPlayer look = go.AddComponent<LookAtPlayer>();
        Set(look, "_spriteTransform", go.transform);
        look.rotateRadius = 3;
        WildAnimalMovement walk = go.AddComponent<WildAnimalMovement>();
        Set(walk, "direct", new[] { Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward });
        if (troop) Set(go.AddComponent<ArmyManager>(), "_DifficultyLevels", new[] { .9f, .8f, .7f, .6f, .5f, .4f, .3f, .2f });
        return Engine.MakePrefab(go);
    }

    /// <summary>The map tile that MapHolder instantiates (GUIDE.md, "location prefab").</summary>
    public static GameObject LocationPrefab()
    {
        GameObject advisor = Engine.MakePrefab(AdvisorTemplate());
        GameObject root = Kit.Obj("Location");
        GameObject tile = Kit.Obj("Tile", root.transform);
        Location location = tile.AddComponent<Location>();
        LookAtPlayer look = tile.AddComponent<LookAtPlayer>();
        Set(location, "_renderer", tile.AddComponent<SpriteRenderer>());
        location.size = 1f;
        location._locationTransform = tile.transform;
        tile.AddComponent<Animator>();
        Settlement settlement = tile.AddComponent<Settlement>();
        Set(settlement, "_AdvisorTemplate", advisor);
        settlement._SupplyLength = 3;
        settlement.enabled = false;
        tile.AddComponent<ShrineManager>().enabled = false;
        Add<SpriteRenderer>("Floor", root.transform);
        GameObject banner = Kit.Obj("Banner", root.transform, null, false);
        Add<SpriteRenderer>("Flag", banner.transform).gameObject.AddComponent<Animator>();
        Set(look, "_spriteTransform", tile.transform, "_Banner", banner.transform);
        look.rotateRadius = 3;
        look.fadeInSpeed = 1f;
        return Engine.MakePrefab(root);
    }

    /// <summary>The caravan: FreeMovement with 45-degree turns, and the roster of eight slots.</summary>
    static void Player(GameObject player)
    {
        FreeMovement move = player.AddComponent<FreeMovement>();
        Set(move, "_playerTransform", player.transform, "_orthogonalMovement", 1f, "_diagonalMovement", Mathf.Sqrt(2f), "_moveSpeed", 2f,
            "_leftRotation", new Vector3(0, -45, 0), "_rightRotation", new Vector3(0, 45, 0), "_turnSpeed", 3f,
            "_turnAroundRotation", new Vector3(0, 180, 0), "_turnAroundSpeed", 2f);
        RosterMenu roster = player.AddComponent<RosterMenu>();
        Transform slots = Kit.Obj("Roster", player.transform).transform;
        var texts = new List<TextMesh>();
        var sprites = new List<SpriteRenderer>();
        Transform panel = Add<SpriteRenderer>("Slot0", slots).transform;
        texts.Add(Mesh("Inventory", panel));
        texts.Add(Mesh("Spirit", panel));
        foreach (string good in Goods)
        {
            texts.Add(Mesh(good, panel));
            sprites.Add(Add<SpriteRenderer>(good + "Icon", panel));
            sprites[sprites.Count - 1].sprite = Kit.Sprite(good);
        }
        for (int i = 1; i < 8; i++)
        {
            Transform slot = Add<SpriteRenderer>("Slot" + i, slots).transform;
            Mesh("Name" + i, slot);
            Add<SpriteRenderer>("Portrait" + i, slot);
            Mesh("Stats" + i, slot);
            Add<SpriteRenderer>("Item" + i, slot);
            Mesh("Stock" + i, slot);
        }
        Set(roster, "_Fade", Add<SpriteRenderer>("RosterFade", player.transform).gameObject, "_RosterObjects", slots.gameObject, "_Speed", 2f,
            "_AdvisorRoster", Kit.Sprite("AdvisorRoster"), "_TownRoster", Kit.Sprite("TownRoster"), "_InvRoster", Kit.Sprite("InventoryRoster"),
            "_InventoryText", texts.ToArray(), "_InventorySprites", sprites.ToArray(),
            "_TownName", Mesh("TownName", player.transform), "_TownRep", Mesh("TownRep", player.transform),
            "_AdvisorCountText", Mesh("AdvisorCount", panel), "_SpeedText", Mesh("Speed", panel), "_WeightText", Mesh("Weight", panel),
            "_ItemSprites", Sprites(new[] { "Provisions", "Wool", "Silver", "Spices", "Silk", "Camels", "Horses", "Oxen", "Sheep", "Goats", "Guards", "Markets", "MarketHan" }));
    }

    /// <summary>AdvisorUI (portraits, bubble, icons, lamps, frame) and SpeechChoice.</summary>
    static void AdvisorObjects(Transform canvas)
    {
        AdvisorUI ui = Kit.Ui<AdvisorUI>("AdvisorUI", canvas);
        var portraits = new PortraitStatus[4];
        for (int i = 0; i < 4; i++)
        {
            Transform holder = Place(Kit.Ui<RectTransform>("Advisor" + (i + 1), ui.transform), -3 + 2 * i, -2).transform;
            Image frame = Img("Back" + (i + 1), holder, "BlackBack", false), face = Img("Portrait" + (i + 1), holder, null, false);
            face.tag = "Portrait";
            face.gameObject.AddComponent<Collider2D>();
            portraits[i] = face.gameObject.AddComponent<PortraitStatus>();
            Set(portraits[i], "_portraitTransform", face.transform, "_GoldBack", Kit.Sprite("GoldBack"), "_BlackBack", frame.sprite,
                "_fadeImages", new[] { frame, face, Img("Frame" + (i + 1), holder, "PortraitFrame", false) }, "_fadeDuration", 1f);
        }
        Image back = Place(Img("SpeechBack", canvas, "SpeechBack", false), 0, 1), bubble = Place(Img("SpeechBubble", canvas, "SpeechBubble", false), 0, 1);
        Text text = Kit.Text("SpeechText", bubble.transform);
        text.enabled = false;
        Set(bubble.gameObject.AddComponent<SpeechChoice>(), "_speechBubbleImage", bubble, "_portraits", portraits);
        var icons = new Image[Icons.Length];
        for (int i = 0; i < Icons.Length; i++)
        {
            icons[i] = Place(Img("Icon" + Icons[i], ui.transform, "IconRing"), -2.5f + 0.5f * i, -0.5f);
            Img(Icons[i], icons[i].transform, Icons[i] + "Grey");
        }
        Set(ui, "_speechBubbleImage", bubble, "_portraitSprites", Sprites(new[] { "Portrait1", "Portrait2", "Portrait3", "Portrait4" }),
            "_speechBubbleBack", back, "_HackOne", new Material { name = "HackOne" },
            "_Icons", icons, "_Greys", Sprites(Icons, "Grey"), "_Colors", Sprites(Icons), "_RedOff", Kit.Sprite("RedOff"),
            "_RedOn", Kit.Sprite("RedOn"), "_BlueOff", Kit.Sprite("BlueOff"), "_BlueOn", Kit.Sprite("BlueOn"),
            "_Frame", Img("KatangaFrame", ui.transform, "KatangaFrame"), "_Red", Place(Img("RedLamp", ui.transform, "RedOff"), -0.3f, 0),
            "_Blue", Place(Img("BlueLamp", ui.transform, "BlueOff"), 0.3f, 0), "_speechBubbleText", text);
    }

    static void PauseObjects()
    {
        Canvas canvas = NewCanvas("PauseMenu");
        Transform t = canvas.transform;
        PauseManager pause = canvas.gameObject.AddComponent<PauseManager>();
        Set(pause, "_Pause", canvas, "_DarkFade", Img("DarkFade", t), "_Title", Place(Img("PauseTitle", t, "PauseTitle"), 0, 2),
            "_Continue", Place(Img("Continue", t, "Continue"), 0, 1), "_ControlWord", Place(Img("ControlsWord", t, "Controls"), 0, 0.5f),
            "_Quit", Place(Img("Quit", t, "Quit"), 0, -1), "_Highlight", Place(Img("Highlight", t, "Highlight"), 0, 1),
            "_Slides", Sprites(new[] { "ControlsKeyboard", "ControlsController" }), "_SwitchSlide", Kit.Sprite("ControlsSwitch"));
        Image controls = Img("ControlsPage", t, "ControlsKeyboard"), sure = Place(Img("AreYouSure", t, "AreYouSure"), 0, -2);
        Set(pause, "_Controls", controls, "_AreYouSure", sure.gameObject, "_Yes", Place(Img("Yes", sure.transform, "Yes"), -1, -1),
            "_No", Place(Img("No", sure.transform, "No"), 1, -1), "_Selection", Place(Img("Selection", sure.transform, "Selection"), 1, -1));
        controls.gameObject.SetActive(false);
        sure.gameObject.SetActive(false);
        foreach (string culture in Cultures)
        {
            Transform column = Kit.Obj(culture, t).transform;
            foreach (string stat in new[] { "Reputation", "Friends", "Allies", "Captured", "Rebellious" }) Kit.Text(culture + stat, column);
            Kit.Set(pause, "_" + culture, column);
        }
    }

    static void LoseObjects()
    {
        Canvas canvas = NewCanvas("LoseScreen");
        Set(canvas.gameObject.AddComponent<LoseState>(), "_LoseCanvas", canvas, "_Fade", Img("LoseFade", canvas.transform),
            "_Lost", Img("Lost", canvas.transform, "Defeat"), "_Quit", Kit.Text("LoseQuit", canvas.transform, "Press Enter to return to the main menu"),
            "_MusicPrefab", MusicPrefab());
    }

    /// <summary>DestinyManager on its own Canvas: fade, chooser, tutorial, coin, loading title, portraits and goals.</summary>
    static void DestinyObjects(bool load)
    {
        Canvas canvas = NewCanvas("Destiny");
        Transform t = canvas.transform;
        Image fade = Img("Fade", t), choose = Place(Img("Choose", t), 0, 2.5f);
        Text tutorial = Kit.Text("Tutorial", t, "Press Left or Right to view\nHold Enter to make selection");
        GameObject coin = Img("Coin", t, "Coin").gameObject, title = Kit.Text("LoadingTitle", t, "Loading").gameObject;
        coin.SetActive(false);
        title.SetActive(false);
        DestinyManager destiny = canvas.gameObject.AddComponent<DestinyManager>();
        destiny._Load = load;
        Set(destiny, "_DialogueReader", canvas.gameObject.AddComponent<DialogueReader>(), "_Fade", fade, "_Choose", choose, "_Tutorial", tutorial,
            "_DestinyPortraits", Sprites(new[] { "Destiny1", "Destiny2", "Destiny3", "Destiny4" }),
            "_Destiny1", Kit.Sprite("ChooseDestiny"), "_Hero", Kit.Sprite("ChooseHero"), "_Companion", Kit.Sprite("ChooseCompanion"),
            "_Coin", coin, "_LoadingTitle", title, "_HackOne", new Material { name = "HackOne" },
            "_Goals", new[] { "Collect|Silk|50|0|Bring fifty bales of silk to the west", "Befriend|Kushan|1|0|Win the friendship of a Kushan city",
                "Sacrifice|Silver|1|0|Offer silver at a shrine", "Visit|T3 PA 01 Merv|1|30|Reach Merv within thirty days" });
    }
}
