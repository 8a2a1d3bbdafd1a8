/*
 * Holds one map tile that is rebuilt from loaded location data, shifted back into a window when
 * the map is rearranged, and asked for its map colour. SetLocationType clears the tile's children
 * and component state, looks the data up in MapLoader, then enables either Settlement or
 * ShrineManager to match the parsed type. OnArrangeMap runs through an EventManager subscription
 * made in Start. It saves visited settlement or shrine data to MapHolder before moving the parent,
 * then paints the cell through MapScreenManager using GetMapColour.
 */
using UnityEngine;

/// <summary>
/// The map block class
/// </summary>
public class Location : MonoBehaviour
{
    /// <summary>
    /// Set from the data's type text, this value decides passability, the floor's sorting order and
    /// which of Settlement or ShrineManager is enabled.
    /// </summary>
    public LocationType _location;


    public int locationType
    {
        get
        {
            return (int)_location;
        }
    }

    public int index;
    public float size;

    /// <summary>
    /// CompareLocationType matches any substring of this text, not only the whole type name.
    /// </summary>
    public string _TerrainType;
    /// <summary>
    /// Copied from the loaded entry and later used as the key into _LocationData in GetMapColour.
    /// </summary>
    public string id;

    public Transform _locationTransform;

    [SerializeField]
    protected SpriteRenderer _renderer;

