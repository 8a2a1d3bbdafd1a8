using UnityEngine;

/// <summary>
/// Shows the storm that rises at nightfall and hides it again at dawn.
/// </summary>
public class StormManager : MonoBehaviour
{
    protected static StormManager _stormManager;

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
    }

    public void Deactivate()
    {
    }
}
