using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: registers the scenes, runs frames of 1/30 s, maps the typed keys to the
/// axis and button names that the scripts read, and describes the screen.
/// </summary>
public static class Host
{
    static readonly Dictionary<string, (string name, float value)> Keys = new Dictionary<string, (string, float)>
    {
        { "up", ("VerticalWin", 1) }, { "down", ("VerticalWin", -1) },
        { "left", ("HorizontalWin", -1) }, { "right", ("HorizontalWin", 1) },
        { "zoomin", ("ZoomWin", 1) }, { "zoomout", ("ZoomWin", -1) },
        { "enter", ("EnterWin", 0) }, { "back", ("CancelTradeWin", 0) }, { "map", ("MapWin", 0) },
        { "roster", ("OpenRosterWin", 0) }, { "pause", ("PauseWin", 0) }, { "fps", ("FPS", 0) },
        { "1", ("Advisor1", 0) }, { "2", ("Advisor2", 0) }, { "3", ("Advisor3", 0) }, { "4", ("Advisor4", 0) },
    };

    /// <summary>Starts a fresh run on "MainMenu".</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Frames(2);
        AudioSource.Started.Clear();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.HasQuit; i++) Engine.Frame();
    }

    public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds * 30f)); }

    /// <summary>Runs one typed command; one that can't be read is named and skipped.</summary>
    public static void Run(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            Do(words, command.Trim());
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is KeyNotFoundException)
        {
            Console.WriteLine("unknown command: " + command.Trim());
        }
    }

    static void Do(string[] words, string command)
    {
        switch (words[0])
        {
            case "show": return;
            case "wait": Wait(Number(words[1])); return;
            case "hold":
                float seconds = Number(words[2]);
                Press(words[1], true);
                Wait(seconds);
                Press(words[1], false);
                Frames(1);
                return;
            case "joystick":
                Input.SetButton("joystick 1 button 0", true);
                Press("enter", true);
                Frames(1);
                Input.SetButton("joystick 1 button 0", false);
                Press("enter", false);
                Frames(1);
                return;
            case "swipe": Swipe(words[1]); return;
            case "click": Click(command.Substring(6)); return;
            case "drag": Drag(int.Parse(words[1])); return;
        }
        Press(words[0], true);
        Frames(1);
        Press(words[0], false);
        Frames(1);
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Press(string key, bool held)
    {
        var (name, value) = Keys[key];
        if (value != 0) Input.SetAxis(name, held ? value : 0);
        Input.SetButton(name, held);
    }

    static void Swipe(string direction)
    {
        var end = new Vector2(direction == "left" ? -200 : direction == "right" ? 200 : 0,
            direction == "down" ? -200 : direction == "up" ? 200 : 0);
        Input.touches = new[] { new Touch { fingerId = 0, position = Vector2.zero, phase = TouchPhase.Began } };
        Frames(1);
        Input.touches = new[] { new Touch { fingerId = 0, position = end, phase = TouchPhase.Moved } };
        Frames(1);
        Input.touches = new[] { new Touch { fingerId = 0, position = end, phase = TouchPhase.Ended } };
        Frames(1);
        Input.touches = null;
        Frames(1);
    }

    static void Click(string name)
    {
        foreach (GameObject go in Engine.LiveObjects())
        {
            Button button = go.GetComponent<Button>();
            if (go.name == name && button != null && button.isActiveAndEnabled)
            {
                button.onClick.Invoke();
                Frames(1);
                return;
            }
        }
        Console.WriteLine("no button " + name);
    }

    /// <summary>Drags portrait n, if shown, onto the speech bubble, raising the drag events and the drop.</summary>
    static void Drag(int n)
    {
        AdvisorUI ui = Find<AdvisorUI>();
        SpeechChoice bubble = Find<SpeechChoice>();
        var portraits = new List<PortraitStatus>();
        foreach (GameObject go in Engine.LiveObjects())
            if (go.CompareTag("Portrait") && go.GetComponent<PortraitStatus>() != null) portraits.Add(go.GetComponent<PortraitStatus>());
        PortraitStatus portrait = n >= 1 && n <= portraits.Count ? portraits[n - 1] : null;
        // Only a portrait shown in an event can be grabbed.
        if (ui == null || bubble == null || portrait == null || !portrait._isActive)
        {
            Console.WriteLine("nothing to drag");
            return;
        }
        ui.OnPortraitClicked(portrait);
        ui.OnPortraitBeginDrag(portrait);
        Input.mousePosition = bubble.transform.position;
        ui.OnPortraitDrag(portrait);
        bubble.SendMessage("OnTriggerEnter2D", portrait.GetComponent<Collider2D>());
        Frames(1);
    }

    public static T Find<T>() where T : Component
    {
        foreach (GameObject go in Engine.LiveObjects())
        {
            T found = go.GetComponent<T>();
            if (found != null && go.activeInHierarchy) return found;
        }
        return null;
    }

    static bool Visible(Component c, float alpha)
    {
        if (!c.gameObject.activeInHierarchy || alpha <= 0f) return false;
        if (c is Behaviour b && !b.enabled) return false;
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
        }
        return true;
    }

    /// <summary>A colour other than white, as the player sees it: grey marks a disabled entry.</summary>
    static string Tint(Color c)
    {
        if (c.r == 1 && c.g == 1 && c.b == 1) return "";
        return c == Color.grey ? " (grey)" : string.Format(" (#{0:X2}{1:X2}{2:X2})", Mathf.RoundToInt(c.r * 255), Mathf.RoundToInt(c.g * 255), Mathf.RoundToInt(c.b * 255));
    }

    /// <summary>Names the element shown before this image at its place, as a highlight marks an entry.</summary>
    static string Over(Image image, List<Component> shown)
    {
        for (int i = shown.IndexOf(image) - 1; i >= 0; i--)
            if (Vector3.Distance(shown[i].transform.position, image.transform.position) < 0.5f && image.transform.parent != shown[i].transform)
                return " on " + shown[i].name;
        return "";
    }

    /// <summary>What the player would see and hear now.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        if (InputManager.Instance() != null) s.Append("state: " + InputManager.Instance().currentState + "\n");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            s.AppendFormat("caravan: ({0}, {1}) facing {2}\n", Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.z), Mathf.RoundToInt(player.transform.eulerAngles.y) % 360);
        }
        foreach (GameObject go in Engine.LiveObjects())
            if (go.GetComponent<WildAnimalMovement>() is WildAnimalMovement npc && go.activeInHierarchy)
                s.AppendFormat("npc: {0} ({1}, {2})\n", npc._NpcData.name, Mathf.RoundToInt(go.transform.position.x), Mathf.RoundToInt(go.transform.position.z));
        var shown = new List<Component>();
        foreach (GameObject go in Engine.LiveObjects())
        {
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (c.gameObject != go) continue;
                if (c is Graphic g && Visible(g, g.color.a)) shown.Add(g);
                if (c is Text text && Visible(text, text.color.a) && text.text.Length > 0)
                    s.Append("text " + go.name + ": " + text.text.Replace("\n", " / ") + Tint(text.color) + "\n");
                else if (c is TextMesh mesh && mesh.text.Length > 0 && Visible(mesh, mesh.color.a)
                    && (go.GetComponent<Renderer>() == null || go.GetComponent<Renderer>().enabled))
                    s.Append("text " + go.name + ": " + mesh.text.Replace("\n", " / ") + Tint(mesh.color) + "\n");
                else if (c is Image image && Visible(image, image.color.a) && image.sprite != null)
                    s.Append("image " + go.name + ": " + image.sprite.name + Tint(image.color) + Over(image, shown) + "\n");
            }
        }
        foreach (AudioSource source in AudioSource.Started)
            if (AudioListener.volume > 0) s.Append("sound: " + (source.clip != null ? source.clip.name : "(none)") + "\n");
        AudioSource.Started.Clear();
        return s.ToString();
    }
}
