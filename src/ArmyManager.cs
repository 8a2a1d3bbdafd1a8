/*
 * Scores a battle or parley between the player's caravan and one troop on the map, then applies
 * the outcome to the troop's NPC, its home settlement and culture reputation. A battle needs
 * GetDifficulty, then GetBattleMultiplier, then MoraleCheck before CalculateCasualties, because
 * each one stores a field that the next one reads. Defeat, Victory, Retreat, ParlayEnd and
 * GetParlayOffer settle the encounter by flagging the sibling WildAnimalMovement dead or
 * surviving, and three of them clear the battle target held by IDManager.
 */
using UnityEngine;

public class ArmyManager : MonoBehaviour{
    public TroopData _TroopData;
    public EnemyType _Type;
    public AdvisorStatus.Culture _Culture;
    public int _EnemyDifficulty, _CaravanDifficulty, _BattleSkill;
    public float _BattleMultiplier, _Offence, _Loss, _CaravanLoss;
    /// <summary>
    /// Thresholds are scanned from the last index down, and the index of the first threshold at or
    /// above the ratio becomes the difficulty.
    /// </summary>
    [SerializeField] protected float[] _DifficultyLevels;
    protected int _PlayerCombatants;
    public Settlement _Home;

    public enum EnemyType
    {
        Caravan,
        Bandits,
        Troop,
        Defenders
    }

    public void GetDifficulty(float playerCombatants)
    {
        // The rounded count is kept for CalculateCasualties.
        _PlayerCombatants = Mathf.RoundToInt(playerCombatants);
        // This is the player's share of all combatants, so 10 against 30 gives 0.25. If both
        // counts are zero the result is NaN, no threshold matches, and the defaults after the loop
        // apply.
        float _Difference = playerCombatants / (playerCombatants + _TroopData.CombatantNum);
        Debug.Log("CCom = " + playerCombatants + " ECom = " + _TroopData.CombatantNum + " d = " + playerCombatants / (playerCombatants + _TroopData.CombatantNum));
        for(int i = _DifficultyLevels.Length -1; i >= 0 ; i--)
        {
            if(_Difference <= _DifficultyLevels[i])
            {
                Debug.Log("Dif = " + (i + 1));
                _CaravanDifficulty = (i + 1);
                // Enemy difficulty runs opposite to the caravan's: index 2 gives caravan 3 and
                // enemy 6, and the clamp keeps the value within 1 to 8 for long tables.
                _EnemyDifficulty = Mathf.Clamp((8 - i), 1, 8);
                return;
            }
        }
        _CaravanDifficulty = 1;
        _EnemyDifficulty = 7;
    }

    public void GetBattleMultiplier()
    {
        // This reads _EnemyDifficulty, so GetDifficulty must run first.
        _BattleMultiplier = IDManager.Instance().GetSkillCheck(_BattleSkill, _EnemyDifficulty);
    }

    public bool MoraleCheck(float off)
    {
        // The offence is stored for CalculateCasualties.
        _Offence = off;
        // Morale fails when the multiplier is under half the offence: a multiplier of 2 against an
        // offence of 5 gives 0.4, which returns false.
        if((_BattleMultiplier/off) < 0.5f)
        {
            return false;
        }
        return true;
    }

    public void CalculateCasualties(float cbm, float def)
    {
        // For example, 20 combatants with cbm 1 and offence 2 give a loss of 2.
        _Loss = 0.05f * _PlayerCombatants * cbm * _Offence;
        _CaravanLoss = 0.05f * _TroopData.CombatantNum * (_BattleMultiplier/def);
    }

    public int ParlayDifficulty(int good)
    {
        // The cast forces float division; with integers, 50 / (50 + 50) would be 0.
        float _Difference = (float)good / (good + _TroopData.price);
        for(int i = _DifficultyLevels.Length -1; i >= 0 ; i--)
        {
            if(_Difference <= _DifficultyLevels[i])
            {
                return (i+1);
            }
        }
        return (1);
    }

    /// <summary>
    /// Multiplies the offer by 1, 2, 3... until its difficulty falls below dif, or to the lowest
    /// difficulty, 1; returns that multiplier, 0 for an offer of nothing. The NPC is marked dead
    /// and the battle target cleared whatever the offer is.
    /// </summary>
    public int GetParlayOffer(int good, int dif)
    {
        int i = 1;
        // Starting j at 8 makes the loop run at least once for any dif up to 8, while a dif above
        // 8 skips the loop and returns 0.
        int j = 8;
        while(j >= dif && j > 1 && good > 0)
        {
            j = ParlayDifficulty(good*i);
            i++;
        }
        GetComponent<WildAnimalMovement>().Dies();
        IDManager.Instance()._Target = null;
        return (i-1);
    }

    public void Defeat()
    {
        // Only troops with a home settlement start a war and cost 50 reputation with their
        // culture.
        if(_Home != null)
        {
            CaravanInventoryManager.Instance().DeclareWar(_Culture.ToString());
            CaravanInventoryManager.Instance().ChangeCultureRep(-50, _Culture.ToString());
            _Home._SettlementData.atWar = true;
        }
        switch(_Type)
        {
            case EnemyType.Defenders:
                // When Defenders lose, their settlement is marked captured.
                _Home._SettlementData.captured = true;
                _Home.Captured();
                break;
            case EnemyType.Bandits:
                CaravanInventoryManager.Instance().ChangeCultureRep(4, "All");
                break;
        }
        GetComponent<WildAnimalMovement>().Dies();
        EventManager.Instance().NotifyDefeat(_Type.ToString());
    }

    public void Victory()
    {
        // Other troop types keep whatever dead or triggered flags the encounter left on them.
        if(_Type == EnemyType.Defenders)
        {
            GetComponent<WildAnimalMovement>().Survives();
        }
    }

    public void Retreat()
    {
        GetComponent<WildAnimalMovement>().Survives();
        // A Delayed NPC counts _Delay down on each NPC action and switches to Attack on the third
        // one.
        GetComponent<WildAnimalMovement>()._NpcData.aggression = "Delayed";
        GetComponent<WildAnimalMovement>()._Delay = 3;
        IDManager.Instance()._Target = null;
    }

    public void ParlayEnd()
    {
        GetComponent<WildAnimalMovement>().Dies();
        IDManager.Instance()._Target = null;
    }

}
