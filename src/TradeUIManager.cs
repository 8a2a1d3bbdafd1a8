/*
 * Keeps a list of timed on-screen notices and runs the trade screen. AddNotification queues a note
 * only while _NotesOn is set, and Update counts every note down each frame, drops the expired ones
 * and fills the text and icon slots newest first. OpenTrade fixes a price from the town or, at an
 * auction, from the culture's costs, switches input to the menu state and shows the screen.
 * ChangeValue keeps the amount within limits, and AcceptTrade or CancelTrade close the screen and
 * restore the earlier input state. OpenTrade has to run first, because the other trade methods
 * read the town, goods and price that it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen notices and the trade screen.
/// </summary>
public class TradeUIManager : MonoBehaviour
{
    /// <summary>
    /// OpenTrade parses the give and get names against these names, so a good's name must match one
    /// exactly; the numeric value picks its sprite.
    /// </summary>
    public enum Goods { None, Silver, Provisions, Silk, Spices, Wool, Sheep, Goats, Camels, Horses, Oxen, Guards }

    protected static TradeUIManager _tradeUIManager;
    [HideInInspector]
    public bool _NotesOn;

    [SerializeField] protected Text[] _NoteTexts;
    [SerializeField] protected Image[] _NoteIcons;
    [SerializeField] protected Sprite[] _GoodSprites; // indexed by Goods
    /// <summary>
    /// How long a note stays, in seconds; Update subtracts Time.deltaTime from it.
    /// </summary>
    [SerializeField] protected float _NoteTime;
    [SerializeField] protected GameObject _TradeScreen;
    [SerializeField] protected Image _GiveIcon;
    [SerializeField] protected Image _GetIcon;
    [SerializeField] protected Text _GiveText;
    [SerializeField] protected Text _GetText;
    [SerializeField] protected Text _PriceText;

    protected class Note
    {
        public string text;
        public Goods good;
        public Color colour;
        public float time;
    }
    /// <summary>
    /// Oldest note first: AddNotification appends and Update removes the notes whose time has run
    /// out.
    /// </summary>
    protected List<Note> _Notes = new List<Note>();

    protected string _Give;
    protected string _Get;
    protected int _Advisor;
    protected bool _Auction;
    protected int _Amount;
    protected float _Price;
    protected Settlement _Town;
    /// <summary>
    /// Saved by OpenTrade so that CloseTrade can put input back as it was.
    /// </summary>
    protected InputManager.PlayState _PrevState;

    /// <summary>
    /// Silver (or whatever is given) paid for the current amount, rounded up.
    /// </summary>
    protected int Cost
    {
        // For example, 7 bought at a price of 1.5 cost CeilToInt(10.5) = 11.
        get { return Mathf.CeilToInt(_Amount * _Price); }
    }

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

    void Update()
    {
        // Walks backwards so that RemoveAt does not skip the note after the one removed.
        for (int i = _Notes.Count - 1; i >= 0; i--)
        {
            _Notes[i].time -= Time.deltaTime;
            if (_Notes[i].time <= 0)
            {
                _Notes.RemoveAt(i);
            }
        }
        // Newest first: the last note added fills the first slot.
        for (int i = 0; i < _NoteTexts.Length; i++)
        {
            // With notes A, B and C and two slots, slot 0 shows C and slot 1 shows B; slots with
            // no note get empty text and clear colours.
            Note note = i < _Notes.Count ? _Notes[_Notes.Count - 1 - i] : null;
            _NoteTexts[i].text = note != null ? note.text : string.Empty;
            _NoteTexts[i].color = note != null ? note.colour : Color.clear;
            // The good's enum value indexes _GoodSprites, so the array needs an entry for every
            // Goods value, None included.
            _NoteIcons[i].sprite = note != null ? _GoodSprites[(int)note.good] : null;
            _NoteIcons[i].color = note != null ? note.colour : Color.clear;
        }
    }

    public void AddNotification(string text, Goods good, Color colour)
    {
        if (_NotesOn)
        {
            // A notice sent while notes are off is dropped, not kept for later.
            _Notes.Add(new Note { text = text, good = good, colour = colour, time = _NoteTime });
        }
    }

    /// <summary>
    /// Sent before the level rises, so the new level is one above the one held now.
    /// </summary>
    public void NotifyAdvisorEvent(string skill, int advisor, string type)
    {
        // The skill's position in this list picks its level, so the skill must be one of these
        // five names.
        int level = AdvisorManager.Instance().GetAdvisorLevels(advisor)[System.Array.IndexOf(new[] { "Animals", "Battle", "Rituals", "Trade", "Wayfare" }, skill)] + 1;
        AddNotification(AdvisorManager.Instance().advisors[advisor].advisorName + "'s " + skill + " skill rose to level " + level, Goods.None, Color.white);
    }

    public void NotifyEncounter(string name)
    {
        AddNotification("You have encountered " + name, Goods.None, Color.white);
    }

    /// <summary>
    /// Opens the trade screen at the caravan's town: the price is what one of get costs in give.
    /// </summary>
    public void OpenTrade(string give, string get, int advisor, bool auction)
    {
        _Give = give;
        _Get = get;
        _Advisor = advisor;
        _Auction = auction;
        _Amount = 0;
        // The settlement at the caravan's position supplies the stock, prices and reputation for
        // the whole trade.
        _Town = MapHolder.Instance().FindLocation(MapHolder.Instance().GetPlayerPos()).GetComponent<Settlement>();
        if (auction)
        {
            // The town's culture name is parsed into AdvisorStatus.Culture to look up each good's
            // cost at auction.
            int culture = (int)System.Enum.Parse(typeof(AdvisorStatus.Culture), _Town._SettlementData.culture);
            // The float cast keeps the fraction: a get cost of 3 over a give cost of 2 gives 1.5,
            // not 1.
            _Price = (float)CaravanInventoryManager.Instance().GetCost(get, culture) / CaravanInventoryManager.Instance().GetCost(give, culture);
        }
        else
        {
            _Price = _Town.GetPrice(get) / _Town.GetPrice(give);
        }
        // Reputation scales the price in both branches.
        _Price *= _Town.GetRepMultiplier();
        _GiveIcon.sprite = _GoodSprites[(int)System.Enum.Parse(typeof(Goods), give)];
        _GetIcon.sprite = _GoodSprites[(int)System.Enum.Parse(typeof(Goods), get)];
        // Saved before the state changes to Menu below.
        _PrevState = InputManager.Instance().currentState;
        InputManager.Instance().currentState = InputManager.PlayState.Menu;
        _TradeScreen.SetActive(true);
        ShowTrade();
        EventManager.Instance().NotifyTrade();
    }

    protected void ShowTrade()
    {
        _GiveText.text = "Give " + Cost + " " + _Give + " (you have " + CaravanInventoryManager.Instance().GetInventorySize(_Give) + ")";
        // At an auction no stock is shown, because ChangeValue sets no stock limit there.
        _GetText.text = "Get " + _Amount + " " + _Get + (_Auction ? string.Empty : " (in stock " + _Town.GetStock(_Get) + ")");
        _PriceText.text = "Price: " + _Price.ToString("0.##") + " " + _Give + " each";
    }

    /// <summary>
    /// Bounded by the town's stock, by what the caravan holds of the good given and by what it can carry.
    /// </summary>
    public void ChangeValue(int amount)
    {
        // Never below zero; only a town trade is then capped at the stall's stock.
        _Amount = Mathf.Max(_Amount + amount, 0);
        if (!_Auction)
        {
            _Amount = Mathf.Min(_Amount, _Town.GetStock(_Get));
        }
        // Steps down until the caravan holds enough to pay and Carry gives a nonzero result. With
        // 10 silver at 1.5 each, an amount of 8 costs 12 and drops to 7, which costs 11, then to
        // 6, which costs 9 and stays.
        while (_Amount > 0 && (Cost > CaravanInventoryManager.Instance().GetInventorySize(_Give)
            || CaravanInventoryManager.Instance().Carry(_Give, Cost, _Get, _Amount) == 0))
        {
            _Amount--;
        }
        ShowTrade();
    }

    public void AcceptTrade()
    {
        if (_Amount > 0)
        {
            CaravanInventoryManager.Instance().Dec(_Give, Cost);
            CaravanInventoryManager.Instance().Inc(_Get, _Amount);
            // An auction leaves the town's stock alone.
            if (!_Auction)
            {
                _Town.SetStock(_Get, _Amount);
            }
            // The advisor gains Trade experience only when something was actually bought.
            AdvisorManager.Instance().AddExp(_Advisor, "Trade", 1, true);
        }
        // The menus are refreshed even when the amount was zero.
        if (RosterMenu.Instance().IsSettlement())
        {
            RosterMenu.Instance().RefreshStall(RosterMenu.Instance().ang);
        }
        RosterMenu.Instance().RefreshValues();
        CloseTrade();
    }

    public void CancelTrade()
    {
        CloseTrade();
    }

    protected void CloseTrade()
    {
        _TradeScreen.SetActive(false);
        InputManager.Instance().currentState = _PrevState;
        EventManager.Instance().NotifyExitTrade();
    }
}
