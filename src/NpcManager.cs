/*
 * Keeps the single registry of live map NPCs, spawns event NPCs and troops from data, and records
 * the map indices of NPCs that must not respawn. Each NPC reports once per NPC-action turn through
 * CheckMovement. When the reports reach the number of registered NPCs, the manager raises the
 * inaction event that closes the turn, and it raises that event at once when no NPC is registered.
 * Removal goes through RemoveNPC so the registry and the scene stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcManager : MonoBehaviour{
    [SerializeField] protected GameObject _Npc, _Troop;
    [SerializeField] protected Transform _NpcHolder;
    /// <summary>
    /// These are map indices of killed NPCs, and SpawnNPC creates no NPC on any of them.
    /// </summary>
    public List<int> _DeadNPCs = new List<int>();
    public List<WildAnimalMovement>_NPCs;
    /// <summary>
    /// Counts the NPCs that have reported this turn; it is reset when a turn starts or ends.
    /// </summary>
    public int tick;
    private static NpcManager _npcManager;

    public static NpcManager Instance()
    {
        return (_npcManager);
    }

    private void Awake()
    {
        // The first instance wins, and any later copy destroys its whole GameObject.
        if (_npcManager == null)
        {
            _npcManager = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start(){
        EventManager.Instance().onNpcAction += OnNpcAction;
        _NPCs = new List<WildAnimalMovement>();
    }

    public void OnNpcAction(){
        tick = 0;
        if(_NPCs.Count == 0)
        {
            EventManager.Instance().NotifyNpcInaction();
        }
    }

    public void SpawnNPC(NpcData npc, Vector2 pos){
        Vector3 _worldpos = new Vector3(pos.x, 0, pos.y);
        // The 2D map position becomes world (x, 0, y), since the ground plane is XZ.
        if(!_DeadNPCs.Contains(MapHolder.Instance().GetIndex(pos)))
        {
            WildAnimalMovement _newNpc = Instantiate(_Npc, _worldpos, Quaternion.identity, _NpcHolder).GetComponent<WildAnimalMovement>();
            _newNpc._NpcData = npc;
            _newNpc.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Event Sprites/" + npc.fileName);
            _newNpc.name = npc.name;
        }
    }

    public GameObject SpawnTroop(TroopData npc, Vector2 pos){
        Vector3 _worldpos = new Vector3(pos.x, 0, pos.y);
        GameObject _register = Instantiate(_Troop, _worldpos, Quaternion.identity, _NpcHolder);
        _register.GetComponent<ArmyManager>()._TroopData = npc;
        // Enum.Parse throws if the type or culture string does not exactly name an enum member.
        _register.GetComponent<ArmyManager>()._Type = (ArmyManager.EnemyType)System.Enum.Parse(typeof(ArmyManager.EnemyType), npc.type);
        _register.GetComponent<ArmyManager>()._Culture = (AdvisorStatus.Culture)System.Enum.Parse(typeof(AdvisorStatus.Culture), npc.culture);
        // Movement data is looked up by troop type, so every type string needs an entry in
        // MapLoader's table.
        _register.GetComponent<WildAnimalMovement>()._NpcData = MapLoader.Instance()._NpcData[npc.type];
        // A missing sprite logs an error and falls back to the Default sprite.
        if(Resources.Load<Sprite>("Sprites/NPCs/" + npc.fileName) != null)
        {
            _register.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/NPCs/" + npc.fileName);
        }
        else
        {
            Debug.LogError("Can not find portrait " + npc.fileName + " reverting to default");
            _register.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/NPCs/Default");
        }
        return _register;
    }

    public void CheckMovement()
    {
        tick++;
        // The count is read on each call, so NPCs removed during the turn lower the target. With 3
        // NPCs, the third report raises inaction and resets tick.
        if(tick >= _NPCs.Count)
        {
            EventManager.Instance().NotifyNpcInaction();
            tick = 0;
        }
    }

    protected Vector3 GetRespawnLocation(string _terrain)
    {
        GameObject _locations = GameObject.FindGameObjectWithTag("Location");
        Transform _player = GameObject.FindGameObjectWithTag("Player").transform;
        Vector3 _forward = Vector3.Normalize(_player.forward);
        List<Transform> _newLocations = new List<Transform>();
        foreach(Transform child in _locations.transform)
        {
            // Keeps child locations whose terrain string contains the given terrain and that lie
            // behind the player, where a negative dot product with the player's forward vector
            // means behind.
            if(child.transform.GetChild(0).GetComponent<Location>()._TerrainType.Contains(_terrain) && Vector3.Dot(_forward, child.position - _player.position) < 0)
            {
            _newLocations.Add(child.transform.GetChild(0));
            }
        }
        
        // With fewer than five candidates, the player's own position is returned.
        if(_newLocations.Count >= 5)
        {
            return _newLocations[Random.Range(0, _newLocations.Count)].position;
        }

        return _player.position;
    }

    public void OnDestroy(){
        EventManager.Instance().onNpcAction -= OnNpcAction;
    }

    public void RemoveNPC(WildAnimalMovement target)
    {
        _NPCs.Remove(target);
        target.DestroyNpc();
        // Shrinks the list's capacity to its new count.
        _NPCs.TrimExcess();
    }

    public void KillNPC(int target)
    {
        // Each index is stored only once.
        if(!_DeadNPCs.Contains(target))
        {
            _DeadNPCs.Add(target);
        }
    }

    public void AddNPC(WildAnimalMovement target)
    {
        _NPCs.Add(target);
    }

    public GameObject GetNPC(Vector3 pos)
    {
        foreach(WildAnimalMovement _NPC in _NPCs)
        {
            // Matches within Unity's small Vector3 tolerance and returns the first match, or null
            // when none is found.
            if(_NPC._CurrentPos == (pos))
            {
                return (_NPC.gameObject);
            }
        }
        return (null);
    }
}
