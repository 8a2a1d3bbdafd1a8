using UnityEngine;

/// <summary>
/// The win screen, shown when the destiny's task is done.
/// </summary>
public class WinState : MonoBehaviour
{
    protected static WinState _winState;

    public static WinState Instance()
    {
        return _winState;
    }

    private void Awake()
    {
        if (_winState != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _winState = this;
        }
    }

    public void Move()
    {
    }

    public void Trigger()
    {
    }
}
