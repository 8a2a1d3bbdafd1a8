/*
 * Keeps a texture with one pixel per map tile, and every pixel starts in the unexplored colour.
 * Other code paints tiles through SetMapColour or SetMapColours. Those writes only reach the
 * screen after ApplyMap, which ToggleMap also calls when opening. Opening also counts explored
 * pixels and centres the view on the caravan. MoveMap and ZoomMap then change the view by frame
 * time, and each change goes through ShowView, which places the image and rewrites the status
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map screen: explored tiles coloured by terrain and town state.
/// </summary>
public class MapScreenManager : MonoBehaviour
{
    protected static MapScreenManager _mapScreenManager;

    [SerializeField] protected Canvas _MapCanvas;
    [SerializeField] protected RawImage _MapImage;
    [SerializeField] protected Text _MapText;
    [SerializeField] protected Color _Unexplored;
    [SerializeField] protected float _PanSpeed;
    [SerializeField] protected float _ZoomSpeed;
    [SerializeField] protected float _MaxZoom;

    protected Texture2D _Map;
    protected Vector2 _View;
    protected float _Zoom = 1;
    protected int _Explored;

    public static MapScreenManager Instance()
    {
        return _mapScreenManager;
    }

    private void Awake()
    {
        if (_mapScreenManager == null)
        {
            _mapScreenManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // The texture is sized from MapHolder.xy rounded to whole tiles, so MapHolder.Instance()
        // must already be set when this Awake runs.
        _Map = new Texture2D(Mathf.RoundToInt(MapHolder.Instance().xy.x), Mathf.RoundToInt(MapHolder.Instance().xy.y));
        _MapImage.texture = _Map;
        SetDefault();
    }

    public void SetDefault()
    {
        for (int y = 0; y < _Map.height; y++)
        {
            for (int x = 0; x < _Map.width; x++)
            {
                // SetPixel changes only the texture's memory copy. The ApplyMap below is what
                // makes the unexplored fill visible.
                _Map.SetPixel(x, y, _Unexplored);
            }
        }
        ApplyMap();
    }

    public void SetMapColour(int x, int y, Color colour)
    {
        // Tiles outside the texture are ignored without any message, so callers may pass blocks
        // that overhang the map edge.
        if (x >= 0 && x < _Map.width && y >= 0 && y < _Map.height)
        {
            _Map.SetPixel(x, y, colour);
        }
    }

    /// <summary>
    /// Writes a block of width by height colours, row by row from (x, y); colours past the texture are dropped.
    /// </summary>
    public void SetMapColours(int x, int y, int width, int height, Color[] colours)
    {
        // Stops at whichever is shorter, the array or width * height. For example, with x 10, y 5
        // and width 3, colour 4 goes to (10 + 1, 5 + 1), which is (11, 6).
        for (int i = 0; i < colours.Length && i < width * height; i++)
        {
            SetMapColour(x + i % width, y + i / width, colours[i]);
        }
    }

    public void ApplyMap()
    {
        _Map.Apply();
    }

    /// <summary>
    /// Opening centres the view on the caravan.
    /// </summary>
    public void ToggleMap()
    {
        // Pixels painted while the map was closed only show after this ApplyMap.
        _MapCanvas.enabled = !_MapCanvas.enabled;
        if (_MapCanvas.enabled)
        {
            ApplyMap();
            // Explored tiles are counted only on opening, so the count in the text stays fixed
            // while the player pans or zooms.
            _Explored = Explored();
            _View = MapHolder.Instance().GetPlayerPos();
            ShowView();
        }
        EventManager.Instance().NotifyMapToggle(_MapCanvas.enabled);
    }

    public void MoveMap(Vector2 direction)
    {
        // Dividing by _Zoom keeps panning steady on screen: at zoom 2 the view crosses half as
        // many tiles per second as at zoom 1.
        _View += direction * (_PanSpeed / _Zoom * Time.deltaTime);
        ShowView();
    }

    public void ZoomMap(float zoom)
    {
        // With _ZoomSpeed 2 and a frame of 0.1 seconds, a zoom input of 1 adds 0.2. The result is
        // held between 1 and _MaxZoom.
        _Zoom = Mathf.Clamp(_Zoom + zoom * _ZoomSpeed * Time.deltaTime, 1, _MaxZoom);
        ShowView();
    }

    public void ToggleMute()
    {
        // Any volume above 0 drops to 0, and 0 goes back to 1. ShowView only refreshes the sound
        // state in the text.
        AudioListener.volume = AudioListener.volume > 0 ? 0 : 1;
        ShowView();
    }

    /// <summary>
    /// Keeps the view on the map and moves the map image so that the view's tile is at the screen's centre.
    /// </summary>
    protected void ShowView()
    {
        // Clamping keeps the view on a real tile, from 0 to width - 1 and 0 to height - 1, however
        // far MoveMap pushed it.
        _View = new Vector2(Mathf.Clamp(_View.x, 0, _Map.width - 1), Mathf.Clamp(_View.y, 0, _Map.height - 1));
        _MapImage.transform.localScale = Vector3.one * _Zoom;
        // For example, with a map 100 tiles wide, view x 30 and zoom 2, the image x becomes (50 -
        // 30) * 2 = 40.
        _MapImage.transform.localPosition = new Vector3(_Map.width / 2f - _View.x, _Map.height / 2f - _View.y, 0) * _Zoom;
        _MapText.text = "Map at (" + Mathf.RoundToInt(_View.x) + ", " + Mathf.RoundToInt(_View.y) + "), zoom " + _Zoom.ToString("0.0")
            + "x, " + _Explored + " tiles explored, sound " + (AudioListener.volume > 0 ? "on" : "off");
    }

    protected int Explored()
    {
        int count = 0;
        for (int y = 0; y < _Map.height; y++)
        {
            for (int x = 0; x < _Map.width; x++)
            {
                // Any pixel whose colour differs from _Unexplored counts. A tile painted in that
                // same colour is therefore not counted.
                if (_Map.GetPixel(x, y) != _Unexplored)
                {
                    count++;
                }
            }
        }
        return count;
    }
}
