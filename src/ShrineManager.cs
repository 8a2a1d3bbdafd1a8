/*
 * Runs one shrine tile. SetData takes its type from the first character of the tile and restores
 * any saved record. On each NPC action, if the player stands within 0.25 of the shrine on both
 * axes, the name is shown and a speak event fires, or an error event once the shrine is used.
 * DisableShrine marks it used by storing a day, night clears that day for the three repeatable
 * types, and moving hides the name again. Changes are saved through MapHolder.SaveShrine.
 */
using UnityEngine;

public class ShrineManager : MonoBehaviour
{
    //ShrineType is matched with tileID
    public enum ShrineType
    {
        //Ordered like this to avoid null
        Fire = 1,
        Storm = 2,
        Sun = 3,
        Moon = 4,
        Star = 5,
        Traveller = 6,
        Buddhist = 7,
        Ancestor = 8
    }
    public SettlementData _SettlementData;
    /// <summary>
    /// Parsed from a digit. A first tile character outside 1 to 8 yields a value with no member,
    /// which every switch here ignores.
    /// </summary>
    public ShrineType _Type;
    private Vector3 Pos
    {
        get { return transform.position; }
    }
    //Temporary for Player Position
    private Vector3 _PlayerPos;
    /// <summary>
    /// Half-width of the square in which the player counts as standing on the shrine.
    /// </summary>
    protected float threshold = 0.25F;
    /// <summary>
    /// Whether the shrine name is showing, so OnMovementStart hides it only once.
    /// </summary>
    protected bool nameOn;
    public bool _Visited;

    private void OnEnable()
    {
      EventManager.Instance().onNpcAction += OnNpcAction;
        EventManager.Instance().onAdvanceNight += OnAdvanceNight;
        EventManager.Instance().onMovementStart += OnMovementStart;
    }
    private void OnDisable()
    {
    EventManager.Instance().onNpcAction -= OnNpcAction;
        EventManager.Instance().onAdvanceNight -= OnAdvanceNight;
        EventManager.Instance().onMovementStart -= OnMovementStart;
    }
    void Start()
    {
        _PlayerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
    }
    protected void OnMovementStart()
    {
        if(nameOn)
        {
            nameOn = false;
            RosterMenu.Instance().ShrineName(_SettlementData.name,false);
        }
    }
    /// <summary>
    /// Shows the name. If the shrine has a stored day, it plays a sound and sends the error event
    /// instead of the shrine's own. Otherwise it sends "Shrine" plus the type name, such as
    /// "ShrineSun", and narrates.
    /// </summary>
    private void TriggerShrine()
    {
        RosterMenu.Instance().ShrineName(_SettlementData.name, true);
        nameOn = true;
        if(_SettlementData.day > 0)
        {
            AudioManager.Instance().PlaySound("Bansuri 2", "Encounters");
            EventManager.Instance().NotifySilkSpeakEvent("ErrorShrine");
            return;
        }
        EventManager.Instance().NotifySilkSpeakEvent("Shrine" + _Type.ToString());
        PlayNarration();
    }
    public void DisableShrine()
    {
        //Replenish during day night cycle; day 0 counts as 1, since 0 marks an unused shrine
        _SettlementData.day = Mathf.Max(1, TimeOfDay.Instance()._DaysElapsed);
        MapHolder.Instance().SaveShrine(this);
    }
    /// <summary>
    /// Once-per-game types keep their day, so they stay used; the three repeatable types return to
    /// 0 and are saved.
    /// </summary>
    protected void OnAdvanceNight()
    {
        switch(_Type)
        {
            //Singular use shrines
            case ShrineType.Fire:
            case ShrineType.Storm:
            case ShrineType.Sun:
            case ShrineType.Moon:
            case ShrineType.Star:
                //They won't revert after night pass
                break;
                //Spammable shrines can be used
                //So they will be reset
            case ShrineType.Traveller:
            case ShrineType.Buddhist:
            case ShrineType.Ancestor:
                _SettlementData.day = 0;
                MapHolder.Instance().SaveShrine(this);
                break;
        }

    }
    /// <summary>
    /// True only for a once-per-game type with a stored day. Repeatable types report false even
    /// while used, though TriggerShrine still blocks them until night.
    /// </summary>
    public bool ShrineDisabled
    {
        get
        {
            if (_SettlementData.day > 0)
            {
                switch(_Type)
                {
                    //Other shrines won't refresh
                    //Since their use is limited per game
                    case ShrineType.Fire:
                    case ShrineType.Storm:
                    case ShrineType.Sun:
                    case ShrineType.Moon:
                    case ShrineType.Star:
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Reads the player position on each NPC action and triggers the shrine every time the player
    /// is inside the square.
    /// </summary>
    private void OnNpcAction()
    {
        _PlayerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
        if (CheckCoords(_PlayerPos.x, Pos.x))
        {
            if (CheckCoords(_PlayerPos.z, Pos.z))
            {
                TriggerShrine();
            }
        }
    }
    protected bool CheckCoords(float target, float value)
    {
        if (target <= value + threshold && target >= value - threshold)
        {
            return true;
        }
        return false;
    }
    public void SetData(SettlementData data)
    {
        _SettlementData = data;
       int shrineType;
       // A tile starting with "3" gives Sun; a first character that is not a digit fails to parse
       // and leaves 0.
       int.TryParse(""+ data.tile[0],out shrineType);
       _Type = (ShrineType)shrineType;
        // A saved record replaces the passed data, but the type is always taken from the passed
        // tile.
        if(MapHolder.Instance()._VisitedShrines.ContainsKey(data.id))
        {
            _SettlementData = MapHolder.Instance()._VisitedShrines[data.id];
        }
    }
    /// <summary>
    /// Plays one sound for repeatable types and another for once-per-game types. On the first visit
    /// of this instance it counts the shrine, starts narration keyed by the first eight characters
    /// of the id and saves.
    /// </summary>
    protected void PlayNarration()
    {
        switch (_Type)
        {
            case ShrineType.Traveller:
            case ShrineType.Buddhist:
            case ShrineType.Ancestor:
                AudioManager.Instance().PlaySound("Santur 1", "Encounters");
                break;
            case ShrineType.Fire:
            case ShrineType.Storm:
            case ShrineType.Sun:
            case ShrineType.Moon:
            case ShrineType.Star:
                AudioManager.Instance().PlaySound("Santur 2", "Encounters");
                break;
        }
        if (!_Visited)
        {
            MapHolder.Instance()._ShrinesVisited ++;
            AudioManager.Instance().PlayNarrator(_SettlementData.id.Substring(0, 8), 3f);
            _Visited = true;
            MapHolder.Instance().SaveShrine(this);
        }
    }
    public int GetShrineType()
    {
        return (int)_Type;
    }
    private void OnDestroy()
    {
        EventManager.Instance().onNpcAction -= OnNpcAction;
        EventManager.Instance().onAdvanceNight -= OnAdvanceNight;
        EventManager.Instance().onMovementStart -= OnMovementStart;
    }
}
