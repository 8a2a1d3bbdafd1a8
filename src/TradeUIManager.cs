using UnityEngine;

/// <summary>
/// The on-screen notices and the trade screen.
/// </summary>
public class TradeUIManager : MonoBehaviour
{
    public enum Goods { None, Silver, Provisions, Silk, Spices, Wool, Sheep, Goats, Camels, Horses, Oxen, Guards }

    protected static TradeUIManager _tradeUIManager;
    [HideInInspector]
    public bool _NotesOn;

    public static TradeUIManager Instance()
    {
        return _tradeUIManager;
    }

    private void Awake()
    {
        if (_tradeUIManager == null)
        {
            _tradeUIManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void AddNotification(string text, Goods good, Color colour)
    {
    }

    public void NotifyAdvisorEvent(string skill, int advisor, string type)
    {
    }

    public void NotifyEncounter(string name)
    {
    }

    public void OpenTrade(string give, string get, int advisor, bool auction)
    {
    }

    public void ChangeValue(int amount)
    {
    }

    public void AcceptTrade()
    {
    }

    public void CancelTrade()
    {
    }
}
