/*
 * Reads the game's CSV tables from the streaming assets folder into public lists and dictionaries
 * that MapHolder and other managers index by id. LoadMap runs once: it reads the map size into
 * MapHolder, the flat tile-id list, settlements, location types, troops and NPCs, in that order.
 * MapData splits a tile id and a flat index back into parts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

[Serializable]
public struct MapData
{
    public int x;
    public int y;
    public string id;

    public MapData(int index, int cx, int cy, string newID)
    {
        // Reverses MapHolder.GetIndex: index 2105 with cx = 1051 gives y = 2 and x = 2105 − 2102 =
        // 3.
        y = Mathf.FloorToInt(index / cx);
        x = index - y * cx;
        id = newID;
    }


    /// <summary>
    /// The first two characters give the location type, and ids shorter than two characters fall
    /// back to "G0".
    /// </summary>
    public string Type { get { return (id.Length >= 2) ? id.Substring(0, 2) : "G0"; } }
    public string Ext { get { return (id.Length >= 5) ? id.Substring(3, 2) : string.Empty; } }
    /// <summary>
    /// Everything from the fourth character onward; MapHolder looks this up in the troop table and
    /// the NPC table.
    /// </summary>
    public string Npc { get { return (id.Substring(3, id.Length - 3)); } }
 }
[Serializable]
public struct LocationData
{
    public string id;
    public string file;
    public string type;
    public Color color;
    public Color mapColor;
    public bool isAnimated;
    public string animation;
    
    /// <summary>
    /// Expects seven comma-separated fields: id, file, type, colour, map colour, animated flag and
    /// animation; bool.Parse throws if the flag is not "True" or "False".
    /// </summary>
    public LocationData(string s)
    {
        string[] temp = s.Split(',');
        id = temp[0];
        file = temp[1];
        type = temp[2];
        color = new Color(1, 1, 1);
        mapColor = new Color(1, 1, 1);
        ColorUtility.TryParseHtmlString(temp[3], out color);
        ColorUtility.TryParseHtmlString(temp[4], out mapColor);
        isAnimated = bool.Parse(temp[5]);
        animation = temp[6];
    }
}

public class MapLoader : MonoBehaviour
{
    protected static MapLoader _mapLoader;
    protected StreamReader _reader;
    protected string filePath = string.Empty;
    protected const uint _COMMA = 44;
    protected int _mapWidth;
    protected int _mapHeight;
    [HideInInspector]
    public List<string> _MapData = new List<string>();
    public Dictionary<string, LocationData> _LocationData = new Dictionary<string, LocationData>();
    public Dictionary<string, SettlementData> _SettlementData = new Dictionary<string, SettlementData>();
    public Dictionary<string, TroopData> _TroopData = new Dictionary<string, TroopData>();
    public Dictionary<string, NpcData> _NpcData = new Dictionary<string, NpcData>();
    public bool _Loaded;

    public static MapLoader Instance()
    {
        return _mapLoader;
    }

    private void Awake()
    {
        if (_mapLoader != null)
            Destroy(gameObject);
        else
        {
            _mapLoader = this;
            // Keeps the loaded tables when scenes change, so _Loaded stops later calls from
            // reading the files again.
            DontDestroyOnLoad(this);
        }
    }

    public void LoadMap()
    {
        if (_Loaded)
            return;

        filePath = Application.streamingAssetsPath + "/Map.csv";
        try
        {
            _reader = new StreamReader(filePath);
        }
        catch
        {
            Debug.LogError("Map file does not exist at " + filePath);
        }

        try
        {
            List<char> temp = new List<char>();
            // The header holds the width and height, each ended by a comma; characters are
            // gathered up to each comma, and the rest of the header line is then dropped.
            while (_reader.Peek() != _COMMA)
            {
                temp.Add((char)_reader.Read());
            }
            string w = new string(temp.ToArray());
            _reader.Read();

            temp.Clear();
            while (_reader.Peek() != _COMMA)
            {
                temp.Add((char)_reader.Read());
            }
            string h = new string(temp.ToArray());

            // MapHolder must already exist, because this writes the map size into it.
            MapHolder.Instance().xy = new Vector2(int.Parse(w), int.Parse(h));
            _reader.ReadLine();

            while (_reader.Peek() >= 0)
            {
                string[] line = _reader.ReadLine().Split(',');
                // Each row is put in front of the ones already read, so the last row of the file
                // ends up at index 0: with rows "a,b" then "c,d" the list becomes c, d, a, b.
                _MapData.InsertRange(0, line);
            }

            _reader.Close();
        }
        catch
        {
            _reader?.Close();
            Debug.LogError("Fatal Map reading error!");
        }

        filePath = Application.streamingAssetsPath + "/MapFeatures.csv";
        try
        {
            _reader = new StreamReader(filePath);
        }
        catch
        {
            Debug.LogError("MapFeatures File does not exist at " + filePath);
        }
        try
        {
            SettlementData temp = new SettlementData();
            _reader.ReadLine();
            while (_reader.Peek() >= 0)
            {
                temp = new SettlementData(_reader.ReadLine());
                // Add throws on a repeated id, and that ends the read of this file in the catch
                // below.
                _SettlementData.Add(temp.id, temp);
            }

            _reader.Close();
            // The loaded event fires once settlements are read, before the location, troop and NPC
            // tables are filled.
            EventManager.Instance().NotifyMapLoaded();
        }
        catch
        {
            _reader?.Close();
            Debug.LogError("Fatal MapFeatures reading error!");
        }

        filePath = Application.streamingAssetsPath + "/LocationData.csv";
        try
        {
                _reader = new StreamReader(filePath);
        }
        catch
        {
            Debug.LogError("LocationData file does not exit at " + filePath);
        }
        try
        {
            LocationData temp = new LocationData();
            // The first line of each table file is a header and is skipped.
            _reader.ReadLine();
            while (_reader.Peek() >= 0)
            {
                temp = new LocationData(_reader.ReadLine());
                _LocationData.Add(temp.id, temp);
            }

            _reader.Close();
        }

        catch
        {
            _reader?.Close();
            Debug.Log("Fatal Location Reader Error");
        }


        filePath = Application.streamingAssetsPath + "/TroopData.csv";
        try
        {
            _reader = new StreamReader(filePath);
        }
        catch
        {
            Debug.LogError("TroopData file does not exit at " + filePath);
        }
        try
        {
            TroopData temp = new TroopData();
            _reader.ReadLine();
            while (_reader.Peek() >= 0)
            {
                temp = new TroopData(_reader.ReadLine());
                _TroopData.Add(temp.id, temp);
            }

            _reader.Close();
        }

        catch
        {
            _reader?.Close();
            Debug.Log("Fatal Troop Reader Error");
        }

        filePath = Application.streamingAssetsPath + "/NpcData.csv";
        try
        {
            _reader = new StreamReader(filePath);
        }
        catch
        {
            Debug.LogError("NpcData file does not exit at " + filePath);
        }
        try
        {
            NpcData temp = new NpcData();
            _reader.ReadLine();
            while (_reader.Peek() >= 0)
            {
                temp = new NpcData(_reader.ReadLine());
                _NpcData.Add(temp.id, temp);
            }

            _reader.Close();
        }

        catch
        {
            _reader?.Close();
            Debug.Log("Fatal Npc Reader Error");
        }

        // This is set even when a file failed, so a later call will not retry.
        _Loaded = true;
    }
}
