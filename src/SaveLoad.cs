/*
 * Keeps one persistent instance that writes and reads saves as JSON with System.Text.Json, plus
 * Meta.json, which lists each slot's saves newest first. Save gathers state from the game managers
 * into a SaveData, picks a file number in the slot and updates the slot's details. Loading is
 * split: Load only reads a file into _Save, and LoadScene("LoadGame") starts ApplySave. ApplySave
 * waits for the new scene and pushes that data back into its managers. Load must therefore succeed
 * before LoadScene("LoadGame") is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game slots and their saves, kept across scenes, and the scene changes.
/// Slot n keeps up to eight saves, Save1 to Save8, in Game n under Application.persistentDataPath.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    /// <summary>
    /// Everything one save holds, in the forms that the managers' getters and setters use.
    /// </summary>
    public class SaveData
    {
        public int[] inventory, reputation;
        public float spirit;
        /// <summary>
        /// War flags are stored by index in the order Roman, Parthian, Kushan, Han, Nomad. Save and
        /// ApplySave must keep that same order.
        /// </summary>
        public bool[] war;
        public string bonus;
        public int daysGone;
        public bool deathsDoor;
        public List<int> advisors = new List<int>();
        /// <summary>
        /// Both lists run parallel to advisors: entry i belongs to the advisor at roster index i.
        /// </summary>
        public List<int[]> levels = new List<int[]>(), exp = new List<int[]>();
        public Dictionary<string, SettlementData> settlements, shrines;
        public int settlementsVisited, shrinesVisited;
        public List<int> deadNpcs;
        public int day;
        /// <summary>
        /// Holds the player's world x, y and z. Only the y rotation is kept, in facing.
        /// </summary>
        public float[] position;
        public float facing;
        public int destiny, hero, companion;
        public string task;
        public int daysLeft, points;
        public bool done;
    }

    protected static SaveLoad _saveLoad;
    /// <summary>
    /// IncludeFields is needed because SaveData and MetaData keep their data in public fields,
    /// which System.Text.Json skips by default.
    /// </summary>
    protected static JsonSerializerOptions _Options = new JsonSerializerOptions { IncludeFields = true };
    public bool _UsingController;
    /// <summary>
    /// The slot (1 to 4) and file (1 to 8) last saved or loaded.
    /// </summary>
    public int _GameNo;
    public int _FileNo;
    public MetaData _MetaData = new MetaData();
    protected SaveData _Save;

    public static SaveLoad Instance()
    {
        return _saveLoad;
    }

    private void Awake()
    {
        if (_saveLoad != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _saveLoad = this;
            // Keeping this object across scene loads lets _Save and the ApplySave coroutine
            // outlive the scene change.
            DontDestroyOnLoad(this);
        }
    }

    protected string Folder(int game)
    {
        return Path.Combine(Application.persistentDataPath, "Game" + game);
    }

    protected string SavePath(int game, int file)
    {
        return Path.Combine(Folder(game), "Save" + file + ".json");
    }

    /// <summary>
    /// Meta.json sits beside the Game folders rather than inside one, so Erase leaves it in place.
    /// </summary>
    protected string MetaPath
    {
        get { return Path.Combine(Application.persistentDataPath, "Meta.json"); }
    }

    /// <summary>
    /// The first slot holding no save, or 0 when all four are in use.
    /// </summary>
    public int GetEmptyGame()
    {
        // A slot whose folder exists but holds no Save file counts as empty.
        for (int i = 1; i <= 4; i++)
        {
            if (!CheckForFiles(i))
                return i;
        }
        return 0;
    }

    public bool CheckDirectory(int game)
    {
        return Directory.Exists(Folder(game));
    }

    public bool CheckForFiles(int game)
    {
        return CheckDirectory(game) && Directory.GetFiles(Folder(game), "Save*").Length > 0;
    }

    public bool CheckFile(int game, int file)
    {
        return File.Exists(SavePath(game, file));
    }

    /// <summary>
    /// The save names of slot index + 1, newest first: "Save" and the file number, so the number
    /// sits at index 4.
    /// </summary>
    public string[] GetOrderedFiles(int index)
    {
        // The index is zero-based, so slot 1 is index 0; an index past _GameDetails throws.
        List<int> order = _MetaData._GameDetails[index].order;
        // For example, order [3, 1, 2] gives Save3, Save1, Save2.
        return order.ConvertAll(f => "Save" + f).ToArray();
    }

    /// <summary>
    /// Reads a save; it is applied once "LoadGame" is loaded.
    /// </summary>
    public bool Load(int game, int file)
    {
        try
        {
            // Read or parse failures are logged and return false. A file whose JSON is null also
            // ends in false through the check below.
            _Save = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(SavePath(game, file)), _Options);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Can not read save " + file + " of game " + game + ": " + e.Message);
            return false;
        }
        _GameNo = game;
        _FileNo = file;
        return _Save != null;
    }

    public bool LoadMeta()
    {
        // A missing Meta.json returns false and leaves the current _MetaData as it was.
        if (!File.Exists(MetaPath))
            return false;
        try
        {
            _MetaData = JsonSerializer.Deserialize<MetaData>(File.ReadAllText(MetaPath), _Options);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Can not read the game list: " + e.Message);
            return false;
        }
        return true;
    }

    public void ForceMetaSave()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(MetaPath, JsonSerializer.Serialize(_MetaData, _Options));
    }

    public void Erase(int game)
    {
        // Removes the slot's folder with every save in it. _MetaData is not changed here.
        if (CheckDirectory(game))
            Directory.Delete(Folder(game), true);
    }

    /// <summary>
    /// Writes a new save in the slot, over its oldest once it has eight, and lists it first.
    /// </summary>
    public void Save(int game)
    {
        // Pads the list with blank details so index game - 1 exists. A first save to slot 3 on an
        // empty list adds three entries.
        while (_MetaData._GameDetails.Count < game)
            _MetaData._GameDetails.Add(new MetaData.GameDetails(string.Empty, string.Empty, string.Empty));
        MetaData.GameDetails details = _MetaData._GameDetails[game - 1];
        int file = 1;
        // Once eight saves exist, the last in order, which is the oldest, is reused. Otherwise the
        // lowest free number is used: for order [2, 1, 3] that is 4.
        if (details.order.Count >= 8)
            file = details.order[details.order.Count - 1];
        else
            while (details.order.Contains(file)) file++;
        // Removing matters only when the oldest is reused. The file number then moves from the end
        // to the front, giving, for example, [5, …, 3] becoming [3, 5, …].
        details.order.Remove(file);
        details.order.Insert(0, file);
        _GameNo = game;
        _FileNo = file;

        CaravanInventoryManager c = CaravanInventoryManager.Instance();
        AdvisorManager a = AdvisorManager.Instance();
        MapHolder m = MapHolder.Instance();
        DestinyManager d = DestinyManager.Instance();
        TaskManager t = TaskManager.Instance();
        // An object tagged Player must exist, or the transform lookup fails.
        Transform p = GameObject.FindGameObjectWithTag("Player").transform;
        SaveData s = new SaveData();
        s.inventory = c.GetAllInventory();
        s.reputation = c.GetAllReputation();
        s.spirit = c.spirit;
        s.war = new bool[] { c._AtWarRoman, c._AtWarParthian, c._AtWarKushan, c._AtWarHan, c._AtWarNomad };
        s.bonus = c._Bonus;
        s.daysGone = c.GetDaysGone();
        s.deathsDoor = c.GetDeathsDoor();
        for (int i = 0; i < a.advisors.Count; i++)
        {
            s.advisors.Add(a.advisors[i].id);
            s.levels.Add(a.GetAdvisorLevels(i));
            s.exp.Add(a.GetAdvisorExp(i));
        }
        // These maps and the dead NPC list are stored as references and are only serialized when
        // the file is written below.
        s.settlements = m._VisitedSettlements;
        s.shrines = m._VisitedShrines;
        s.settlementsVisited = m._SettlementsVisited;
        s.shrinesVisited = m._ShrinesVisited;
        s.deadNpcs = NpcManager.Instance()._DeadNPCs;
        s.day = TimeOfDay.Instance()._DaysElapsed;
        s.position = new float[] { p.position.x, p.position.y, p.position.z };
        s.facing = p.eulerAngles.y;
        s.destiny = d.destinyindex;
        s.hero = d.hero;
        s.companion = d.companion;
        s.task = t._Goal;
        s.daysLeft = t._DaysLeft;
        s.points = t._TotalPoints;
        s.done = t._Done;

        // d.hero is used as the index into advisorPool for the slot's name and portrait.
        details.name = AdvisorReader.Instance().advisorPool[d.hero].name;
        details.portrait = AdvisorReader.Instance().advisorPool[d.hero].portrait;
        details.destiny = t._CurrentTask.message;
        // Saving requires the caravan to stand on a tile with a Settlement. Town and days are
        // stored at file - 1, which fits the eight-entry arrays for files 1 to 8.
        details.town[file - 1] = m.FindLocation(m.GetPlayerPos()).GetComponent<Settlement>()._SettlementData.name;
        details.daysElapsed[file - 1] = s.day;

        Directory.CreateDirectory(Folder(game));
        // The save file is written before Meta.json, so the listing only ever names a file that
        // has already been written.
        File.WriteAllText(SavePath(game, file), JsonSerializer.Serialize(s, _Options));
        ForceMetaSave();
    }

    /// <summary>
    /// Waits no scaled time, so it also runs with Time.timeScale at 0. A loaded game is applied
    /// from here, as "LoadGame" itself only sets DestinyManager._Load.
    /// </summary>
    public IEnumerator LoadScene(string scene)
    {
        // SceneManager.LoadScene finishes on the next frame. The coroutine runs on this persistent
        // object, so it survives the unload.
        SceneManager.LoadScene(scene);
        if (scene == "LoadGame")
            StartCoroutine(ApplySave());
        yield return null;
    }

    /// <summary>
    /// Runs the frame after "LoadGame" is loaded: sets the save, renders the map around the
    /// caravan and hands over to DestinyManager.ExitDestiny.
    /// </summary>
    protected IEnumerator ApplySave()
    {
        // Waiting one frame lets the loaded scene's objects run Awake, so each Instance() below
        // returns the new scene's managers.
        yield return null;
        SaveData s = _Save;
        CaravanInventoryManager c = CaravanInventoryManager.Instance();
        c.SetInventory(s.inventory);
        c.SetAllReputation(s.reputation);
        c.spirit = s.spirit;
        c._AtWarRoman = s.war[0];
        c._AtWarParthian = s.war[1];
        c._AtWarKushan = s.war[2];
        c._AtWarHan = s.war[3];
        c._AtWarNomad = s.war[4];
        c._Bonus = s.bonus;
        c.SetDoom(s.daysGone, s.deathsDoor);

        AdvisorManager a = AdvisorManager.Instance();
        // Advisors load in saved order, so the roster index i matches levels[i] and exp[i].
        for (int i = 0; i < s.advisors.Count; i++)
        {
            a.LoadAdvisor(s.advisors[i]);
            a.SetAdvisorLevels(i, s.levels[i]);
            a.SetAdvisorExp(i, s.exp[i]);
            a.SetAdvisorClass(a.advisors[i]);
            AdvisorReader.Instance().AdvisorChosen(a.advisors[i]);
        }

        MapHolder m = MapHolder.Instance();
        m._VisitedSettlements = s.settlements;
        m._VisitedShrines = s.shrines;
        m._SettlementsVisited = s.settlementsVisited;
        m._ShrinesVisited = s.shrinesVisited;
        NpcManager.Instance()._DeadNPCs = s.deadNpcs;
        TimeOfDay.Instance()._DaysElapsed = s.day;

        GameObject p = GameObject.FindGameObjectWithTag("Player");
        p.transform.position = new Vector3(s.position[0], s.position[1], s.position[2]);
        p.transform.eulerAngles = new Vector3(0, s.facing, 0);
        // Called after position and facing are set, so CheckOrthogonal sees the restored
        // transform.
        p.SendMessage("CheckOrthogonal");

        DestinyManager d = DestinyManager.Instance();
        TaskManager t = TaskManager.Instance();
        d.destinyindex = s.destiny;
        d.hero = s.hero;
        d.companion = s.companion;
        // AssignTask comes first because _CurrentTask.message is read straight after it. Days
        // left, points and done are then overwritten with the saved values.
        t.AssignTask(s.task);
        d._Destiny = t._CurrentTask.message;
        t._DaysLeft = s.daysLeft;
        t._TotalPoints = s.points;
        t._Done = s.done;

        // The map is rendered only after the visited places and player position are restored,
        // since it is drawn around the caravan.
        m.RenderMap();
        // ExitDestiny runs last, once every manager holds the saved state.
        d.ExitDestiny();
    }

    /// <summary>
    /// The nightly clean-up: frees what the day left behind, a frame after the night.
    /// </summary>
    public IEnumerator CleanUp()
    {
        yield return null;
        // Runs a frame after the night begins, then forces a full garbage collection.
        System.GC.Collect();
    }
}
