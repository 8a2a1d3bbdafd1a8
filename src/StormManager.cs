using UnityEngine;

/// <summary>
/// Shows the storm that rises at nightfall and hides it again at dawn.
/// </summary>
public class StormManager : MonoBehaviour
{
    protected static StormManager _stormManager;

    /// <summary>
    /// The storm effects, each named after the storm that Activate names ("Sand", "Rain").
    /// </summary>
    [SerializeField] protected GameObject[] _Storms;

    public static StormManager Instance()
    {
        return _stormManager;
    }

    private void Awake()
    {
        if (_stormManager == null)
        {
            _stormManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Activate(string storm)
    {
        foreach (GameObject s in _Storms)
        {
            if (s.name == storm)
            {
                s.SetActive(true);
            }
        }
    }

    public void Deactivate()
    {
        foreach (GameObject s in _Storms)
        {
            s.SetActive(false);
        }
    }
}
