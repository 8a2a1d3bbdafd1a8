/*
 * Moves one map NPC a tile at a time in turns and triggers its encounter when it shares the
 * player's tile. On the NPC-action event the NPC picks a behaviour from its aggression string and
 * its distance to the player. It rolls how many steps to take from caravan speed against its own,
 * plans those steps around blocked or missing tiles, and animates them in a coroutine. Each NPC
 * reports to NpcManager once per turn through CheckPosition; when all have reported, the inaction
 * event snaps positions, removes NPCs flagged dead and runs encounters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildAnimalMovement : MonoBehaviour
{
    public NpcData _NpcData;
    public Vector3 _CurrentPos;
    public bool isMoving;
    protected bool justSpawned = true;
    protected GameObject _Player;
    /// <summary>
    /// Default picks from these offsets with an index of 0 to 3, so the array needs at least four
    /// entries.
    /// </summary>
    [SerializeField] protected Vector3[] direct;
    protected bool canMove;
    /// <summary>
    /// Holds the steps planned this turn; DecideDirection sets it to the steps it kept, and Move
    /// speeds each step up by it.
    /// </summary>
    protected int times;
    protected float _Speed = 5f;
    protected bool triggered;
    /// <summary>
    /// Holds the attack turns left; while this is positive and the player stays in range, Action
    /// keeps attacking whatever the aggression.
    /// </summary>
    protected int turns;
    /// <summary>
    /// This is the map index of the spawn tile, set once in Start; KillNPC records it so that
    /// SpawnNPC skips that tile.
    /// </summary>
    public int index;
    public bool immune;
    /// <summary>
    /// _dead marks an NPC that left the map and _deaded one killed by an encounter or by Dies,
    /// while _moved limits CheckMovement to one report per turn.
    /// </summary>
    protected bool _dead, _deaded, _moved;
    /// <summary>
    /// Counts the actions left before a Delayed NPC turns to Attack.
    /// </summary>
    public int _Delay;
    /// <summary>
    /// Records whether this NPC started the threat music, so the loop starts once and is stopped
    /// when the player leaves range or the NPC is destroyed.
    /// </summary>
    protected bool _Alerted;

    void Start()
    {
        EventManager.Instance().onNpcAction += OnNpcAction;
        EventManager.Instance().onNpcInaction += OnNpcInaction;
        _CurrentPos = transform.position;
        _Player = GameObject.FindGameObjectWithTag("Player");
        NpcManager.Instance().AddNPC(this);
        // Because _moved starts false, this call also counts as a report to NpcManager.
        CheckPosition();
        immune = false;
        index = MapHolder.Instance().GetIndex(new Vector2(_CurrentPos.x, _CurrentPos.z));
    }

    protected void OnNpcAction()
    {    
        // A killed NPC leaves the registry at the start of a turn without acting.
        if(_deaded == true)
        {
            NpcManager.Instance().RemoveNPC(this);
            return;
        }
        Action();
    }

    protected void OnNpcInaction()
    {
        // Snaps to whole tiles after each move so the equality checks against the player position
        // hold; RoundToInt takes a drift of 3.0001 back to 3.
        transform.position = new Vector3(Mathf.RoundToInt(transform.position.x), 0f, Mathf.RoundToInt(transform.position.z));
        _CurrentPos = transform.position;
        // An off-map NPC is removed only here, and a killed one either here or at the next action.
        if(_dead == true || _deaded == true)
        {
            NpcManager.Instance().RemoveNPC(this);
        }
        if(object.Equals(_Player.transform.position, _CurrentPos) && !immune)
        {
            // Default NPCs never start an encounter on the shared tile; they only report for the
            // turn.
            if(_NpcData.aggression != "Default")
            {
                Encounter();
            }
            else{
                CheckPosition();
            }
        }
    }

    public void Action()
    {
        // The range test is a square, so a range of 3 covers every offset up to (3, 3), diagonals
        // included.
        Vector3 _Dest = _Player.transform.position - _CurrentPos;
        // Reset each turn so that CheckPosition reports this NPC only once.
        _moved = false;
        isMoving = true;
        if(Mathf.Abs(_Dest.x) <= _NpcData.range && Mathf.Abs(_Dest.z) <= _NpcData.range)
        {
            // Sharing the tile triggers the encounter directly instead of a move; an immune or
            // Default NPC falls through to the other branches.
            if(Mathf.Approximately(_Dest.x, 0f) && Mathf.Approximately(_Dest.z, 0f) && !immune && _NpcData.aggression != "Default"){
                Debug.Log("Action Trigger");
                Encounter();
            }
            else if(turns > 0)
            {
                Attack();
            }
            else
            {
                switch(_NpcData.aggression)
                {
                    case "Flee":
                        Flee();
                        break;
                    case "Attack":
                        // Attack sets three turns. This call spends one and the next two in-range
                        // actions attack through the turns branch, after which this case sets
                        // three again.
                        turns = 3;
                        if(_Alerted == false)
                        {
                            AudioManager.Instance().ThreatLoopStart(_NpcData.alertTheme);
                            _Alerted = true;
                        }
                        AudioManager.Instance().ThreatLoopVolume(1f);
                        Attack();
                        break;
                    case "Nothing":
                        CheckPosition();
                        break;
                    case "Delayed":
                        CheckPosition();
                        // A delay of 3 counts down 2, 1, 0, so the third action switches the NPC
                        // to Attack.
                        _Delay--;
                        if(_Delay <= 0)
                        {
                            _NpcData.aggression = "Attack";
                        }
                        break;
                    case "Default":
                        Default();
                        break;
                    default:
                        // An unknown aggression logs an error and wanders like Default.
                        Debug.LogError("What even happened here?");
                        Default();
                        break;
                }
            }
        }
        else
        {
            // Out of range the threat music stops, and any aggression other than Nothing or
            // Delayed, Attack and Flee included, wanders through Default.
            if(_Alerted == true)
            {
                AudioManager.Instance().ThreatLoopStop();
                _Alerted = false;
            }
            switch(_NpcData.aggression){
                case "Nothing":
                    CheckPosition();
                    break;
                case "Delayed":
                    CheckPosition();
                    _Delay--;
                    if(_Delay <= 0)
                    {
                        _NpcData.aggression = "Attack";
                    }
                    break;
                default:
                    Default();
                    break;
            }
        }
    }

    protected void Default()
    {
        times = 0;
        // Steps allowed this turn are the ratio of caravan speed to NPC speed, so 1.5 allows up to
        // two steps.
        float _moves = (GameObject.FindGameObjectWithTag("Inventory").GetComponent<CaravanInventoryManager>().GetCaravanSpeed(true)/_NpcData.speed);
        float _moveChance = Random.Range(0f, 1f);
        int _moveVector = 0;
        for(int i = 0; i < Mathf.CeilToInt(_moves); i++)
        {
            canMove = false;
            // One roll serves every step: with 1.5 moves, a roll of 0.4 passes both checks for two
            // steps and 0.7 passes only the first. Only the last random direction is kept, and
            // each step uses it.
            if(_moveChance <= (_moves - i))
            {
                _moveVector = Random.Range(0, 4);
                times++;
            }
        }
        if(times > 0)
        {
            DecideDirection(direct[_moveVector]);
        }
        else
        {
            CheckPosition();
        }
    }

    protected void Flee()
    {
        times = 0;
        float _moves = (GameObject.FindGameObjectWithTag("Inventory").GetComponent<CaravanInventoryManager>().GetCaravanSpeed(true)/_NpcData.speed);
        for(int i = 0; i < Mathf.CeilToInt(_moves); i++)
        {
            canMove = false;
            // Unlike Default, each step rolls on its own, so 1.5 moves gives one step for sure and
            // a second with chance one half.
            float _moveChance = Random.Range(0f, 1f);
            if(_moveChance <= (_moves - i))
            {
                times++;
            }
        }
        if (times > 0)
        {
            // The direction points away from the player, and DecideDirection clamps it to one tile
            // per axis.
            DecideDirection(transform.position - _Player.transform.position);
        }
        else
        {
            CheckPosition();
        }
    }

    public void Attack()
    {
        times = 0;
        // Spends one of the turns set by Action.
        turns--;
        float _moves = (GameObject.FindGameObjectWithTag("Inventory").GetComponent<CaravanInventoryManager>().GetCaravanSpeed(true)/_NpcData.speed);
        for(int i = 0; i < Mathf.CeilToInt(_moves); i++)
        {
            canMove = false;
            float _moveChance = Random.Range(0f, 1f);
            if(_moveChance <= (_moves - i))
            {
                times++;
            }
        }
        if (times > 0)
        {
            DecideDirection(_Player.transform.position - transform.position);
        }
        else
        {
            CheckPosition();
        }
    }

    protected Vector2 AddVectors(Vector2[] v)
    {
        // Sums the steps planned so far, so that each check tests the tile reached after them.
        float x = 0;
        float y = 0;
        foreach(Vector2 c in v)
        {
            x += c.x;
            y += c.y;
        }
        return new Vector2(x, y);
    }

    protected void DecideDirection(Vector3 dir)
    {
        List<Vector2>finalDir = new List<Vector2>();
        for(int i = 0; i < times; i++)
        {
            // Clamping turns an offset of (5, -2) into (1, -1), a diagonal wish, and (0, 4) into
            // (0, 1), straight along the second axis.
            Vector2 _dir = new Vector2(Mathf.Clamp(dir.x, -1f, 1f), Mathf.Clamp(dir.z, -1f, 1f));
            // Straight along the second axis: go straight if open, otherwise sidestep at random
            // when both sides are open or to the open side, otherwise step back, which is added
            // without a tile check.
            if(Mathf.Round(_dir.x) == 0)
            {
                if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, _dir.y)))
                {
                    finalDir.Add(new Vector2(0, _dir.y));
                }
                else if(!CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, _dir.y)))
                {
                    if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(1, 0)) && CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(-1, 0)))
                    {
                        if(GetRandom() == 0)
                        {
                            finalDir.Add(new Vector2(1, 0));
                        }
                        else
                        {
                            finalDir.Add(new Vector2(-1, 0));
                        }
                    }
                    else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(1, 0)))
                    {
                        finalDir.Add(new Vector2(1, 0));
                    }
                    else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(-1, 0)))
                    {
                        finalDir.Add(new Vector2(-1, 0));
                    }
                    else if(!CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(1, 0)) && !CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(-1, 0)))
                    {
                        finalDir.Add(new Vector2(0, -_dir.y));
                    }
                }
            }
            else if(Mathf.Round(_dir.y) == 0)
            {
                if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(_dir.x, 0)))
                {
                    finalDir.Add(new Vector2(_dir.x, 0));
                }
                else if(!CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(_dir.x, 0)))
                {
                    if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, 1)) && CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, -1)))
                    {
                        if(GetRandom() == 0)
                        {
                            finalDir.Add(new Vector2(0, 1));
                        }
                        else
                        {
                            finalDir.Add(new Vector2(0, -1));
                        }
                    }
                    else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, 1)))
                    {
                        finalDir.Add(new Vector2(0, 1));
                    }
                    else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, -1)))
                    {
                        finalDir.Add(new Vector2(0, -1));
                    }
                    else if(!CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, 1)) && !CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, -1)))
                    {
                        finalDir.Add(new Vector2(-_dir.x, 0));
                    }
                }
            }
            else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(_dir.x, 0)) && CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, _dir.y)))
            {
                if(GetRandom() == 0)
                {
                    finalDir.Add(new Vector2(_dir.x, 0));
                }
                else
                {
                    finalDir.Add(new Vector2(0, _dir.y));
                }
            }
            else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(_dir.x, 0)))
            {
                finalDir.Add(new Vector2(_dir.x, 0));
            }
            else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, _dir.y)))
            {
                finalDir.Add(new Vector2(0, _dir.y));
            }
            else if(!CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(_dir.x, 0)) && !CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2 (0, _dir.y)))
            {
                if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(-_dir.x, 0)) && CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, -_dir.y)))
                {
                    if(GetRandom() == 0)
                    {
                        finalDir.Add(new Vector2(-_dir.x, 0));
                    }
                    else
                    {
                        finalDir.Add(new Vector2(0, -_dir.y));
                    }
                }
                else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(-_dir.x, 0)))
                {
                    finalDir.Add(new Vector2(-_dir.x, 0));
                }
                else if(CheckDestination(AddVectors(finalDir.ToArray()) + new Vector2(0, -_dir.y)))
                {
                    finalDir.Add(new Vector2(0, -_dir.y));
                }
            }
        }

        if(finalDir.Count > 0)
        {
            // Steps that found no tile are dropped, so times becomes the real count.
            times = finalDir.Count;
            StartCoroutine(Move(finalDir));
        }
        else
        {
            CheckPosition();
        }
    }

    protected IEnumerator Move(List<Vector2>dir)
    {
        float t = 0f;
        for(int i = 0; i < dir.Count; i++)
        {
            t = 0f;
            while(t < 1f)
            {
                // More steps animate faster: a speed of 5 with two steps gives about 0.1 seconds a
                // step.
                t += Time.deltaTime * _Speed * times;
                transform.position = Vector3.Lerp(_CurrentPos, _CurrentPos + new Vector3(dir[i].x, 0, dir[i].y), t);
                yield return null;
            }
            // Snaps to the target tile after the lerp; CeilToInt leaves whole-number steps
            // unchanged.
            transform.position = _CurrentPos + new Vector3(Mathf.CeilToInt(dir[i].x), 0, Mathf.CeilToInt(dir[i].y));
            _CurrentPos = transform.position;
            // Reaching the player's tile ends the move early and drops the remaining steps.
            if(object.Equals(_Player.transform.position, transform.position)){
                break;
            }
        }
        // The turn is reported only after the animation ends, so the inaction event waits for
        // every moving NPC.
        CheckPosition();
        canMove = true;
    }

    public int GetRandom()
    {
        return Random.Range(0, 2);
    }

    public bool CheckDestination(Vector2 dest)
    {
        // Measured from the current transform position, which stays at the turn's start tile while
        // steps are planned.
        int _destX = Mathf.RoundToInt(transform.position.x + dest.x);
        int _destY = Mathf.RoundToInt(transform.position.z + dest.y);
        // Missing tiles, mountains and water block the move, and any other location type is open.
        if(MapHolder.Instance().LocationExists(new Vector2(_destX, _destY)))
        {
            GameObject go = MapHolder.Instance().FindLocation(new Vector2(_destX, _destY)).gameObject;
            if(go != null)
            {
                switch(go.GetComponent<Location>()._location)
                {
                    case LocationType.Mountain:
                    case LocationType.Water:
                        return false;
                    default:
                        return true;
                }
            }
        }
        return false;
    }

    public void Encounter()
    {
        _CurrentPos = transform.position;
        if(immune)
        {
            return;
        }

        switch(_NpcData.encounterType){
            case "Event":
                // triggered makes each encounter fire its UI, script and sound only once until
                // Survives clears it.
                if(!triggered)
                {
                    TradeUIManager.Instance().NotifyEncounter(_NpcData.name);
                    EventManager.Instance().NotifySilkSpeakEvent("Encounter" + _NpcData.name);
                    AudioManager.Instance().PlaySound(_NpcData.encounterTheme, "Encounters");
                    Debug.Log("Encounter Triggered");
                    triggered = true;
                    _deaded = true;
                }
                NpcManager.Instance().KillNPC(index);
                break;
            case "Battle":
                // Only one battle target exists at a time: another troop on the player's tile is
                // ignored until a retreat, a parley or the troop's destruction clears the current
                // one.
                if(IDManager.Instance()._Target != null && IDManager.Instance()._Target != GetComponent<ArmyManager>())
                {
                    return;
                }
                if(!triggered)
                {
                    IDManager.Instance()._Target = GetComponent<ArmyManager>();
                    TradeUIManager.Instance().NotifyEncounter(_NpcData.name);
                    EventManager.Instance().NotifySilkSpeakEvent("BattleSkirmish");
                    AudioManager.Instance().PlaySound(_NpcData.encounterTheme, "Encounters");
                    Debug.Log("Encounter Triggered");
                    triggered = true;
                }
                break;
            case "Loot":
                if(!triggered){
                    triggered = true;
                    if(_NpcData.loot.Count > 0)
                    {
                        foreach(string _loot in _NpcData.loot)
                        {
                            IDManager.Instance().EffectCheck(_loot);
                        }
                        IDManager.Instance().ClearExp();
                    }
                    NpcManager.Instance().KillNPC(index);
                    // Static loot stays on the map after looting, and triggered keeps it from
                    // paying out again.
                    if(_NpcData.type != "Static")
                    {
                        _deaded = true;
                    }
                    CheckPosition();
                }
                else if(_NpcData.type == "Static")
                {
                    CheckPosition();
                }
                break;
            default:
                Debug.LogError("Unknown Type");
                // An unknown type is recorded dead and removed at once.
                NpcManager.Instance().KillNPC(index);
                NpcManager.Instance().RemoveNPC(this);
                break;
        }
    }

    public void CheckPosition()
    {
        // Only the first call in a turn reports, since Action resets _moved.
        if(!_moved)
        {
            NpcManager.Instance().CheckMovement();
            _moved = true;
        }
        // An NPC whose tile is not on the map is flagged and then removed at the next inaction
        // event.
        if(!MapHolder.Instance().LocationExists(new Vector2(_CurrentPos.x, _CurrentPos.z)))
        {
            _dead = true;
        }
    }

    public void Survives()
    {
        // Clears the death flags and triggered so that a later meeting can start a new encounter,
        // and ends any attack run.
        _dead = false;
        _deaded = false;
        triggered = false;
        turns = 0;
    }

    public void Dies()
    {
        // Removal happens at the next NPC action or inaction event.
        _deaded = true;
    }

    public void DestroyNpc()
    {
        if(_Alerted)
        {
            AudioManager.Instance().ThreatLoopStop();
        }
        // The battle target is released only if it is this troop.
        if(IDManager.Instance()._Target == GetComponent<ArmyManager>())
        {
            IDManager.Instance()._Target = null;
        }
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        EventManager.Instance().onNpcAction -= OnNpcAction;
        EventManager.Instance().onNpcInaction -= OnNpcInaction;
    }
}
