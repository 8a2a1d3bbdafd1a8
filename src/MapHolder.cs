/*
 * Keeps a square window of map tiles around the player and spawns what stands on each tile, using
 * the tables read into the MapLoader singleton. RenderMap fixes the window bounds from the
 * player's x/z position and starts LoadTiles, which instantiates one tile per frame and hands each
 * one to SetLocation. SetLocation turns the tile's position into a flat row-major index, so
 * GetIndex, FindLocation and LocationExists must all use the same map width, xy.x. The class also
 * records visited settlements and shrines, and later queries read those records to count captures,
 * count friendly towns and flip rebellion flags. FullMap paints the whole map as colours on the
 * overview screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapHolder : MonoBehaviour
{
    /// <summary>
    /// Found by its "Player" tag in RenderMap, so RenderMap must run before any method that reads
    /// the player's position.
    /// </summary>
    public Transform _Player;
    static MapHolder _mapHolder;
    /// <summary>
    /// Map width and height in tiles, written by MapLoader.LoadMap from the header of the map file;
    /// GetIndex uses xy.x as the row stride.
    /// </summary>
    public Vector2 xy;
    public Vector2 _PlayerPos;
    /// <summary>
    /// Half of this, 25 by integer division, is added on each side of the player, so the inclusive
    /// window is 51 tiles wide.
    /// </summary>
    public const int _MaxRender = 50;
    [SerializeField]
    protected GameObject _locationPrefab;
    protected int xRenderStart;
    protected int xRenderEnd;
    protected int yRenderStart;
    protected int yRenderEnd;
    
    [HideInInspector]
    public int _SettlementsVisited;
    [HideInInspector]
    public int _ShrinesVisited;
    public bool mapLoaded;

    /// <summary>
    /// Maps a flat map index to the tile's parent object; SetLocation keeps it in step as tiles are
    /// placed.
    /// </summary>
    public Dictionary<int, GameObject> _CurrentMap = new Dictionary<int, GameObject>();
    protected List<GameObject> toMove = new List<GameObject>();

    /// <summary>
    /// Keyed by settlement id; GetCaptured and GetFriends read a tier digit from the second
    /// character of each key.
    /// </summary>
    public Dictionary<string, SettlementData> _VisitedSettlements = new Dictionary<string, SettlementData>();
    public Dictionary<string, SettlementData> _VisitedShrines = new Dictionary<string, SettlementData>();
    public MapHolder()
    {
    }

    public static MapHolder Instance()
    {
        return _mapHolder;
    }

    private void Awake()
    {
        if (!_mapHolder)
            _mapHolder = this;
        else if (_mapHolder != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public void RenderMap()
    {
        _Player = GameObject.FindGameObjectWithTag("Player").transform;
        _PlayerPos = new Vector2(_Player.position.x, _Player.position.z);

        // With the player at x = 100.4, the start is round(75.4) = 75 and the end is 125.
        xRenderStart = Mathf.RoundToInt(_PlayerPos.x - _MaxRender/2);
        xRenderEnd = Mathf.RoundToInt(_PlayerPos.x + _MaxRender / 2);

        yRenderStart = Mathf.RoundToInt(_PlayerPos.y - _MaxRender / 2);
        yRenderEnd = Mathf.RoundToInt(_PlayerPos.y + _MaxRender / 2);

        StartCoroutine(LoadTiles());
    }

    protected IEnumerator LoadTiles()
    {
        float t = Time.time;
        // Both loops include the end value, so 51 × 51 = 2601 tiles are made, one per frame
        // because of the yield, and mapLoaded becomes true only after the last one.
        for (int y = yRenderStart; y < yRenderEnd+1; y++)
            for (int x = xRenderStart; x < xRenderEnd+1; x++)
            {
                GameObject tempLocation = Instantiate(_locationPrefab, new Vector3(x, 0, y), Quaternion.identity, transform);
                // The Location component sits on the prefab's first child, so the child is passed
                // rather than the instantiated root.
                SetLocation(tempLocation.transform.GetChild(0).gameObject);
                yield return null;
            }
        mapLoaded = true;

        Debug.Log("" + (Time.time - t));
    }

    public Vector2 GetPlayerPos()
    {
        return new Vector2(_Player.position.x, _Player.position.z);
    }

    public void ArrangeMap()
    {
        _PlayerPos = GetPlayerPos();
        xRenderStart = Mathf.RoundToInt(_PlayerPos.x - _MaxRender / 2);
        xRenderEnd = Mathf.RoundToInt(_PlayerPos.x + _MaxRender / 2);

        yRenderStart = Mathf.RoundToInt(_PlayerPos.y - _MaxRender / 2);
        yRenderEnd = Mathf.RoundToInt(_PlayerPos.y + _MaxRender / 2);

        // 51 matches the width of the inclusive window computed above.
        EventManager.Instance().NotifyArrangeMap(51, new Vector2(xRenderStart, xRenderEnd), new Vector2(yRenderStart, yRenderEnd));

    }

    public int GetIndex(Vector2 target)
    {
        // Row-major index: with xy.x = 1051, the point (3, 2) gives 3 + 2 × 1051 = 2105; MapData's
        // constructor reverses this.
        return Mathf.RoundToInt(Mathf.Round(target.x) + Mathf.Round(target.y) * xy.x);
    }

    protected string GetLocationType(Vector2 index)
    {
        // Used when the point falls outside the map or the map table.
        string output = "G0";
        int testIndex = GetIndex(index);
        if (index.x >= 0 && index.x < xy.x && index.y >= 0 && index.y < xy.y
            && testIndex >= 0 && testIndex < MapLoader.Instance()._MapData.Count)
        {
            output = MapLoader.Instance()._MapData[testIndex];
        }
        return output;
    }
    public void SetLocation(GameObject target)
    {
        Vector2 testVector = new Vector2(target.transform.position.x, target.transform.position.z);
        int index = GetIndex(testVector);
        MapData newMapData = new MapData(index, Mathf.RoundToInt(xy.x), Mathf.RoundToInt(xy.y), GetLocationType(testVector));

        target.transform.parent.name = "MapIndex: " + index;
        target.name = "Location(" + target.transform.parent.position.x + "," + target.transform.parent.position.z + ")";

        target.GetComponent<Location>().SetLocationType(newMapData.Type);
        // Drops the entry under the tile's previous index first, so a tile that is placed again is
        // re-keyed instead of listed twice.
        _CurrentMap.Remove(target.GetComponent<Location>().index);
        _CurrentMap.Add(GetIndex(new Vector2(target.transform.position.x, target.transform.position.z)), target.transform.parent.gameObject);
        target.GetComponent<Location>().index = index;

        // Only ids of five or more characters carry an extension; the settlement table is checked
        // first, then troops, then NPCs, keyed by the id from its fourth character onward.
        if (newMapData.Ext != string.Empty)
        {
            if (MapLoader.Instance()._SettlementData.ContainsKey(newMapData.id))
            {
                target.GetComponent<Location>().SettlementData(MapLoader.Instance()._SettlementData[newMapData.id]);
                return;
            }
            else if (MapLoader.Instance()._TroopData.ContainsKey(newMapData.Npc))
            {
                NpcManager.Instance().SpawnTroop(MapLoader.Instance()._TroopData[newMapData.Npc], testVector);
                return;
            }
            else if (MapLoader.Instance()._NpcData.ContainsKey(newMapData.Npc))
            {
                NpcManager.Instance().SpawnNPC(MapLoader.Instance()._NpcData[newMapData.Npc], testVector);
                return;
            }
            else
                Debug.LogError("Map value is not formatted correctly " + newMapData.id + " at (" + newMapData.x +"," + newMapData.y +")");
        }
    }

    public Location FindLocation(Vector2 target)
    {
        // A missing key makes the indexer throw; the catch turns that into a logged error and a
        // null result.
        try
        {
            return _CurrentMap[GetIndex(target)].transform.GetChild(0).GetComponent<Location>();
        }
        catch
        {
            Debug.LogError("Can't find index " + GetIndex(target) + " at X:" + target.x + " Y:" + target.y);
            return null;
        }
    }

    public bool LocationExists(Vector2 loc)
    {
        return _CurrentMap.ContainsKey(GetIndex(loc));
    }

    public bool OnSettlement()
    {
        _PlayerPos = GetPlayerPos();
        // The player counts as being on a settlement only while the tile's Settlement component is
        // enabled.
        if (FindLocation(_PlayerPos).GetComponent<Settlement>().enabled == true)
            return true;
        return false;
    }

    public float GetDistanceFromPlayer(Vector2 target)
    {
        return Vector2.Distance(new Vector2(_Player.position.x, _Player.position.z), target);
    }

    public void OutputSettlementData()
    {

        foreach (KeyValuePair<string, SettlementData> x in MapLoader.Instance()._SettlementData)
            Debug.Log(x.Key);
    }

    /// <summary>
    /// Adds the record under its id, or replaces the stored one if that id was saved before.
    /// </summary>
    public void SaveSettlement(SettlementData target)
    {
        if(!_VisitedSettlements.ContainsKey(target.id))
        {
            try {
                _VisitedSettlements.Add(target.id, target);
            }
            catch{
                Debug.LogError("Key " + target.id + " already exists in saved settlements");
            }
        }
        else
        {
            try
            {
                _VisitedSettlements[target.id] = target;

            }
            catch
            {
                Debug.LogError("Key " + target.id + " doesn't exist in saved settlements");
            }
        }
    }

    /// <summary>
    /// Same add-or-replace as SaveSettlement, keyed by the shrine's settlement id.
    /// </summary>
    public void SaveShrine(ShrineManager target)
    {
        if (!_VisitedShrines.ContainsKey(target._SettlementData.id))
        {
            try
            {
                _VisitedShrines.Add(target._SettlementData.id, target._SettlementData);
            }
            catch
            {
                Debug.LogError(target._SettlementData.id + " already exists in saved Shrines");
            }
        }
        else
        {
            try
            {
                _VisitedShrines[target._SettlementData.id] = target._SettlementData;

            }
            catch
            {
                Debug.LogError(target._SettlementData.id + " doesn't exit in saved shrines");
            }
        }
    }

    /// <summary>
    /// Picks a random offset on a square ring spaces tiles out and moves the caravan there; the
    /// loops yield all 8 × spaces offsets, 8 for spaces = 1.
    /// </summary>
    public void Lost(int spaces)
    {
        _PlayerPos = GetPlayerPos();
        List<Vector2> temp = new List<Vector2>();
        for(int i = -spaces; i<= spaces; i++)
        {
            temp.Add(new Vector2(i, spaces));
            temp.Add(new Vector2(i, -spaces));
        }
        for (int i = -spaces + 1; i < spaces; i++)
        {
            temp.Add(new Vector2(spaces, i));
            temp.Add(new Vector2(-spaces, i));
        }

        int k = Random.Range(0, temp.Count);
        // If the chosen tile is not loaded, nothing happens and no time passes.
        if(LocationExists(_PlayerPos + temp[k]))
        {
            switch (FindLocation(_PlayerPos + temp[k])._location)
            {
                case LocationType.Mountain:
                case LocationType.Water:
                    // Mountain and water are rejected and a new random offset is drawn by
                    // recursion, so at least one loaded ring tile must be passable for this to
                    // end.
                    Lost(spaces);
                    break;
                default:
                    // Time advances by the caravan speed before the move starts.
                    EventManager.Instance().NotifyAdvanceTime(CaravanInventoryManager.Instance().GetCaravanSpeed(true));
                    _Player.GetComponent<FreeMovement>().MoveToPoint(new Vector3(_PlayerPos.x + temp[k].x,0, _PlayerPos.y + temp[k].y));
                    break;
            }
        }
    }

    /// <summary>
    /// Counts captured visited settlements whose tier matches search, optionally limited to one
    /// culture; an empty culture matches every culture.
    /// </summary>
    public int GetCaptured(string search, string culture)
    {
        int output = 0;
        string temp = string.Empty;
        int iSearch = 0;
        int iTemp = 0;

        Debug.Log(search.Length);

        // The tier digit is taken by length: "T3" and "T3x" read the second character, "3+" reads
        // the first, and "3" reads itself; a parse failure leaves 0.
        if(search.Length == 3)
        {
            temp = search.Substring(1, 1);
            int.TryParse(temp, out iSearch);
        }
        else if(search.Length == 2 && search.Contains("+"))
        {
            temp = search.Substring(0, 1);
            int.TryParse(temp, out iSearch);
        }
        else if (search.Length == 2 && !search.Contains("+"))
        {
            temp = search.Substring(1, 1);
            int.TryParse(temp, out iSearch);
        }
        else if(search.Length == 1)
        {
            temp = search;
            int.TryParse(temp, out iSearch);
        }

        foreach (KeyValuePair<string, SettlementData> x in _VisitedSettlements)
        {
            temp = x.Key.Substring(0, 2);
            // The tier of a visited settlement is the digit in the second character of its key.
            int.TryParse(temp[1] + string.Empty, out iTemp);

            if (!search.Contains("+"))
            {
                if (iTemp == iSearch)
                {
                    if (x.Value.captured)
                    {
                        if (culture == string.Empty)
                        {
                            output++;
                            Debug.Log("Searching for " + search + " found at " + x.Key);
                        }
                        else if (x.Value.culture == culture)
                        {
                            output++;
                            Debug.Log("Searching for " + culture + " " + search + " found at " + x.Key);
                        }
                    }
                }
            }
            else
            {
                // A search containing "+" counts every tier at or above the digit, so "3+"
                // includes tiers 3, 4 and higher.
                if(iTemp >= iSearch)
                    if (x.Value.captured)
                    {
                        if (culture == string.Empty)
                        {
                            output++;
                            Debug.Log("Searching for " + search + " found at " + x.Key);
                        }
                        else if (x.Value.culture == culture)
                        {
                            output++;
                            Debug.Log("Searching for " + culture + " " + search + " found at " + x.Key);
                        }
                    }
            }

        }
        return output;
    }

    /// <summary>
    /// Counts visited settlements of tier 3 or higher whose own rep plus the caravan's rep with
    /// their culture reaches limit.
    /// </summary>
    public int GetFriends(int limit)
    {
        int output = 0;

        if(_VisitedSettlements.Count > 0)
        {
            foreach (KeyValuePair<string, SettlementData> x in _VisitedSettlements)
            {
                // Keys whose second character is not a digit, such as the dummy data's, are
                // skipped.
                if (int.TryParse(string.Empty + x.Key[1], out int tier) && tier >= 3)
                {
                    // The culture comes from the loaded settlement table, so the key must also
                    // exist in MapLoader._SettlementData.
                    int repBonus = CaravanInventoryManager.Instance().GetRep(MapLoader.Instance()._SettlementData[x.Key].culture);
                    if (x.Value.rep + repBonus >= limit)
                    {
                        output++;
                        Debug.Log("Searching for 3,4,5,6,7 found at " + x.Key);

                    }
                }
            }
        }
        Debug.Log("Total Friends/Allies " + output);
        return output;
    }

    public void CheckRebellions()
    {
        bool output = false;
        List<SettlementData> temp = new List<SettlementData>();
        SettlementData tempData;
        foreach(KeyValuePair<string, SettlementData> x in _VisitedSettlements)
        {
            if (x.Value.captured && !x.Value.rebelling)
            {
                // A captured town rebels when the combined rep is at most -1000 and the caravan is
                // at war with its culture; for example, -800 + -300 = -1100 qualifies.
                if (x.Value.rep + CaravanInventoryManager.Instance().GetRep(x.Value.culture) <= -1000 && CaravanInventoryManager.Instance().AtWar(x.Value.culture))
                {
                    tempData = x.Value;
                    tempData.rebelling = true;
                    tempData.captured = false;
                    temp.Add(tempData);
                    output = true;
                }
            }

            else if (x.Value.rebelling)
            {
                // A rebelling town returns to captured once the combined rep rises above -1000 or
                // the war ends.
                if ((x.Value.rep + CaravanInventoryManager.Instance().GetRep(x.Value.culture)) > -1000 || (!CaravanInventoryManager.Instance().AtWar(x.Value.culture)))
                {
                    tempData = x.Value;
                    tempData.rebelling = false;
                    tempData.captured = true;
                    temp.Add(tempData);
                    output = true;
                }
            }

        }

        // Changes are stored in temp and written back after the loop, so the dictionary is left
        // unchanged while it is being enumerated; the reset event fires only if something changed.
        if(output)
        {
            for(int i = 0; i < temp.Count; i++)
            {
                _VisitedSettlements[temp[i].id] = temp[i];
            }
            EventManager.Instance().NotifySettlementReset();
        }
    }

    public IEnumerator FullMap()
    {
        Debug.Log("MapLoad Started");

        List<Color> colorList = new List<Color>();

        // Builds one colour per map cell in index order: the cell's first two characters select a
        // location type, and an empty cell or an unknown type is black.
        for (int i = 0; i < MapLoader.Instance()._MapData.Count; i++)
        {
            if (MapLoader.Instance()._MapData[i] != string.Empty)
            {
                if (MapLoader.Instance()._LocationData.ContainsKey(MapLoader.Instance()._MapData[i].Substring(0, 2)))
                    colorList.Add(MapLoader.Instance()._LocationData[MapLoader.Instance()._MapData[i].Substring(0, 2)].mapColor);
                else
                    colorList.Add(Color.black);
            }
            else
                colorList.Add(Color.black);
        }

        MapScreenManager.Instance().SetMapColours(0,0,1051,414, colorList.ToArray());
        MapScreenManager.Instance().ApplyMap();

        Debug.Log("MapLoad Finished");

        // All the work runs before the only yield, so the whole map is coloured within a single
        // frame.
        yield return null;
    }

    /// <summary>
    /// Fills the visited tables with placeholder entries; the keys are fixed, so a second call
    /// throws on duplicate keys.
    /// </summary>
    public void InsertDummyData()
    {
        int shrines = 230;
        int settlements = 247;
        for (int i = 0; i < shrines; i++)
        {
            _VisitedShrines.Add("TE ST 02 Test Shrine" + i ,new SettlementData().DummyShrine());
        }
        for (int i = 0; i < settlements; i++)
        {
            _VisitedSettlements.Add("TE ST 01 Test Settlment" + i, new SettlementData().DummySettlement());
        }
        Debug.Log("Dummy Data insertion complete");
    }

    /// <summary>
    /// Empties the shared tables when this holder is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _VisitedSettlements.Clear();
        _VisitedShrines.Clear();
        _CurrentMap.Clear();
    }
}