    protected GameObject floor;
    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so the tile gets no map rearrangement
        // before its first frame.
        EventManager.Instance().onArrangeMap += OnArrangeMap;
    }

    /// <summary>
    /// checks for matching terrain types used for the weighted randomizer
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public int CompareLocationType(string target)
    {
        if (_TerrainType.Contains(target))
            return 1;

        return 0;
    }

    /// <summary>
    /// Assigns unwanted terrain types unpassable
    /// </summary>
    /// <returns></returns>
    public bool Passable()
    {
        switch (_location)
        {
            case LocationType.Mountain:
            case LocationType.Water:
            case LocationType.Wall:
                return false;
            default:
                return true;
        }
    }

    public void SetLocationType(string locationData)
    {
        
        // Every child is queued for destruction; Destroy takes effect at the end of the frame, not
        // at once.
        for(int i = transform.childCount-1; i >=0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        // The parent must have at least two children, since the floor is its child at index 1.
        floor = transform.parent.GetChild(1).gameObject;
        
        int rand;
        int.TryParse(string.Empty + locationData[1], out rand);
        // State left by the tile's previous type is cleared here, before the new data is applied.
        GetComponent<LookAtPlayer>().mountain = false;

        GetComponent<ShrineManager>().enabled = false;
        GetComponent<Settlement>().enabled = false;
        GetComponent<Animator>().enabled = false;
        foreach (AnimatorControllerParameter parameter in GetComponent<Animator>().parameters)
        {
            GetComponent<Animator>().SetBool(parameter.name, false);
        }
        GetComponent<LookAtPlayer>()._Bannered = false;

        _renderer.sprite = null;
        _TerrainType = string.Empty;

        transform.localScale = new Vector3(size, size, size);
        GetComponent<Settlement>()._SettlementData = new SettlementData();
        // The whole locationData string is the lookup key.
        var location = MapLoader.Instance()._LocationData[locationData];
        id = location.id;
        _renderer.sprite = Resources.Load<Sprite>("Sprites/WorldSprites/Landscape/2048/" + location.file);
        _TerrainType += location.type;
        // Enum.Parse throws unless the type text exactly names a LocationType member.
        _location = (LocationType)System.Enum.Parse(typeof(LocationType), location.type);
        floor.GetComponent<SpriteRenderer>().sortingOrder = (int)_location;

        floor.GetComponent<SpriteRenderer>().color = location.color;
        if (location.isAnimated)
        {
            _renderer.GetComponent<Animator>().enabled = true;
            _renderer.GetComponent<Animator>().SetBool(location.animation, true);
            _renderer.GetComponent<Animator>().SetBool("OnScreen", true);
        }
        // Types outside these cases keep both Settlement and ShrineManager disabled from the reset
        // above.
        switch (_location)
        {
            case LocationType.Caravanserai:
            case LocationType.Fortress:
            case LocationType.Town:
            case LocationType.Citadel:
                GetComponent<Settlement>().enabled = true;
                break;
            case LocationType.Shrine:
                GetComponent<ShrineManager>().enabled = true;
                break;
        }

    }
    /// <summary>
    /// Used in conjunction with IEnumMatrix orientate. It ensures that spawned locations will be 
    /// within a room area if looping around corners and odd areas. Will overwrite maps and set default hues.
    /// </summary>
    /// <param name="max"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void OnArrangeMap(int max, Vector2 x, Vector2 y)
    {
        // Each axis is shifted by whole multiples of max until it lies in [x.x, x.y] for X or
        // [y.x, y.y] for Z. With max 30, range (0, 20) and _x -25, ceil(25/30) is 1, so _x becomes
        // 5.
        float _x = transform.parent.position.x;
        float _z = transform.parent.position.z;
        if (_x < x.x)
            _x += max * (Mathf.CeilToInt((x.x - _x)/max));
        else if (_x > x.y)
            _x -= max * (Mathf.CeilToInt((_x - x.y) / max));

        if (_z< y.x)
            _z += max * (Mathf.CeilToInt((y.x - _z) / max));
        else if (_z > y.y)
            _z -= max * (Mathf.CeilToInt((_z - y.y) / max));

        // The target has y 0, so a parent whose y is not 0 is also moved, even when X and Z are
        // already in range.
        if (transform.parent.position.Equals(new Vector3(Mathf.Round( _x), 0, Mathf.Round(_z))) == false)
        {
            // Saving happens before the move, while the tile still holds the data of its old cell.
            if(GetComponent<Settlement>().enabled)
            {
                if(GetComponent<Settlement>()._Visited)
                {
                    MapHolder.Instance().SaveSettlement(GetComponent<Settlement>()._SettlementData );
                }
            }
            else if(GetComponent<ShrineManager>().enabled)
            {
                if (GetComponent<ShrineManager>()._Visited)
                {
                    MapHolder.Instance().SaveShrine(GetComponent<ShrineManager>());
                }
            }

            // Only alpha is set to zero, which hides the sprite and keeps its colour.
            GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, 0.0f);

            transform.parent.position = new Vector3(Mathf.RoundToInt(_x), 0, Mathf.RoundToInt(_z));
            MapHolder.Instance().SetLocation(this.gameObject);
        }
        // The map cell is repainted whether or not the tile moved.
        MapScreenManager.Instance().SetMapColour(Mathf.RoundToInt(_x), Mathf.RoundToInt(_z), GetMapColour());
        GetComponent<LookAtPlayer>().CheckColour();
    }

    /// <summary>
    /// Used to update current Settlement data
    /// </summary>
    /// <param name="data"></param>
    public void SettlementData(SettlementData data)
    {
        // Anything not a shrine goes to Settlement, even types whose Settlement component is
        // disabled.
        if(_location == LocationType.Shrine)
        {
            GetComponent<ShrineManager>().SetData(data);
        }
        else
        {
            GetComponent<Settlement>().SetData(data);
        }
    }

    /// <summary>
    /// Colour index for the map, allows us to paint over a shrine or settlement to indicate it's status
    /// </summary>
    /// <returns></returns>
    public Color GetMapColour()
    {
        // Checks run in order: captured or rebelling, then at war, then disabled shrine. A
        // captured town at war therefore gets the first colour.
        Color c = Color.black;
        Color v = Color.black;

        if(GetComponent<Settlement>().enabled)
        {
            if(GetComponent<Settlement>()._SettlementData.captured || GetComponent<Settlement>()._SettlementData.rebelling)
            {
                if (ColorUtility.TryParseHtmlString("#601a4a", out v))
                {
                    return v;
                }
            }

            if (GetComponent<Settlement>()._SettlementData.atWar)
            {
                if (ColorUtility.TryParseHtmlString("#ee442f", out c))
                {
                    return c;
                }
            }
        }

        if (GetComponent<ShrineManager>().enabled)
        {
            if (GetComponent<ShrineManager>().ShrineDisabled)
            {
                if (ColorUtility.TryParseHtmlString("#601a4a", out v))
                {
                    return v;
                }
            }
        }

        // Without a status colour, the tile's own mapColor is used, looked up by id rather than by
        // the SetLocationType key.
        return MapLoader.Instance()._LocationData[id].mapColor;
    }

    private void OnDestroy()
    {
        EventManager.Instance().onArrangeMap -= OnArrangeMap;
    }
}
