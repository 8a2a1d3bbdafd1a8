/*
 * Runs one settlement on the map: it holds a SettlementData record, reacts to EventManager
 * broadcasts and writes changes back through MapHolder.SaveSettlement. SetData must run first. It
 * either restores a saved record or copies fresh data and rolls advisors into empty stalls. On
 * each NPC action the settlement spawns or removes its troops by distance and war state, and it
 * tells the menu when the player stands on it. Stock is read and reduced through GetStock and
 * SetStock, which Tribute and Supplies share, and CheckSupplies refills the stalls once enough
 * days have passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Settlement : MonoBehaviour
{
    public SettlementData _SettlementData;
    /// <summary>
    /// Reads and writes the rep stored in the record. Any positive assignment raises the befriend
    /// and ally notifications before storing; zero or negative values are stored silently. Setting
    /// 5 fires both, setting 0 fires neither.
    /// </summary>
    public int _TownRep
    {
        get { return _SettlementData.rep; }
        set
        {
            if(value > 0)
            {
                EventManager.Instance().NotifyBefriend();
                EventManager.Instance().NotifyAlly();
            }
            _SettlementData.rep = value;
        }
    }
    public bool _Visited;
    /// <summary>
    /// Combatant count of the defender troop, set in SetData. Troops deploy only while it is above
    /// zero, and CheckWar compares the caravan's combatants with twice this value.
    /// </summary>
    protected int _DefenderNum;
    protected bool inTown;
    [SerializeField] protected GameObject _AdvisorTemplate;
    /// <summary>
    /// Spawned troop movers owned by this settlement, filled on deploy and emptied when the player
    /// moves away.
    /// </summary>
    protected List<WildAnimalMovement> _Troops = new List<WildAnimalMovement>();
    public bool _TroopsDeployed;
    /// <summary>
    /// Days a changed stock may wait before CheckSupplies refills it.
    /// </summary>
    public int _SupplyLength;
    protected bool _NeedsSupplies;
    /// <summary>
    /// Half-width of the square around the settlement in which the player counts as standing on it.
    /// </summary>
    protected float threshold = 0.25F;
    /// <summary>
    /// Portrait names of advisors spawned here, so AddAdvisor never places two with the same
    /// portrait.
    /// </summary>
    protected List<string> portraits = new List<string>();

    /// <summary>
    /// Paired with OnDisable and OnDestroy, which remove the same five handlers.
    /// </summary>
    private void OnEnable()
    {
        EventManager.Instance().onNpcAction += OnNpcAction;
        EventManager.Instance().onDeclareWar += OnDeclareWar;
        EventManager.Instance().onDeclarePeace += OnDeclarePeace;
        EventManager.Instance().onNpcInaction += OnNpcInaction;
        EventManager.Instance().onSettlementReset += OnSettlementReset;
    }
    private void OnDisable()
    {
        EventManager.Instance().onNpcAction -= OnNpcAction;
        EventManager.Instance().onDeclareWar -= OnDeclareWar;
        EventManager.Instance().onDeclarePeace -= OnDeclarePeace;
        EventManager.Instance().onNpcInaction -= OnNpcInaction;
        EventManager.Instance().onSettlementReset -= OnSettlementReset;
    }
    protected Vector3 Pos
    {
        get { return transform.position; }
    }
    void Start()
    {
        inTown = false;
    }
    /// <summary>
    /// Ranks the sum of town rep and the caravan's rep with this culture into bands, each with a
    /// captured and an uncaptured label, then appends the settlement type. Example: town 50 and
    /// culture -200 give -150, which falls in the -100 band and yields "Hostile " plus the type, or
    /// "Captured " if captured. Sums from -99 to 99 keep the default label.
    /// </summary>
    public string GetRep()
    {
        string settlementStatus = (_SettlementData.captured ? "Captured " : "Neutral ");
        int cultureRep = CaravanInventoryManager.Instance().GetRep(_SettlementData.culture);

        if(_TownRep + cultureRep <= -1000)
        {
            settlementStatus = (_SettlementData.captured ? "Rebellious " : "Enemy ");
        }
        else if(_TownRep + cultureRep <= -100)
        {
            settlementStatus = (_SettlementData.captured ? "Captured " : "Hostile ");
        }
        else if (_TownRep + cultureRep >= 1000)
        {
            settlementStatus = (_SettlementData.captured ? "Steadfast " : "Allied ");
        }
        else if (_TownRep + cultureRep >= 100)
        {
            settlementStatus = (_SettlementData.captured ? "Loyal " : "Friendly ");
        }
        return settlementStatus + _SettlementData.type;
    }
    #region Advance Day 
    /// <summary>
    /// Flags war only for settlements of the named culture and saves the record at once.
    /// </summary>
    protected void OnDeclareWar(string culture)
    {
        if (_SettlementData.culture == culture)
        {
            _SettlementData.atWar = true;
            //Saving current state of settlement
            MapHolder.Instance().SaveSettlement(_SettlementData);
        }
    }
    protected void OnDeclarePeace(string culture)
    {
        if (_SettlementData.culture == culture)
        {
            _SettlementData.atWar = false;
            //Saving current state of settlement
            MapHolder.Instance().SaveSettlement(_SettlementData);
        }
    }
    /// <summary>
    /// Three independent conditions each mean war, checked in order: combined rep of -100 or lower,
    /// a war flag on the record, or a caravan at least twice the defender count (10 defenders face
    /// war from 20 combatants). A settlement with no culture logs an error and is never at war.
    /// </summary>
    protected bool CheckWar()
    {
        if(_SettlementData.culture == string.Empty)
        {
            Debug.LogError("No Culture defined for " + name);
            return false;
        }
        if (_TownRep + CaravanInventoryManager.Instance().GetRep(_SettlementData.culture) <= -100)
        {
            return true;
        }
        //If settlement got declared war on by it's culture
        if (_SettlementData.atWar) 
        {
            return true;
        }
        //If company unit number twice as big as number of defenders
        if(CaravanInventoryManager.Instance().GetCombatants() >= _DefenderNum * 2)
        {
            return true;
        }
        //Otherwise no war since no enemy
        return false;
    }
    /// <summary>
    /// Within 5 units of the player and not captured, it spawns the attacker and defender troops
    /// once, provided defenders exist and CheckWar holds. Outside that range, or once captured, it
    /// removes every deployed troop. It then checks whether the player stands on the settlement.
    /// </summary>
    protected void OnNpcAction()
    {
        if (GetComponent<LookAtPlayer>().GetDistance() <= 5f && !_SettlementData.captured)
        {
            if (!_TroopsDeployed && _DefenderNum > 0 && CheckWar())
            {
                GameObject troop = null;
                if (_SettlementData.attacker != string.Empty && _SettlementData.attacker != null)
                {
                    troop = NpcManager.Instance().SpawnTroop(MapLoader.Instance()._TroopData[_SettlementData.attacker], new Vector2(Pos.x, Pos.z));
                    // Each troop is tied back to this settlement through ArmyManager._Home; either
                    // side may be absent.
                    troop.GetComponent<ArmyManager>()._Home = this;
                    _Troops.Add(troop.GetComponent<WildAnimalMovement>());
                }
               
                if (_SettlementData.defender != string.Empty && _SettlementData.defender != null)
                {
                    troop = NpcManager.Instance().SpawnTroop(MapLoader.Instance()._TroopData[_SettlementData.defender], new Vector2(Pos.x, Pos.z));
                    troop.GetComponent<ArmyManager>()._Home = this;
                    _Troops.Add(troop.GetComponent<WildAnimalMovement>());
                }
                // Set even when neither troop id is given, so the spawn check does not repeat
                // until the troops are recalled.
                _TroopsDeployed = true;
            }
        }
        else
        {
            if(_TroopsDeployed)
            {
                _TroopsDeployed = false;
                // Walks backwards so RemoveAt does not shift entries still to be visited. Troops
                // already destroyed are dropped from the list without a RemoveNPC call.
                for (int i = _Troops.Count - 1; i >= 0; i --)
                {
                    if(_Troops[i] == null)
                    {
                        _Troops.RemoveAt(i);
                        continue;
                    }
                    NpcManager.Instance().RemoveNPC(_Troops[i].GetComponent<WildAnimalMovement>());
                    _Troops.RemoveAt(i);
                }
            }
        }
        Vector3 playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Inside the square the enter notification is sent on every NPC action, and the early
        // return keeps inTown true.
        if (CheckCoords(playerPos.x, Pos.x))
        {
            if (CheckCoords(playerPos.z, Pos.z))
            {
                inTown = true;
                //Send information to the town menu here
                EventManager.Instance().NotifyEnterSettlement(_SettlementData.stalls,gameObject);
                return;
            }
        }
        // Leaving sends the exit notification only when MapHolder no longer reports being on a
        // settlement. Otherwise the flag is cleared without one.
        if (inTown && !MapHolder.Instance().OnSettlement())
        {
            inTown = false;
            EventManager.Instance().NotifyExitSettlement();
        }
        else if(inTown && MapHolder.Instance().OnSettlement())
        {
            inTown = false;
        }
    }
    /// <summary>
    /// Inclusive window test: with value 10 and the 0.25 threshold, 10.25 passes and 10.3 fails.
    /// </summary>
    protected bool CheckCoords(float target, float value)
    {
        if (target <= value + threshold && target >= value - threshold)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only a settlement whose stock changed since its last refill, marked by a day above 0, checks
    /// for a restock.
    /// </summary>
    protected void OnNpcInaction()
    {
        if (_SettlementData.day > 0)
        {
            CheckSupplies();
        }
    }
    /// <summary>
    /// Moves a share of tribute times multi of each good into the caravan, rounded up from the
    /// stall's stock before taking. Example: 40 Silk with tribute 0.1 and multi 1.5 gives ceil(6) =
    /// 6 to the caravan and leaves 34. Silk and Silver are taken first; Spices and Wool only when
    /// both of those then read zero. The record is saved at the end.
    /// </summary>
    public void Tribute(float multi)
    {
        int quantity = GetStock("Silk");
        if (quantity > 0)
        {
            CaravanInventoryManager.Instance().Inc("Silk", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
            // SetStock subtracts its amount: the stall loses what was taken when it holds that
            // much, else nothing.
            if (GetStock("Silk") >= Mathf.CeilToInt(quantity * _SettlementData.tribute * multi))
            {
                SetStock("Silk", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
            }
            else
            {
                SetStock("Silk", 0);
            }
        }
        quantity = GetStock("Silver");
        if (quantity > 0)
        {
            CaravanInventoryManager.Instance().Inc("Silver", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
            if (GetStock("Silver") >= Mathf.CeilToInt(quantity * _SettlementData.tribute * multi))
            {
                SetStock("Silver", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
            }
            else
            {
                SetStock("Silver", 0);
            }
        }
        // GetStock returns 0 for missing stalls, so a town with neither Silver nor Silk stalls
        // always yields its Spices and Wool.
        if (GetStock("Silver") + GetStock("Silk") == 0)
        {
            quantity = GetStock("Spices");
            if (quantity > 0)
            {
                CaravanInventoryManager.Instance().Inc("Spices", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
                if (GetStock("Spices") >= Mathf.CeilToInt(quantity * _SettlementData.tribute * multi))
                {
                    SetStock("Spices", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
                }
                else
                {
                    SetStock("Spices", 0);
                }
            }
            quantity = GetStock("Wool");
            if (quantity > 0)
            {
                CaravanInventoryManager.Instance().Inc("Wool", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
                if (GetStock("Wool") >= Mathf.CeilToInt(quantity * _SettlementData.tribute * multi))
                {
                    SetStock("Wool", Mathf.CeilToInt(quantity * _SettlementData.tribute * multi));
                }
                else
                {
                    SetStock("Wool", 0);
                }
            }
        }
        //Saving current state of settlement
        MapHolder.Instance().SaveSettlement(_SettlementData);
    }
    /// <summary>
    /// Takes ceil(stock × supplies × multi) Provisions into the caravan and subtracts the same
    /// amount from the stall, floored at zero by SetStock. For example, 20 Provisions with supplies
    /// 0.5 and multi 1 move 10.
    /// </summary>
    public void Supplies(float multi)
    {
        int quantity = GetStock("Provisions");
        if (quantity > 0)
        {
            CaravanInventoryManager.Instance().Inc("Provisions", Mathf.CeilToInt(quantity * _SettlementData.supplies * multi));
            SetStock("Provisions", Mathf.CeilToInt(quantity * _SettlementData.supplies * multi));
        }
        //Saving current state of settlement
        MapHolder.Instance().SaveSettlement(_SettlementData);
    }
    /// <summary>
    /// Marks the record captured and not rebelling, shows a banner in the culture of
    /// AdvisorManager's first advisor, saves and broadcasts the capture. SetData and
    /// OnSettlementReset also call it to restore a saved capture, so those paths broadcast again.
    /// </summary>
    public void Captured()
    {
        _SettlementData.captured = true;
        _SettlementData.rebelling = false;
        GetComponent<LookAtPlayer>()._Bannered = true;
        GetComponent<LookAtPlayer>().SetBanner(AdvisorManager.Instance().advisors[0].advisorCulture.ToString());
        //Saving current state of settlement
        MapHolder.Instance().SaveSettlement(_SettlementData);
        EventManager.Instance().NotifyCapture();
    }
    /// <summary>
    /// Only hides the banner; this method leaves the record's flags untouched.
    /// </summary>
    public void Rebel()
    {
        GetComponent<LookAtPlayer>()._Bannered = false;
    }
    /// <summary>
    /// Matches stalls by exact type name.
    /// </summary>
    public bool ContainsStock(string item)
    {
        for (int i = 0; i < _SettlementData.stalls.Count; i++)
        {
            if (_SettlementData.stalls[i].type == item)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first matching stall's stock, or 0 when the type has no stall, so a missing
    /// stall and an empty stall read the same.
    /// </summary>
    public int GetStock(string item)
    {
        for (int i = 0; i < _SettlementData.stalls.Count; i++)
        {
            if (_SettlementData.stalls[i].type == item)
            {
                return _SettlementData.stalls[i].stock;
            }
        }
        return 0;
    }
    /// <summary>
    /// Subtracts amount from every stall of that type, floored at zero: stock 3 with amount 5
    /// becomes 0. Stall is a struct, so the list slot is replaced with a new value rather than
    /// edited in place.
    /// </summary>
    public void SetStock(string item, int amount)
    {
        for (int i = 0; i < _SettlementData.stalls.Count; i++)
        {
            if (_SettlementData.stalls[i].type == item)
            {
                _SettlementData.stalls[i] = new SettlementData.Stall(_SettlementData.stalls[i].type, Mathf.Clamp(_SettlementData.stalls[i].stock - amount, 0, _SettlementData.stalls[i].stock + amount));
            }
        }
        // The first change after a restock records the day so CheckSupplies can restock later;
        // the first day counts as 1, since 0 means fully stocked.
        if(_SettlementData.day <= 0)
        {
            _SettlementData.day = Mathf.Max(1, TimeOfDay.Instance()._DaysElapsed);
            _NeedsSupplies = true;
        }
        //Saving current state of settlement
        MapHolder.Instance().SaveSettlement(_SettlementData);
    }

    /// <summary>
    /// Loads the record for this tile. A saved record from MapHolder wins, and its capture banner,
    /// war flag and advisor objects are rebuilt from the stored advisor ids. Otherwise the data is
    /// copied, war is read from the caravan, capture is cleared and advisors are rolled into
    /// stalls. Both paths then set the defender count and may restock.
    /// </summary>
    public void SetData(SettlementData data)
    {
        if (MapHolder.Instance()._VisitedSettlements.ContainsKey(data.id))
        {
            _SettlementData = MapHolder.Instance()._VisitedSettlements[data.id];
            //Re-adjust banner visuals
            if(_SettlementData.captured)
            {
                Captured();
            }
            // Here the war flag is only ever set; a saved flag stays true even if the caravan is
            // no longer at war.
            if(CaravanInventoryManager.Instance().AtWar(_SettlementData.culture))
            {
                _SettlementData.atWar = true;
            }
            for (int i = 0; i < _SettlementData.stalls.Count; i++)
            {
                //Spawn logic
                //Transform it into an advisor
                if (_SettlementData.stalls[i].type == "Advisor")
                {
                    GameObject temp = Instantiate(_AdvisorTemplate, transform.position, Quaternion.identity, transform);
                    AdvisorStatus ad = temp.GetComponent<AdvisorStatus>();
                    AdvisorReader.Instance().GetAdvisor(_SettlementData.stalls[i].advisor, ad);
                    temp.name = ad.advisorName;
                }
            }
        }
        else
        {
            _SettlementData = data;
            // A new list, so later stall edits do not change the list held by the caller's data.
            _SettlementData.stalls = new List<SettlementData.Stall>(data.stalls);
            // A reused tile drops the portraits of the town it showed before.
            portraits.Clear();
            _SettlementData.atWar = CaravanInventoryManager.Instance().AtWar(_SettlementData.culture);
            GetComponent<LookAtPlayer>()._Bannered = false;
            _SettlementData.captured = false;
            // This local shadows the 0.25 field, so CheckCoords keeps its own window. It scales
            // the hire chance: with hire 0.2 the first roll succeeds 60% of the time, after one
            // hire 40%, then 20% for every later one, since each success lowers it by 1 down to 1.
            float threshold = 3.0F;
            if (_SettlementData.hire > 0)
            {
                int advisorIndex = 0;
                for (int i = 0; i < _SettlementData.stalls.Count; i++)
                {
                    // Only empty stalls and stalls already typed Advisor are rolled; a failed roll
                    // empties the stall.
                    if (_SettlementData.stalls[i].type != string.Empty)
                    {
                        if (_SettlementData.stalls[i].type != "Advisor")
                        {
                            continue;
                        }
                    }
                    float num = Random.Range(0f, 1f);
                    if (num < _SettlementData.hire * threshold)
                    {
                        int id = AddAdvisor();
                        if (id >= 0)
                        {
                            //Can buy any advisor
                            _SettlementData.stalls[i] = new SettlementData.Stall("Advisor", advisorIndex, id);
                            // Counts hired advisors in order. The count is stored as the stall's
                            // stock, the position that RemoveAdvisor later compacts.
                            advisorIndex ++;
                            threshold = Mathf.Clamp(threshold - 1.0F, 1, 3);
                        }
                    }
                    else
                    {
                        _SettlementData.stalls[i] = new SettlementData.Stall(string.Empty, 0);
                    }
                }
            }
        }
        // The defender count comes from the troop table's CombatantNum; without a defender the
        // count is left unchanged.
        if (_SettlementData.defender != string.Empty)
        {
            _DefenderNum = MapLoader.Instance()._TroopData[_SettlementData.defender].CombatantNum;
        }
        // A record saved with pending changes may already be due for a refill when loaded.
        if (_SettlementData.day > 0)
        {
            CheckSupplies();
        }
    }
    /// <summary>
    /// Uses the same rep bands as GetRep: -150 gives 1.25, 500 gives 0.97, -1000 or lower gives 2,
    /// 1000 or higher gives 0.95, and anything from -99 to 99 gives 1.
    /// </summary>
    public float GetRepMultiplier()
    {
        int status = _TownRep + CaravanInventoryManager.Instance().GetRep(_SettlementData.culture);
        float returnMulti = 1f;
        if (status <= -1000)
        {
            //Enemy Lose rep per trade
            //Towns will be hostile to you
            returnMulti = 2f;
        }
        else if ( status <= -100)
        {
            //Hostile +25% prices on trades
            returnMulti = 1.25f;
        }
        else if (status >= 1000)
        {
            //Allied -> -5% Prices
            returnMulti = 0.95f;
        }
        else if (status >= 100)
        {

            //Friendly -> -3% Prices
            returnMulti = 0.97f;
        }
        return returnMulti;
    }
    /// <summary>
    /// Spawns an advisor under the settlement, lets AdvisorManager fill it and returns its id. Any
    /// exception along the way is logged and returns -1, and callers then leave the stall as it
    /// was.
    /// </summary>
    protected int AddAdvisor()
    {
        try
        {
            GameObject temp = Instantiate(_AdvisorTemplate, transform.position, Quaternion.identity, transform);
            AdvisorStatus ad = temp.GetComponent<AdvisorStatus>();
            AdvisorManager.Instance().GetAdvisor(ad);
            // Rerolls until the portrait is unused among this town's advisors.
            while (portraits.Contains(ad.portrait.name))
            {
                AdvisorManager.Instance().GetAdvisor(ad);
            }
            temp.name = ad.advisorName;
            portraits.Add(ad.portrait.name);
            return ad.id;
        }
        catch
        {
            Debug.LogError("Unable to get Advisor");
            return -1;
        }
    }
    /// <summary>
    /// Empties the Advisor stall whose position matches index and moves every later position down
    /// one, so positions stay contiguous. With advisors at 0, 1 and 2, removing 1 empties that
    /// stall and renumbers 2 to 1. Only stalls from index 3 on are searched, and each changed stall
    /// is refreshed in the roster menu before the record is saved.
    /// </summary>
    public void RemoveAdvisor(int index)
    {
        for (int i = 3; i < _SettlementData.stalls.Count; i++)
        {
            if (_SettlementData.stalls[i].type == "Advisor")
            {
                if (_SettlementData.stalls[i].stock == index)
                {
                    _SettlementData.stalls[i] = new SettlementData.Stall(string.Empty, 0);
                    RosterMenu.Instance().RefreshStall(i);
                }
                else if (_SettlementData.stalls[i].stock > index)
                {
                    _SettlementData.stalls[i] = new SettlementData.Stall(_SettlementData.stalls[i].type, _SettlementData.stalls[i].stock - 1, _SettlementData.stalls[i].advisor);
                    RosterMenu.Instance().RefreshStall(i);
                }
            }
        }
        MapHolder.Instance().SaveSettlement(_SettlementData);
    }
    /// <summary>
    /// Counts and narrates only the first visit of this instance; the narrator key is the first
    /// eight characters of the id.
    /// </summary>
    public void PlayNarration()
    {
        if(!_Visited)
        {
            MapHolder.Instance()._SettlementsVisited++;
            AudioManager.Instance().PlayNarrator(_SettlementData.id.Substring(0,8),0f);
            _Visited = true;
        }
    }
    /// <summary>
    /// Refills once more than _SupplyLength days have passed since the first change. Example: day 4
    /// with length 3 refills on day 8 (4 &gt; 3) but not on day 7. Advisors are rerolled at the
    /// plain hire chance, without SetData's scaling. Day returns to 0 so the next SetStock records
    /// a new start.
    /// </summary>
    protected void CheckSupplies()
    {
        //Freshen up the goods in the inventory every so often
        if (TimeOfDay.Instance()._DaysElapsed - _SettlementData.day > _SupplyLength)
        {
            SettlementData temp = MapLoader.Instance()._SettlementData[_SettlementData.id];
            // The stall list is copied from the loaded data, so later edits leave MapLoader's entry
            // full for the next restock.
            _SettlementData.stalls = new List<SettlementData.Stall>(temp.stalls);
            if (_SettlementData.hire > 0)
            {
                // The old advisors are replaced, so their portraits are free again.
                portraits.Clear();
                int advisorIndex = 0;
                for (int i = 0; i < _SettlementData.stalls.Count; i++)
                {
                    if (_SettlementData.stalls[i].type != string.Empty)
                    {
                        if (_SettlementData.stalls[i].type != "Advisor")
                        {
                            continue;
                        }
                    }
                    float num = Random.Range(0f, 1f);
                    if (num < _SettlementData.hire)
                    {
                        int id = AddAdvisor();
                        if (id >= 0)
                        {
                            //Can buy any advisor
                            _SettlementData.stalls[i] = new SettlementData.Stall("Advisor", advisorIndex, id);
                            advisorIndex++;
                        }
                    }
                    else
                    {
                        _SettlementData.stalls[i] = new SettlementData.Stall(string.Empty, 0);
                    }
                }
            }
            _SettlementData.day = 0;
        }
    }
    #endregion
    //Exposing variable hidden under setclass
    public float GetPrice(string type)
    {
        // An unknown type name returns 0.
        switch(type)
        {
            case "Provisions":
                return _SettlementData.provisions;
            case "Silver":
                return _SettlementData.silver;
            case "Silk":
                return _SettlementData.silk;
            case "Wool":
                return _SettlementData.wool;
            case "Spices":
                return _SettlementData.spices;
            case "Horses":
                return _SettlementData.horses;
            case "Camels":
                return _SettlementData.camels;
            case "Oxen":
                return _SettlementData.oxen;
            case "Sheep":
                return _SettlementData.sheep;
            case "Goats":
                return _SettlementData.goats;
            default:
                return 0f;
        }
    }
    /// <summary>
    /// Reloads the saved record if one exists, then restores a capture banner or hides the banner
    /// of a rebelling town. Settlements never saved keep their current data.
    /// </summary>
    protected void OnSettlementReset()
    {
        if(MapHolder.Instance()._VisitedSettlements.ContainsKey(_SettlementData.id))
        {
            _SettlementData = MapHolder.Instance()._VisitedSettlements[_SettlementData.id];
            if(_SettlementData.captured)
            {
                Captured();
            }
            else if (_SettlementData.rebelling)
            {
                Rebel();
            }
        }
    }
    private void OnDestroy()
    {
        // Repeats OnDisable's unsubscriptions on destruction.
        EventManager.Instance().onNpcAction -= OnNpcAction;
        EventManager.Instance().onDeclareWar -= OnDeclareWar;
        EventManager.Instance().onDeclarePeace -= OnDeclarePeace;
        EventManager.Instance().onNpcInaction -= OnNpcInaction;
        EventManager.Instance().onSettlementReset -= OnSettlementReset;
    }
}
