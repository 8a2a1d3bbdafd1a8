using UnityEngine;

/// <summary>
/// The map screen: explored tiles coloured by terrain and town state.
/// </summary>
public class MapScreenManager : MonoBehaviour
{
    protected static MapScreenManager _mapScreenManager;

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
    }

    public void SetDefault()
    {
    }

    public void SetMapColour(int x, int y, Color colour)
    {
    }

    public void SetMapColours(int x, int y, int width, int height, Color[] colours)
    {
    }

    public void ApplyMap()
    {
    }

    public void ToggleMap()
    {
    }

    public void MoveMap(Vector2 direction)
    {
    }

    public void ZoomMap(float zoom)
    {
    }

    public void ToggleMute()
    {
    }
}
