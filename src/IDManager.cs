using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the condition and effect words of the event scripts, rolls skill checks and hands out the
/// experience that they earn.
/// </summary>
public class IDManager : MonoBehaviour
{
    protected static IDManager _idManager;
    [HideInInspector]
    public ArmyManager _Target;

    protected static readonly string[] _Skills = { "Animals", "Battle", "Rituals", "Trade", "Wayfare" };
    /// <summary>
    /// The advisor and skill under check while an effect runs; a null skill records nothing.
    /// </summary>
    protected int _Advisor;
    protected string _Skill;
    protected Dictionary<KeyValuePair<int, string>, int> _Exp = new Dictionary<KeyValuePair<int, string>, int>();

    public static IDManager Instance()
    {
        return _idManager;
    }

    private void Awake()
    {
        if (_idManager == null)
        {
            _idManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Value of a condition word for the advisor at that index; a negative index asks the roster.
    /// </summary>
    public int IDCheck(string word, int advisor)
    {
        word = word.Trim();
        int n;
        if (int.TryParse(word, out n))
        {
            return n;
        }
        AdvisorManager am = AdvisorManager.Instance();
        switch (Name(word))
        {
            case "Animals": case "Battle": case "Rituals": case "Trade": case "Wayfare":
                return Level(advisor, word);
            case "Drover": case "Soldier": case "Ritegiver": case "Merchant": case "Guide":
                return advisor < 0 ? am.ClassCount(word) : (am.advisors[advisor].advisorClass.ToString() == word ? 1 : 0);
            case "Roman": case "Parthian": case "Kushan": case "Han": case "Nomad":
                return advisor < 0 ? am.RosterCulture(word) : (am.advisors[advisor].advisorCulture.ToString() == word ? 1 : 0);
            case "Terrain":
                return Terrain(Args(word)[0], 0);
            case "NearTerrain":
                return Terrain(Args(word)[0], 1);
            case "Storm":
                return TimeOfDay.Instance().CheckStorm;
            case "Inventory":
                return CaravanInventoryManager.Instance().GetInventorySize(Args(word)[0]);
        }
        Debug.LogError("Unknown condition " + word);
        return 0;
    }

    public int IDCheck(string word)
    {
        return IDCheck(word, -1);
    }

    /// <summary>
    /// Applies an effect word for the advisor at that index; a negative index or a Roster form
    /// checks the roster's best advisor for the skill.
    /// </summary>
    public void EffectCheck(string effect, int advisor)
    {
        string word = Name(effect);
        string[] a = Args(effect);
        int who = word.StartsWith("Roster") ? -1 : advisor;
        CaravanInventoryManager inv = CaravanInventoryManager.Instance();
        DestinyManager dm = DestinyManager.Instance();
        switch (word)
        {
            case "Destiny":
                dm.ChooseHero(int.Parse(a[0]));
                break;
            case "Hero":
                AdvisorManager.Instance().AddHero(int.Parse(a[0]));
                dm.hero = int.Parse(a[0]);
                dm.ChooseCompanion();
                break;
            case "Companion":
                AdvisorManager.Instance().AddCompanion(int.Parse(a[0]));
                dm.companion = int.Parse(a[0]);
                dm.ExitDestiny();
                break;
            case "Gain": case "RosterGain":
                inv.Gain(a[0], int.Parse(a[1]), Check(a[2], who), int.Parse(a[3]));
                break;
            case "Loot":
                inv.Loot(a[0], int.Parse(a[1]), Check(a[2], who), int.Parse(a[3]));
                break;
            case "Reduce": case "RosterReduce":
                inv.Reduce(a[0], int.Parse(a[1]), Check(a[2], who), int.Parse(a[3]));
                break;
            case "Inc":
                inv.Inc(a[0], int.Parse(a[1]));
                break;
            case "Dec":
                inv.Dec(a[0], int.Parse(a[1]));
                break;
            case "Spirit":
                inv.ChangeSpirit(int.Parse(a[0].TrimEnd('%')), Check(a[1], who), int.Parse(a[2]));
                break;
            case "Trade": case "RosterTrade": case "Auction": case "RosterAuction":
                TradeUIManager.Instance().OpenTrade(a[0], a[1], who < 0 ? AdvisorManager.Instance().RosterAdvisor("Trade") : who, word.EndsWith("Auction"));
                break;
            case "HireGuards":
                // n guards at price silver each, as many as the town's Guards stall holds.
                Settlement town = Tile().GetComponent<Settlement>();
                int guards = Mathf.Min(int.Parse(a[0]), town.GetStock("Guards"));
                inv.Inc("Guards", guards);
                inv.Dec("Silver", guards * int.Parse(a[1]));
                town.SetStock("Guards", guards);
                RefreshRoster();
                break;
            case "Hire":
                Settlement serai = Tile().GetComponent<Settlement>();
                int order = serai._SettlementData.stalls[RosterMenu.Instance().ang].stock;
                AdvisorManager.Instance().AddAdvisor(serai.transform.GetChild(order).GetComponent<AdvisorStatus>());
                inv.Dec("Silver", int.Parse(a[0]));
                serai.RemoveAdvisor(order);
                break;
            case "Tribute":
                Tile().GetComponent<Settlement>().Tribute(float.Parse(a[0]));
                RefreshRoster();
                break;
            case "Supplies":
                Tile().GetComponent<Settlement>().Supplies(float.Parse(a[0]));
                RefreshRoster();
                break;
            case "Night":
                inv.ReduceProvisions();
                EventManager.Instance().NotifyAdvanceNight();
                break;
            case "Battle":
                Battle(advisor);
                break;
            case "ParlayOffer":
                // The army takes the fewest units that fall in the band of all the caravan holds
                // of the good, fewer as the speaker's Trade roll grows.
                ArmyManager army = _Target;
                int dif = army.ParlayDifficulty(inv.GetInventorySize(a[0]));
                float luck = SkillCheck(Check("Trade", advisor), dif, 1);
                inv.Dec(a[0], Mathf.CeilToInt(army.GetParlayOffer(1, Mathf.Clamp(dif + 1, 2, 8)) / luck));
                army.ParlayEnd();
                break;
            case "Retreat":
                _Target.Retreat();
                break;
            case "Bonus":
                inv.SetBonus(a[0]);
                break;
            case "Rep":
                inv.ChangeCultureRep(int.Parse(a[1]), a[0]);
                break;
            case "Sacrifice":
                inv.Dec(a[0], int.Parse(a[1]));
                EventManager.Instance().NotifySacrifice(a[0]);
                break;
            case "Shrine":
                Tile().GetComponent<ShrineManager>().DisableShrine();
                break;
            case "Lost":
                MapHolder.Instance().Lost(int.Parse(a[0]));
                break;
            default:
                Debug.LogError("Unknown effect " + effect);
                break;
        }
        _Skill = null;
    }

    public void EffectCheck(string effect)
    {
        EffectCheck(effect, -1);
    }

    /// <summary>
    /// Luck of the skill under check (times its bonus), recording experience equal to the
    /// difficulty. Both modes (0 a loss that Reduce divides by luck, 1 a gain) roll alike.
    /// </summary>
    public float SkillCheck(int skill, int difficulty, int mode)
    {
        float luck = GetSkillCheck(skill, difficulty);
        if (_Skill == null)
        {
            return luck;
        }
        KeyValuePair<int, string> key = new KeyValuePair<int, string>(_Advisor, _Skill);
        int exp;
        _Exp.TryGetValue(key, out exp);
        _Exp[key] = exp + Mathf.Max(1, difficulty);
        return luck * CaravanInventoryManager.Instance().UseBonus(_Skill);
    }

    /// <summary>
    /// A factor near 1, up or down a tenth for each level of skill over or under the difficulty.
    /// </summary>
    public float GetSkillCheck(int skill, int difficulty)
    {
        return Random.Range(0.85f, 1.15f) * Mathf.Pow(1.1f, skill - difficulty);
    }

    public void DealExp()
    {
        foreach (KeyValuePair<KeyValuePair<int, string>, int> e in _Exp)
        {
            AdvisorManager.Instance().AddExp(e.Key.Key, e.Key.Value, e.Value, true);
        }
        ClearExp();
    }

    public void ClearExp()
    {
        _Exp.Clear();
    }

    /// <summary>
    /// Fights _Target: the army's roll uses the speaker's Battle level, the caravan's roll is its
    /// offence and defence and its spirit the multiplier; guards fall when the army stands.
    /// </summary>
    protected void Battle(int advisor)
    {
        ArmyManager army = _Target;
        CaravanInventoryManager inv = CaravanInventoryManager.Instance();
        army.GetDifficulty(inv.GetCombatants());
        army._BattleSkill = Check("Battle", advisor);
        army.GetBattleMultiplier();
        float off = SkillCheck(army._BattleSkill, army._CaravanDifficulty, 1);
        bool stands = army.MoraleCheck(off);
        army.CalculateCasualties(inv.spirit, off);
        if (!stands)
        {
            army.Retreat();
            return;
        }
        if (Mathf.RoundToInt(army._CaravanLoss) > 0)
        {
            inv.Dec("Guards", Mathf.RoundToInt(army._CaravanLoss));
        }
        if (army._Loss >= army._CaravanLoss)
        {
            army.Defeat();
        }
        else
        {
            army.Victory();
            _Target = null;
        }
    }

    /// <summary>
    /// Sets the advisor and skill under check and returns that level.
    /// </summary>
    protected int Check(string skill, int advisor)
    {
        _Skill = skill;
        _Advisor = advisor < 0 ? AdvisorManager.Instance().RosterAdvisor(skill) : advisor;
        return Level(advisor, skill);
    }

    protected int Level(int advisor, string skill)
    {
        int s = System.Array.IndexOf(_Skills, skill);
        if (advisor < 0 || s < 0)
        {
            return AdvisorManager.Instance().RosterSkill(skill);
        }
        return AdvisorManager.Instance().GetAdvisorLevels(advisor)[s];
    }

    /// <summary>
    /// 1 if the caravan's tile, or with range 1 any tile around it, is of that terrain.
    /// </summary>
    protected int Terrain(string type, int range)
    {
        Vector2 pos = MapHolder.Instance().GetPlayerPos();
        for (int x = -range; x <= range; x++)
        {
            for (int y = -range; y <= range; y++)
            {
                Vector2 p = pos + new Vector2(x, y);
                if (MapHolder.Instance().LocationExists(p) && MapHolder.Instance().FindLocation(p).CompareLocationType(type) == 1)
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    protected Location Tile()
    {
        return MapHolder.Instance().FindLocation(MapHolder.Instance().GetPlayerPos());
    }

    protected void RefreshRoster()
    {
        if (RosterMenu.Instance().IsSettlement())
        {
            RosterMenu.Instance().RefreshStock();
            RosterMenu.Instance().RefreshValues();
        }
    }

    protected static string Name(string s)
    {
        int i = s.IndexOf('(');
        return (i < 0 ? s : s.Substring(0, i)).Trim();
    }

    protected static string[] Args(string s)
    {
        int i = s.IndexOf('(');
        string[] a = i < 0 ? new string[0] : s.Substring(i + 1).Trim().TrimEnd(')').Split(',');
        for (int j = 0; j < a.Length; j++)
        {
            a[j] = a[j].Trim();
        }
        return a;
    }
}
