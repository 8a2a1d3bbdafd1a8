/*
 * Keeps the caravan's stock of trade goods, animals and guards, its spirit, its reputation with
 * five cultures and its war status in one scene-wide instance reached through Instance(), and
 * turns game events into changes of those numbers. The string-keyed methods Reduce, Gain, Loot,
 * Inc and Dec pick a field by name, parse the same name into a TradeUIManager.Goods value for a
 * notification, and recompute the load with SetMaxWeight. Carrying capacity comes from the animals
 * and the load comes from goods plus mounted riders; GetGoodWeight, Carry and the gain methods
 * compare the two before adding stock. Skill-based changes scale their size by a luck factor from
 * IDManager.SkillCheck, and the protected amount field passes the computed change from the
 * calculation step to the notification. Spirit, provisions and the starvation counters feed
 * CheckSurvival, which can end the game through LoseState.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Handles management and functionality for the Caravan's Trading Goods
/// </summary>
public class CaravanInventoryManager : MonoBehaviour
{
    //Singleton
    private static CaravanInventoryManager _caravanInventoryManager;
    //Inventory
    public int _Silver;
    /// <summary>
    /// Provisions are eaten at one per advisor and per guard on each ReduceProvisions call, and,
    /// like the trade goods, they weigh 1 per unit in GoodsWeight.
    /// </summary>
    public int _Provisions;
    public int _Silk;
    public int _Spices;
    public int _Wool;
    /// <summary>
    /// Any sheep, goats or oxen drop the caravan to its slowest speed in GetCaravanSpeed, however
    /// few of them there are.
    /// </summary>
    public int _Sheep;
    public int _Goats;
    public int _Camels;
    /// <summary>
    /// Horses add capacity and one seat each, add to the combatant count in GetCombatants, and set
    /// the fastest speed when no earlier speed case matches.
    /// </summary>
    public int _Horses;
    public int _Oxen;
    /// <summary>
    /// Guards count as people in three places: they eat provisions, they ride or walk in
    /// SetMaxWeight, and they add to GetCombatants.
    /// </summary>
    public int _Guards;

    /// <summary>
    /// Per-head carrying capacity that SetMaxWeight adds to maxWeight; GetGoodWeight returns these
    /// values negated, so gaining an animal reads as freeing space. Example: 2 horses and 1 camel
    /// give 2 * 200 + 900 = 1300.
    /// </summary>
    private int _SheepWeight = 20;
    private int _GoatWeight = 50;
    private int _HorseWeight = 200;
    private int _CamelWeight = 900;
    private int _OxenWeight = 2000;
    /// <summary>
    /// Load of one seated person; SetMaxWeight charges it only for people who fit on mounts, and
    /// GetGoodWeight credits it back when a new mount would seat people who are walking.
    /// </summary>
    private int _HumanWeight = 150;

    public string _Destiny;
    /// <summary>
    /// maxWeight and curWeight are recomputed only by SetMaxWeight and stay stale after direct
    /// field writes such as SetInventory; readers like _Weight call SetMaxWeight first.
    /// </summary>
    public int maxWeight;
    public int curWeight;

    /// <summary>
    /// Prices indexed by culture 0 to 4; GetCost indexes these arrays directly, so a culture
    /// outside that range throws IndexOutOfRangeException.
    /// </summary>
    private int[] _HorseCost = { 650, 475, 375, 500, 375 };

    private int[] _CamelCost = { 975, 725, 920, 990, 950 };

    private int[] _OxenCost = { 24, 36, 24, 30, 38 };

    private int[] _SheepCost = { 10, 10, 10, 10, 10 };

    private int[] _GoatCost = { 6, 6, 6, 6, 6 };

    private int[] _WoolCost = { 2, 3, 4, 5, 4 };

    private int[] _SilverCost = { 5, 6, 7, 8, 7 };

    private int[] _SpicesCost = { 15, 12, 10, 12, 12 };

    private int[] _SilkCost = { 32, 25, 18, 12, 18 };

    /// <summary>
    /// Concatenated skill names, each holding a one-use 1.1 multiplier; SetBonus appends a name and
    /// UseBonus removes it, both matching by substring.
    /// </summary>
    public string _Bonus = "None";

    /// <summary>
    /// Morale multiplier; ChangeSpirit and ChangeSpirit2 keep it within 0.5 to 2, and CheckSurvival
    /// multiplies it by 0.85 on each call without provisions, also with a floor of 0.5.
    /// </summary>
    public float spirit;
    /// <summary>
    /// Holds the last computed change: ItemFunction writes it for Reduce, and Gain and Loot write
    /// it themselves, each reading it back for the notification text. The spirit methods and
    /// ChangeCultureRep use locals or parameters of the same name instead.
    /// </summary>
    protected int amount;
    /// <summary>
    /// Unbounded reputation per culture, changed by ChangeCultureRep and turned into labels by
    /// Reputation, where values strictly between -50 and 50 read Neutral.
    /// </summary>
    public int _NomadRep;
    public int _RomanRep;
    public int _KushanRep;
    public int _HanRep;
    public int _ParthianRep;

    /// <summary>
    /// Set by DeclareWar, cleared by DeclarePeace and read by AtWar.
    /// </summary>
    public bool _AtWarRoman;
    public bool _AtWarParthian;
    public bool _AtWarKushan;
    public bool _AtWarHan;
    public bool _AtWarNomad;

    /// <summary>
    /// Starvation state for CheckSurvival: _DeathsDoor marks one call already spent at floor spirit
    /// with no provisions, and _DaysGone counts consecutive calls with zero provisions; SetDoom
    /// restores both.
    /// </summary>
    protected bool _DeathsDoor;
    protected int _DaysGone;
    /// <summary>
    /// Label left by the last GetCaravanSpeed call whose case matched.
    /// </summary>
    protected string _Speed;

    /// <summary>
    /// Red tints loss notifications and blue tints gain notifications; the channels are written as
    /// 0-255 values divided down to Unity's 0-1 range.
    /// </summary>
    protected Color _Red = new Color(215f / 255f, 25f / 255f, 28f / 255f);
    protected Color _Blue = new Color(44f / 255f, 123f / 255f, 182f / 255f);

    /// <summary>
    /// Returns the speed of the caravan
    /// </summary>
    public string _RealSpeed
    {
        get
        {
            // GetCaravanSpeed is called only to refresh _Speed, and its returned number is
            // discarded. When a case matches, the label uses the orthographic wording such as
            // "Very Slowly"; when none matches, _Speed keeps whatever the last call left.
            GetCaravanSpeed(true);
            return _Speed;
        }
    }
    /// <summary>
    /// Returns the percentage weight of the Caravan
    /// </summary>
    public float _Weight
    {
        get
        {
            // SetMaxWeight runs first so the ratio reflects the current fields.
            SetMaxWeight();
            // Gives the load as a percentage with one decimal: scaling by 1000, rounding and
            // dividing by 10 keeps the tenths. Example: curWeight 900 and maxWeight 1300 give
            // 0.6923 * 1000 = 692.3, rounded to 692, so 69.2.
            return Mathf.Round((float)curWeight / maxWeight * 1000)/10;
        }
    }
    /// <summary>
    /// Returns the singleton instance of CaravanInventoryManager
    /// </summary>
    /// <returns></returns>
    public static CaravanInventoryManager Instance()
    {
        // Returns null until the first instance's Awake has run, so callers from other Awake
        // methods depend on script execution order.
        return _caravanInventoryManager;
    }
    /// <summary>
    /// Sets up the singleton instance and removes duplicates
    /// </summary>
    private void Awake()
    {
        // Unity's overloaded bool conversion treats a destroyed instance as false, so a new
        // instance can take over after the previous one is destroyed. The first instance claims
        // the static slot; any later one destroys its whole GameObject, including any other
        // components on it.
        if (!_caravanInventoryManager)
        {
            _caravanInventoryManager = this;
            if (!_caravanInventoryManager)
                Debug.LogError("There is no 'EventManager' in the scene!");
        }
        else if (_caravanInventoryManager != this)
        {
            Debug.LogWarning("Removing duplicate 'EventManager': " + name);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Zeros out all of the caravans goods
    /// </summary>
    public void ResetGoods()
    {
        // Clears goods, animals, guards and all five reputations, but leaves spirit, war flags,
        // the bonus, the starvation counters and the cached weights unchanged; call SetMaxWeight
        // or any stock method afterwards to refresh maxWeight and curWeight.
        _Silver = 0;
        _Provisions = 0;
        _Silk = 0;
        _Spices = 0;
        _Wool = 0;
        _Sheep = 0;
        _Goats = 0;
        _Camels = 0;
        _Horses = 0;
        _Oxen = 0;
        _Guards = 0;
        _NomadRep = 0;
        _RomanRep = 0;
        _KushanRep = 0;
        _HanRep = 0;
        _ParthianRep = 0;
    }
    /// <summary>
    /// Returns the amount of large animals the caravan has
    /// </summary>
    /// <returns></returns>
    public int HerdSize()
    {
        // Every animal counts as 1 head here, sheep and goats included, whatever its carrying
        // capacity.
        return _Sheep + _Goats + _Camels + _Horses + _Oxen;
    }
    /// <summary>
    /// Reduces a good
    /// </summary>
    /// <param name="invName">Good to be reduced</param>
    /// <param name="chance">Chance of losing good</param>
    /// <param name="skill">Skill being applied</param>
    /// <param name="difficulty">Scalar value to make harder/easier</param>
    public void Reduce(string invName, int chance, int skill, int difficulty)
    {
        // Luck comes from SkillCheck with a third argument of 0, while the gain paths pass 1; in
        // ItemFunction a larger luck divides the loss down.
        float luck = IDManager.Instance().SkillCheck(skill, difficulty, 0);
        switch (invName)
        {
            case "Silver":
                // ItemFunction also sets the amount field, which the notification below reads.
                // Example: _Silver 40, chance 25 and luck 1.25 give 25 / 1.25 = 20 and 40 * 0.20 =
                // 8, so Silver drops to 32 and "-8" is shown. Because the clamp's upper bound is
                // the old count, a negative chance leaves the stock unchanged.
                _Silver = Mathf.Clamp(_Silver - ItemFunction(_Silver, chance, luck), 0, _Silver);
                break;
            case "Provisions":
                _Provisions = Mathf.Clamp(_Provisions - ItemFunction(_Provisions, chance, luck), 0, _Provisions);
                break;
            case "Silk":
                _Silk = Mathf.Clamp(_Silk - ItemFunction(_Silk, chance, luck), 0, _Silk);
                break;
            case "Spices":
                _Spices = Mathf.Clamp(_Spices - ItemFunction(_Spices, chance, luck), 0, _Spices);
                break;
            case "Wool":
                _Wool = Mathf.Clamp(_Wool - ItemFunction(_Wool, chance, luck), 0, _Wool);
                break;
            case "Sheep":
                _Sheep = Mathf.Clamp(_Sheep - ItemFunction(_Sheep, chance, luck), 0, _Sheep);
                break;
            case "Goats":
                _Goats = Mathf.Clamp(_Goats - ItemFunction(_Goats, chance, luck), 0, _Goats);
                break;
            case "Camels":
                _Camels = Mathf.Clamp(_Camels - ItemFunction(_Camels, chance, luck), 0, _Camels);
                break;
            case "Horses":
                _Horses = Mathf.Clamp(_Horses - ItemFunction(_Horses, chance, luck), 0, _Horses);
                break;
            case "Oxen":
                _Oxen = Mathf.Clamp(_Oxen - ItemFunction(_Oxen, chance, luck), 0, _Oxen);
                break;
            case "Guards":
                _Guards = Mathf.Clamp(_Guards - ItemFunction(_Guards, chance, luck), 0, _Guards);
                break;
            // An unknown name logs an error and leaves the stock alone; Enum.Parse below throws
            // ArgumentException unless the name is a TradeUIManager.Goods member, so invName must
            // be valid for both steps.
            default:
                Debug.LogError("Incorrect ID " + invName);
                break;
        }
        TradeUIManager.Goods good = (TradeUIManager.Goods)Enum.Parse(typeof(TradeUIManager.Goods), invName);
        // A zero loss shows nothing, for example when a small fraction floors to 0 or the stock is
        // empty.
        if (amount > 0)
            TradeUIManager.Instance().AddNotification("" + -amount, good, _Red);
        // Capacity is recomputed because losing animals lowers maxWeight and losing goods lowers
        // curWeight.
        SetMaxWeight();
    }
    /// <summary>
    /// Increases the good with checking for weight capacity, and checks for enemy events
    /// </summary>
    /// <param name="invName">Good to be increased</param>
    /// <param name="gain">Amount of good gained</param>
    /// <param name="skill">Skill being applied</param>
    /// <param name="difficulty">Scalar value to make harder/easier</param>
    public void Gain(string invName, int gain, int skill, int difficulty)
    {
        // Here luck scales the requested gain directly and the result is floored: a gain of 10
        // with luck 0.85 gives 8.
        float luck = IDManager.Instance().SkillCheck(skill, difficulty, 1);
        amount = Mathf.FloorToInt(gain * luck);
        SetMaxWeight();
        // GetGoodWeight gives 1 per unit for any non-animal name, Guards included, and a negative
        // value for animals. With a non-negative amount the cap can therefore cut only non-animal
        // gains: with maxWeight 1300 and curWeight 1250, a gain of 80 Silk is cut to the 50 units
        // of free space. For animals the product is at most 0, while the free space is at least 0
        // because SetMaxWeight clamps curWeight.
        if (maxWeight - curWeight < amount * GetGoodWeight(invName))
        {
            // The cap is in weight units, which equal item units here because each non-animal unit
            // weighs 1.
            amount = (maxWeight - curWeight);
            TradeUIManager.Instance().AddNotification("Your pack is full", TradeUIManager.Goods.None, Color.white);
        }
        switch (invName)
        {
            case "Silver":
                _Silver += amount;
                break;
            case "Provisions":
                _Provisions += amount;
                break;
            case "Silk":
                _Silk += amount;
                break;
            case "Spices":
                _Spices += amount;
                break;
            case "Wool":
                _Wool += amount;
                break;
            case "Sheep":
                _Sheep += amount;
                break;
            case "Goats":
                _Goats += amount;
                break;
            case "Camels":
                // A catch of at least one camel plays one encounter sound and reports the wild
                // animal as defeated to EventManager; a zero result, such as luck flooring the
                // gain to 0, plays the other sound.
                if (amount > 0)
                {
                    AudioManager.Instance().PlaySound("Bansuri 3", "Encounters");
                    EventManager.Instance().NotifyDefeat("Wild Camel");
                }
                else
                    AudioManager.Instance().PlaySound("Bansuri 2", "Encounters");
                _Camels += amount;
                break;
            case "Horses":
                if (amount > 0)
                {
                    AudioManager.Instance().PlaySound("Bansuri 3", "Encounters");
                    EventManager.Instance().NotifyDefeat("Wild Horse");
                }
                else
                    AudioManager.Instance().PlaySound("Bansuri 2", "Encounters");
                _Horses += amount;
                break;
            case "Oxen":
                _Oxen += amount;
                break;
            case "Guards":
                _Guards += amount;
                break;
            default:
                Debug.LogError("Incorrect ID " + invName);
                break;
        }
        // Unlike Loot, this posts the notification even when amount is 0.
        TradeUIManager.Goods good = (TradeUIManager.Goods)Enum.Parse(typeof(TradeUIManager.Goods), invName);
        TradeUIManager.Instance().AddNotification("+" + amount, good, _Blue);
        SetMaxWeight();
        // NotifyCollect fires after the stock and capacity are updated, for any name that got
        // through Enum.Parse.
        EventManager.Instance().NotifyCollect();
    }
    /// <summary>
    /// Increases the good with checking for weight capacity
    /// </summary>
    /// <param name="invName">Good to be looted</param>
    /// <param name="gain">Amount of good gained</param>
    /// <param name="skill">Skill being applied</param>
    /// <param name="difficulty">Scalar value to make harder/easier</param>
    public void Loot(string invName, int gain, int skill, int difficulty)
    {
        // Uses the same skill-scaled, capacity-capped gain as Gain, but plays no camel or horse
        // encounter sound and reports no defeat.
        float luck = IDManager.Instance().SkillCheck(skill, difficulty, 1);
        amount = Mathf.FloorToInt(gain * luck);
        SetMaxWeight();
        if (maxWeight - curWeight < amount * GetGoodWeight(invName))
        {
            amount = (maxWeight - curWeight);
            TradeUIManager.Instance().AddNotification("Your pack is full", TradeUIManager.Goods.None, Color.white);
        }
        switch (invName)
        {
            case "Silver":
                _Silver += amount;
                break;
            case "Provisions":
                _Provisions += amount;
                break;
            case "Silk":
                _Silk += amount;
                break;
            case "Spices":
                _Spices += amount;
                break;
            case "Wool":
                _Wool += amount;
                break;
            case "Sheep":
                _Sheep += amount;
                break;
            case "Goats":
                _Goats += amount;
                break;
            case "Camels":
                _Camels += amount;
                break;
            case "Horses":
                _Horses += amount;
                break;
            case "Oxen":
                _Oxen += amount;
                break;
            case "Guards":
                _Guards += amount;
                break;
            default:
                Debug.LogError("Incorrect ID " + invName);
                break;
        }
        TradeUIManager.Goods good = (TradeUIManager.Goods)Enum.Parse(typeof(TradeUIManager.Goods), invName);
        // A zero result posts nothing here, unlike Gain and Inc.
        if (amount > 0)
            TradeUIManager.Instance().AddNotification("+" + amount, good, _Blue);
        SetMaxWeight();
        EventManager.Instance().NotifyCollect();
    }
    /// <summary>
    /// Simply gains the good with no checks
    /// </summary>
    /// <param name="invName">Good</param>
    /// <param name="gain">Amount gained</param>
    public void Inc(string invName, int gain)
    {
        // Takes the gain as given, with no skill check, but still applies the capacity cap; the
        // local g leaves the shared amount field untouched.
        int g = gain;
        SetMaxWeight();
        if (maxWeight - curWeight < g * GetGoodWeight(invName))
        {
            g = (maxWeight - curWeight);
            TradeUIManager.Instance().AddNotification("Your pack is full", TradeUIManager.Goods.None, Color.white);
        }
        switch (invName)
        {
            case "Silver":
                _Silver += g;
                break;
            case "Provisions":
                _Provisions += g;
                break;
            case "Silk":
                _Silk += g;
                break;
            case "Spices":
                _Spices += g;
                break;
            case "Wool":
                _Wool += g;
                break;
            case "Sheep":
                _Sheep += g;
                break;
            case "Goats":
                _Goats += g;
                break;
            case "Camels":
                _Camels += g;
                break;
            case "Horses":
                _Horses += g;
                break;
            case "Oxen":
                _Oxen += g;
                break;
            case "Guards":
                _Guards += g;
                break;
            default:
                Debug.LogError("Incorrect ID " + invName);
                break;
        }
        TradeUIManager.Goods good = (TradeUIManager.Goods)Enum.Parse(typeof(TradeUIManager.Goods), invName);
        TradeUIManager.Instance().AddNotification("+" + g, good, _Blue);
        SetMaxWeight();
        EventManager.Instance().NotifyCollect();
    }
    /// <summary>
    /// Decreases the good there must be a greater or equal amount to decrease by
    /// </summary>
    /// <param name="invName">Good</param>
    /// <param name="loss">Amount loss</param>
    public void Dec(string invName, int loss)
    {
        // l starts at the requested loss and drops to the whole stock when the loss would take it
        // below zero. Example: _Wool 3 and loss 5 give l = 3, Wool 0 and a "-3" notification.
        int l = loss;
        switch (invName)
        {
            case "Silver":
                if (_Silver - loss < 0)
                    l = _Silver;
                _Silver -= l;
                break;
            case "Provisions":
                if (_Provisions - loss < 0)
                    l = _Provisions;
                _Provisions -= l;
                break;
            case "Silk":
                if (_Silk - loss < 0)
                    l = _Silk;
                _Silk -= l;
                break;
            case "Spices":
                if (_Spices - loss < 0)
                    l = _Spices;
                _Spices -= l;
                break;
            case "Wool":
                if (_Wool - loss < 0)
                    l = _Wool;
                _Wool -= l;
                break;
            case "Sheep":
                if (_Sheep - loss < 0)
                    l = _Sheep;
                _Sheep -= l;
                break;
            case "Goats":
                if (_Goats - loss < 0)
                    l = _Goats;
                _Goats -= l;
                break;
            case "Camels":
                if (_Camels - loss < 0)
                    l = _Camels;
                _Camels -= l;
                break;
            case "Horses":
                if (_Horses - loss < 0)
                    l = _Horses;
                _Horses -= l;
                break;
            case "Oxen":
                if (_Oxen - loss < 0)
                    l = _Oxen;
                _Oxen -= l;
                break;
            case "Guards":
                if (_Guards - loss < 0)
                    l = _Guards;
                _Guards -= l;
                break;
            default:
                Debug.LogError("Incorrect ID " + invName);
                break;
        }
        // Dec posts its notification for any loss, including 0, and unlike Reduce it does not
        // touch the shared amount field.
        TradeUIManager.Goods good = (TradeUIManager.Goods)Enum.Parse(typeof(TradeUIManager.Goods), invName);
        TradeUIManager.Instance().AddNotification("" + -l, good, _Red);
        SetMaxWeight();
    }
    /// <summary>
    /// Reduces the caravan's food stock
    /// </summary>
    public void ReduceProvisions()
    {
        // Each call eats one provision per advisor and per guard. Example: 3 advisors and 4 guards
        // eat 7, so 10 provisions leave 3, while 5 provisions drop to 0 and show "-5". An empty
        // stock skips both the change and the notification. SetMaxWeight is not called, so
        // curWeight reflects the eaten provisions only after the next call that recomputes it.
        if (_Provisions - (AdvisorManager.Instance().advisors.Count + _Guards) < 0 && _Provisions > 0)
        {
            TradeUIManager.Instance().AddNotification("" + -_Provisions, TradeUIManager.Goods.Provisions, _Red);
            _Provisions = 0;
        }
        else if(_Provisions == 0)
        {

        }
        else
        {
            _Provisions -= (AdvisorManager.Instance().advisors.Count + _Guards);
            TradeUIManager.Instance().AddNotification("" + -(AdvisorManager.Instance().advisors.Count + _Guards), TradeUIManager.Goods.Provisions, _Red);
        }
    }
    /// <summary>
    /// Returns the amount of trade goods in the caravan
    /// </summary>
    /// <returns></returns>
    public int GoodsSize()
    {
        // Counts the four trade goods only; provisions are left out here but included in
        // GoodsWeight.
        return _Silk + _Spices + _Wool + _Silver;
    }
    /// <summary>
    /// Returns the weight of the trade goods in the caravan
    /// </summary>
    /// <returns></returns>
    public int GoodsWeight()
    {
        // Each unit of goods and provisions weighs 1, which matches GetGoodWeight's default of 1.
        return _Silk + _Spices + _Wool + _Silver + _Provisions;
    }
    /// <summary>
    /// Returns the amount of provisions needed to travel a certain amount of days
    /// </summary>
    /// <param name="days">Amount of travel</param>
    /// <param name="advisors">Number of advisors</param>
    /// <returns></returns>
    public int Supplies(int days, int advisors)
    {
        // Matches what ReduceProvisions eats per call, except that the advisor count is passed in
        // instead of read from AdvisorManager. Example: 5 days with 3 advisors and 4 guards need
        // 35.
        return days * (advisors + _Guards);
    }
    /// <summary>
    /// Returns the amount of the specified item
    /// </summary>
    /// <param name="item">Item to check</param>
    /// <returns></returns>
    public int GetInventorySize(string item)
    {
        // Matching uses substring tests, so one string can name several entries and their counts
        // are added: "Advisors,Guards" returns advisors plus guards. The tests are case-sensitive,
        // and a string that matches nothing returns 0.
        int total = 0;
        if (item.Contains("Silver")) { total += _Silver; }
        if (item.Contains("Provisions")) { total += _Provisions; }
        if (item.Contains("Silk")) { total += _Silk; }
        if (item.Contains("Spices")) { total += _Spices; }
        if (item.Contains("Wool")) { total += _Wool; }
        if (item.Contains("Sheep")) { total += _Sheep; }
        if (item.Contains("Goats")) { total += _Goats; }
        if (item.Contains("Camels")) { total += _Camels; }
        if (item.Contains("Horses")) { total += _Horses; }
        if (item.Contains("Oxen")) { total += _Oxen; }
        if (item.Contains("Guards")) { total += _Guards; }
        if (item.Contains("Advisors")) { total += AdvisorManager.Instance().advisors.Count; }
        return total;
    }
    /// <summary>
    /// Returns the speed of the caravan
    /// </summary>
    /// <param name="orth">Check whether the environment is orthographic</param>
    /// <returns></returns>
    public float GetCaravanSpeed(bool orth)
    {
        // Returns a multiplier that grows as the label gets slower; when no case matches it logs
        // an error and returns 0. The orth flag picks one of two value scales and wordings, and
        // the cases are tried in order, so the first match wins.
        float x = 0;
        if (orth)
        {
            // Any oxen, sheep or goats force the slowest case whatever the mounts, which is why
            // oxen need not appear in the seat test below.
            if (_Oxen > 0 || _Sheep > 0 || _Goats > 0) // inversed
            {
                x = (2f);
                _Speed = "Very Slowly";
            }
            else if (GetInventorySize("Advisors,Guards") - GetInventorySize("Horses") - (GetInventorySize("Camels") * 2) > 0)
            {
                x = (1.4f);
                _Speed = "Slowly";
            }
            else if (_Camels > 0)
            {
                x = (1f);
                _Speed = "Fast";
            }
            else if (_Horses > 0)
            {
                x = (0.7f);
                _Speed = "Very Fast";
            }
            else
                Debug.LogError("No Movement");
        }
        else
        {
            // Same order of cases, with values 4, 2, 1.4 and 1 and the adjective wording.
            if (_Oxen > 0 || _Sheep > 0 || _Goats > 0) // inversed
            {
                x = (4f);
                _Speed = "Very Slow";
            }
            else if (GetInventorySize("Advisors,Guards") - GetInventorySize("Horses") - (GetInventorySize("Camels")*2) > 0)
            {
                x = (2f);
                _Speed = "Slow";
            }
            else if (_Camels > 0)
            {
                x = (1.4f);
                _Speed = "Fast";
            }
            else if (_Horses > 0)
            {
                x = (1f);
                _Speed = "Very Fast";
            }
            else
                Debug.LogError("No Movement");
        }
        return x;
    }
    /// <summary>
    /// Check for specific spirit
    /// </summary>
    /// <param name="x">Lower bound</param>
    /// <param name="y">Higher bound</param>
    /// <returns></returns>
    public int CheckSpirit(float x, float y)
    {
        // Returns 1 or 0 rather than a bool; both bounds are inclusive, so a spirit of 1 falls in
        // both (0.5, 1) and (1, 2).
        if (spirit >= x && spirit <= y)
            return 1;
        return 0;
    }
    /// <summary>
    /// Applies a  skill check change approach to changing spirit
    /// </summary>
    /// <param name="chance">Chance for spirit</param>
    /// <param name="skill">Skill to check</param>
    /// <param name="difficulty">Difficulty to check</param>
    public void ChangeSpirit(int chance, int skill, int difficulty)
    {
        // The change is proportional to the current spirit, amount = spirit * chance * luck / 100,
        // and this local amount hides the shared field of the same name. Example: spirit 1.2,
        // chance -15 and luck 1 give -0.18.
        float luck = IDManager.Instance().SkillCheck(skill, difficulty, 1);
        float amount = spirit * (chance * luck) / 100f;
        string s = string.Empty;
        if (amount < 0)
        {
            // The wording compares the change with 10% and 25% of the current spirit: -0.18
            // against 1.2 lies between -0.12 and -0.3, so the text reads "fell".
            if (amount > spirit * -0.1f)
                s = "The Caravan's spirit fell slightly";
            else if (amount < spirit * -0.1f && amount > spirit * -0.25f)
                s = "The Caravan's spirit fell";
            else
                s = "The Caravan's spirit fell greatly";
        }
        else
        {
            // A zero change lands here and reads as slightly raised.
            if (amount < spirit * 0.1f)
                s = "The Caravan's spirit was slightly raised";
            else if (amount > spirit * 0.1f && amount < spirit * 0.25f)
                s = "The Caravan's spirit was raised";
            else
                s = "The Caravan's spirit was greatly raised";
        }
        // The message reflects the unclamped change, and the clamp below can make the real change
        // smaller: a spirit of 1.9 plus 0.3 ends at 2.
        TradeUIManager.Instance().AddNotification(s, TradeUIManager.Goods.None, Color.white);
        spirit += amount;
        // Keeps spirit within 0.5 to 2.
        if (spirit > 2)
            spirit = 2f;
        if (spirit < 0.5f)
            spirit = 0.5f;
    }
    /// <summary>
    /// Applies a  skill check step approach to changing spirit
    /// </summary>
    /// <param name="chance1">Chance for spirit below a level</param>
    /// <param name="chance2">Chance for spirit above a level</param>
    /// <param name="skill">Skill to check</param>
    /// <param name="difficulty">Difficulty to check</param>
    public void ChangeSpirit2(int chance1, int chance2, int skill, int difficulty)
    {
        // Works like ChangeSpirit, except that chance1 applies while spirit is below 1 and chance2
        // from 1 upward. Example: spirit 0.8, chance1 20 and luck 1 give 0.16, which lies between
        // 0.08 and 0.2 and reads "was raised", leaving 0.96.
        float luck = IDManager.Instance().SkillCheck(skill, difficulty, 1);
        float amount = 0;
        if (spirit < 1f)
            amount = spirit * (chance1 * luck) / 100f;
        else
            amount = spirit * (chance2 * luck) / 100f;
        string s = string.Empty;
        if (amount < 0)
        {
            if (amount > spirit * -0.1f)
                s = "The Caravan's spirit fell slightly";
            else if (amount < spirit * -0.1f && amount > spirit * -0.25f)
                s = "The Caravan's spirit fell";
            else
                s = "The Caravan's spirit fell greatly";
        }
        else
        {
            if (amount < spirit * 0.1f)
                s = "The Caravan's spirit was slightly raised";
            else if (amount > spirit * 0.1f && amount < spirit * 0.25f)
                s = "The Caravan's spirit was raised";
            else
                s = "The Caravan's spirit was greatly raised";
        }
        // The notification and the clamp follow the same rules as in ChangeSpirit.
        TradeUIManager.Instance().AddNotification(s, TradeUIManager.Goods.None, Color.white);
        spirit += amount;
        if (spirit > 2)
            spirit = 2f;
        if (spirit < 0.5f)
            spirit = 0.5f;
    }
    /// <summary>
    /// Returns the caravan's inventory
    /// </summary>
    /// <returns></returns>
    public string GetInventory()
    {
        // Gives one "Name: count" line per stock field, each ending in a newline, the last one
        // included; advisors are not listed.
        return "Silver: " + _Silver + "\n"
                  + "Provisions: " + _Provisions + "\n"
                  + "Silk: " + _Silk + "\n"
                  + "Spices: " + _Spices + "\n"
                  + "Wool: " + _Wool + "\n"
                  + "Sheep: " + _Sheep + "\n"
                  + "Goats: " + _Goats + "\n"
                  + "Camels: " + _Camels + "\n"
                  + "Horses: " + _Horses + "\n"
                  + "Oxen: " + _Oxen + "\n"
                  + "Guards: " + _Guards + "\n";
    }
    /// <summary>
    /// Sets the max weight the caravan can carry
    /// </summary>
    public void SetMaxWeight()
    {
        // Capacity is the sum of the per-head animal capacities; people riding the mounts then
        // count against it, with a horse seating one and a camel or an ox two.
        maxWeight = _SheepWeight * _Sheep + _GoatWeight * _Goats + _HorseWeight * _Horses + _CamelWeight * _Camels + _OxenWeight * _Oxen;
        // When people outnumber seats, only those who ride are charged, so the human load is
        // min(people, seats) * 150. Example: 2 horses and 1 camel give a max of 1300 and 4 seats;
        // 5 people and 300 goods give 300 + 4 * 150 = 900.
        if(_Guards + AdvisorManager.Instance().advisors.Count > _Horses + _Camels * 2 + _Oxen * 2)
        {
            curWeight = GoodsWeight() + (_Horses + _Camels * 2 + _Oxen * 2) * _HumanWeight;
        }
        else
            curWeight = GoodsWeight() + _Guards * _HumanWeight + AdvisorManager.Instance().advisors.Count * _HumanWeight;
        // Clamping keeps curWeight within 0 to maxWeight, so the free space maxWeight - curWeight
        // is never negative; with no animals both end at 0.
        curWeight = Mathf.Clamp(curWeight, 0, maxWeight);
    }
    /// <summary>
    /// Returns the weight of the specified good
    /// </summary>
    /// <param name="item">Item</param>
    /// <returns></returns>
    public int GetGoodWeight(string item)
    {
        // Returns the change one unit makes to load minus capacity: a positive value uses space
        // and a negative one frees it. humanWeight is non-zero only while some people walk,
        // because a new mount would then seat them and add their weight back as load.
        int humanWeight = 0;
        if (_Guards + AdvisorManager.Instance().advisors.Count > _Horses + _Camels * 2 + _Oxen * 2)
            humanWeight = _HumanWeight;
        switch (item)
        {
            //Lived Animals
            case "Sheep":
                return -_SheepWeight;
            case "Goat":
            case "Goats":
                return -_GoatWeight;
            case "Horse":
            case "Horses":
                // Example while people walk: a horse gives -200 + 150 = -50 and a camel -900 + 300
                // = -600; when everyone rides they give -200 and -900.
                return -_HorseWeight + humanWeight;
            case "Camel":
            case "Camels":
                return -_CamelWeight + humanWeight * 2;
            case "Oxen":
                return -_OxenWeight + humanWeight * 2;
            // Everything else, including goods, provisions, guards and unknown names, weighs 1.
            default: return 1;
        }
    }
    /// <summary>
    /// Returns 0 or 1 if the weight to trade is carriable by the caravan
    /// </summary>
    /// <param name="item1">1st item for trade</param>
    /// <param name="item1Value">The amount of the first item</param>
    /// <param name="item2">2nd item for trade</param>
    /// <param name="item2Value">The amount of the second item</param>
    /// <returns></returns>
    public int Carry(string item1, int item1Value, string item2, int item2Value)
    {
        // Returns 1 or 0. Because animals carry negative weights, giving animals away raises x and
        // taking them on lowers it, while maxWeight stays at its current value.
        SetMaxWeight();
        float x = curWeight;
        // item1 is given up and item2 taken on, each amount weighed with its own item's unit
        // weight.
        x += GetGoodWeight(item2) * item2Value;
        x -= GetGoodWeight(item1) * item1Value;
        // Example with everyone riding: curWeight 1200 and maxWeight 1300; trading 2 horses for
        // 100 Silk gives 1200 + 400 + 100 = 1700 and returns 0, while trading 100 Silver for 2
        // horses gives 1200 - 100 - 400 = 700 and returns 1.
        if (x <= maxWeight)
            return 1;
        return 0;

    }
    /// <summary>
    /// Applies luck value to amount
    /// </summary>
    /// <param name="item">Item to check</param>
    /// <param name="chance">Old chance</param>
    /// <param name="multi">Amount to remove from multi</param>
    /// <returns></returns>
    protected int ItemFunction(int item, int chance, float multi)
    {
        // Dividing chance by the luck multiplier turns a better roll into a smaller loss; the
        // result is floored and stored in the shared amount field for the caller's notification.
        // Example: item 7, chance 10 and multi 1 give 0.7, which floors to 0.
        amount = Mathf.FloorToInt(item * ((chance / multi) / 100f));
        // Caps the loss at the whole stock, so a chance above 100 can take everything but no more:
        // item 7, chance 150 and multi 1 give 10, which is cut to 7.
        if (item - amount < 0)
        {
            amount = item;
        }
        else if (item == 0)
            amount = 0;
        return amount;
    }
    /// <summary>
    /// Returns the Caravan's spirit level
    /// </summary>
    /// <returns></returns>
    public string GetSpirit()
    {
        // The bands are checked upward and the first upper bound above spirit wins; they are 0.1
        // wide up to 1.2 and 0.2 wide above. Example: spirit 1.25 passes the tests up to 1.2 and
        // returns "Quite Bold". The spirit methods cap spirit at 2, so "Beyond Bold" appears only
        // at exactly 2 unless the public field is set directly.
        if (spirit < 0.6)
        {
            return "Utterly Forlorn";
        }
        if (spirit < 0.7)
        {
            return "Extremely Forlorn";
        }
        if (spirit < 0.8)
        {
            return "Very Forlorn";
        }
        if (spirit < 0.9)
        {
            return "Quite Forlorn";
        }
        if (spirit < 1)
        {
            return "Unsettled";
        }
        if (spirit < 1.1)
        {
            return "Contented";
        }
        if (spirit < 1.2)
        {
            return "Bold";
        }
        if (spirit < 1.4)
        {
            return "Quite Bold";
        }
        if (spirit < 1.6)
        {
            return "Very Bold";
        }
        if (spirit < 1.8)
        {
            return "Extremely Bold";
        }
        if (spirit < 2)
        {
            return "Utterly Bold";
        }
        return "Beyond Bold";
    }

    /// <summary>
    /// Increases the rep of a culture
    /// </summary>
    /// <param name="amount">Reputation amount</param>
    /// <param name="culture">Culture</param>
    public void ChangeCultureRep(int amount, string culture)
    {
        // Builds the notification from a display name for the culture and a phrase for the size of
        // the change, then applies the change.
        string operand = string.Empty;
        string empire = string.Empty;
        string reputation = "The reputation of the caravan among the ";
        switch (culture)
        {
            case "Roman":
                empire = "Romans";
                break;
            case "Parthian":
                empire = "Parthians";
                break;
            case "Kushan":
                empire = "Kushan";
                break;
            case "Han":
                empire = "Han";
                break;
            case "Nomad":
                empire = "Nomads";
                break;
            default:
                empire = " locals";
                break;
        }
        // The wording uses fixed steps: a change smaller than 10 in size is slight, 10 to 99 is
        // normal, and 100 or more is great. A zero amount reads as slightly raised.
        if (amount < 0)
        {
            if (amount > -10)
                operand = " fell slightly";
            else if (amount <= -10 && amount > -100)
                operand = " fell";
            else
                operand = " fell greatly";
        }
        else{
            if (amount < 10)
                operand = " was slightly raised";
            else if (amount >= 10 && amount < 100)
                operand = " was raised";
            else
                operand = " was greatly raised";
        }
        // "All" adds the amount to every culture and rewrites the message to speak of the
        // caravan's overall reputation. An unknown culture logs an error and changes no
        // reputation, yet the notification below is still posted with the locals wording.
        switch (culture)
        {
            case "Nomad":
                _NomadRep += amount;
                break;
            case "Parthian":
                _ParthianRep += amount;
                break;
            case "Roman":
                _RomanRep += amount;
                break;
            case "Kushan":
                _KushanRep += amount;
                break;
            case "Han":
                _HanRep += amount;
                break;
            case "All":
                _NomadRep += amount;
                _ParthianRep += amount;
                _RomanRep += amount;
                _KushanRep += amount;
                _HanRep += amount;
                reputation = "The caravan's reputation";
                empire = string.Empty;
                break;
            default:
                Debug.LogError(culture + " is not a valid culture");
                break;
        }
        TradeUIManager.Instance().AddNotification(reputation + empire + operand, TradeUIManager.Goods.None, Color.white);
        // Any positive change fires the befriend and ally events, whatever the culture or the
        // resulting rank.
        if (amount > 0)
        {
            EventManager.Instance().NotifyBefriend();
            EventManager.Instance().NotifyAlly();
        }
    }
    /// <summary>
    /// Returns the reputation of the the specified culture
    /// </summary>
    /// <param name="culture">Country</param>
    /// <returns></returns>
    public int GetRep(string culture)
    {
        // Accepts single cultures only; "All" or any other name logs an error and returns 0.
        switch (culture)
        {
            case "Nomad":
                return _NomadRep;
            case "Parthian":
                return _ParthianRep;
            case "Roman":
                return _RomanRep;
            case "Kushan":
                return _KushanRep;
            case "Han":
                return _HanRep;
            default:
                Debug.LogError(culture + " is not a valid culture");
                return 0;
        }
    }
    /// <summary>
    /// Returns the reputation from an amount
    /// </summary>
    /// <param name="rep">Amount</param>
    /// <returns></returns>
    public string Reputation(int rep)
    {
        // Negative thresholds are tried from the most negative and positive ones from the highest,
        // so the first match is the most extreme band reached. Example: -300 fails -1000, -750 and
        // -500 and matches -250 as "Quite Hostile"; values strictly between -50 and 50 stay
        // "Neutral".
        string reputation = "Neutral";
        if (rep <= -1000)
            reputation = "Enemy";
        else if (rep <= -750)
            reputation = "Hated";
        else if (rep <= -500)
            reputation = "Very Hostile";
        else if (rep <= -250)
            reputation = "Quite Hostile";
        else if (rep <= -100)
            reputation = "Hostile";
        else if (rep <= -50)
            reputation = "Uncivil";
        else if (rep >= 1000)
            reputation = "Allied";
        else if (rep >= 750)
            reputation = "Admired";
        else if (rep >= 500)
            reputation = "Very Friendly";
        else if (rep >= 250)
            reputation = "Quite Friendly";
        else if (rep >= 100)
            reputation = "Friendly";
        else if (rep >= 50)
            reputation = "Civil";
        return reputation;

    }
    /// <summary>
    /// Returns 1.1f and consumes the bonus if _Bonus contains the skill, 1.0f otherwise
    /// </summary>
    /// <param name="skill">Skill to check</param>
    /// <returns></returns>
    public float UseBonus(string skill)
    {
        // Matching is by substring against the concatenated string, and Replace strips every
        // occurrence. Example: after SetBonus("Scout") turns "None" into "NoneScout",
        // UseBonus("Scout") restores "None" and returns 1.1, and a second call returns 1.0.
        if (_Bonus.Contains(skill))
        {
            _Bonus = _Bonus.Replace(skill, string.Empty);
            return 1.1f;
        }
        return 1.0f;
    }
    /// <summary>
    /// Sets the Bonus
    /// </summary>
    /// <param name="skill">Skill to set bonus to</param>
    public void SetBonus(string skill)
    {
        // The containment test stops a skill from being stacked, so a skill is never added while
        // it is already in the string.
        if(!_Bonus.Contains(skill))
            _Bonus+= skill;
    }
    /// <summary>
    /// Checks for survival, and triggers lose state when starvation occurs
    /// </summary>
    public void CheckSurvival()
    {
        // Main Check
        if (_DaysGone >= 2 && _Provisions == 0)
        {
            // Starvation ends the game on the third consecutive call with no provisions: the first
            // two calls raise _DaysGone to 1 and then 2, and the third sees 2 and loses. The
            // return skips the death's door check.
            LoseState.Instance().LoseGame();
            return;
        }
        else if (_Provisions == 0)
        {
            AudioManager.Instance().PlaySound("NoProvisions", "Music");
            TradeUIManager.Instance().AddNotification("The Provisions have run out...find food quickly!", TradeUIManager.Goods.None, Color.white);
            // Each call without provisions lowers spirit by 15%, with a floor of 0.5: 0.55 becomes
            // 0.4675 and then 0.5, which also trips the death's door check below on the same call.
            this.spirit *= 0.85f;
            if (this.spirit < 0.5f)
                this.spirit = 0.5f;
            _DaysGone++;
        }
        else if (_Provisions > 0)
        {
            // Having provisions clears the day counter; _DeathsDoor is cleared by the check below
            // on the same call, because provisions are then non-zero.
            _DaysGone = 0;
        }
        // Death's Door Check
        if (!_DeathsDoor && spirit <= 0.5f && _Provisions == 0)
        {
            // Death's door allows one more call: the call that first finds spirit at or below 0.5
            // with no provisions only sets the flag, and the next call in the same state loses
            // even while _DaysGone is below 2. Example: with spirit at 0.5, the first empty call
            // sets the flag and the second one loses.
            _DeathsDoor = true;
        }
        else if (_DeathsDoor)
        {
            // Getting food back, or raising spirit above 0.5, clears the flag.
            if (spirit <= 0.5f && _Provisions == 0)
                LoseState.Instance().LoseGame();
            else
                _DeathsDoor = false;
        }
    }
    /// <summary>
    /// Returns the total combatants in the caravan
    /// </summary>
    /// <returns></returns>
    public int GetCombatants()
    {
        // Adds the guards, the combatants AdvisorManager reports, and the smaller of guards +
        // advisors and horses. Example: 3 guards, 2 advisors of whom 1 is a combatant, and 4
        // horses give 3 + 1 + 4 = 8; with 10 horses the last term stops at 5, giving 9.
        int x = _Guards;
        x += AdvisorManager.Instance().GetCombatantCount();
        if (_Guards + AdvisorManager.Instance().advisors.Count < _Horses)
            x += _Guards + AdvisorManager.Instance().advisors.Count;
        else
            x += _Horses;
        return x;
    }
    /// <summary>
    /// Returns the cost of the specfied good
    /// </summary>
    /// <param name="good">Good</param>
    /// <param name="culture">Culture to return from</param>
    /// <returns></returns>
    public int GetCost(string good, int culture)
    {
        // culture picks a column in the cost arrays and must be 0 to 4 for the array goods;
        // Provisions cost 1 for any culture, and a good that is not listed, Guards included,
        // returns 0.
        switch(good)
        {
            case "Horses":
                return _HorseCost[culture];
            case "Camels":
                return _CamelCost[culture];
            case "Oxen":
                return _OxenCost[culture];
            case "Sheep":
                return _SheepCost[culture];
            case "Goats":
                return _GoatCost[culture];
            case "Provisions":
                return 1;
            case "Wool":
                return _WoolCost[culture];
            case "Silver":
                return _SilverCost[culture];
            case "Spices":
                return _SpicesCost[culture];
            case "Silk":
                return _SilkCost[culture];
        }
        return 0;
    }
    /// <summary>
    /// Reset the doom and days gone
    /// </summary>
    public void ResetSurvival()
    {
        // Clears both starvation counters and leaves spirit and provisions as they are.
        _DaysGone = 0;
        _DeathsDoor = false;
    }
    /// <summary>
    /// Returns all of the caravan's inventory in a list
    /// </summary>
    /// <returns></returns>
    public int[] GetAllInventory()
    {
        // Uses the fixed order Provisions, Silver, Silk, Spices, Wool, Horses, Camels, Oxen,
        // Sheep, Goats, Guards, which SetInventory reads back by index, so the two must change
        // together.
        return new int[11] { _Provisions, _Silver, _Silk, _Spices, _Wool, _Horses, _Camels, _Oxen, _Sheep, _Goats, _Guards };
    }
    /// <summary>
    /// Returns the caravan's inventory from a list
    /// </summary>
    /// <param name="i">Return list</param>
    public void SetInventory(int[] i)
    {
        // Needs at least 11 entries in GetAllInventory's order; a shorter array throws
        // IndexOutOfRangeException after the earlier fields are already written. SetMaxWeight is
        // not called, so maxWeight and curWeight stay stale until the next method that calls it.
        _Provisions = i[0];
        _Silver = i[1];
        _Silk = i[2];
        _Spices = i[3];
        _Wool = i[4];
        _Horses = i[5];
        _Camels = i[6];
        _Oxen = i[7];
        _Sheep = i[8];
        _Goats = i[9];
        _Guards = i[10];
    }
    /// <summary>
    /// Returns all of the reputations in the caravan
    /// </summary>
    /// <returns></returns>
    public int[] GetAllReputation()
    {
        // Uses the order Roman, Parthian, Kushan, Han, Nomad, which SetAllReputation reads back by
        // index.
        return new int[5] { _RomanRep, _ParthianRep, _KushanRep, _HanRep, _NomadRep };
    }
    /// <summary>
    /// Sets the reputations of the caravan
    /// </summary>
    /// <param name="i">Reputation List</param>
    public void SetAllReputation(int[] i)
    {
        // Needs at least 5 entries in GetAllReputation's order.
        _RomanRep = i[0];
        _ParthianRep = i[1];
        _KushanRep = i[2];
        _HanRep = i[3];
        _NomadRep = i[4];
    }
    /// <summary>
    /// Returns the number of days without provisions
    /// </summary>
    /// <returns></returns>
    public int GetDaysGone()
    {
        return _DaysGone;
    }
    /// <summary>
    /// Returns whether the caravan is at death's door
    /// </summary>
    /// <returns></returns>
    public bool GetDeathsDoor()
    {
        return _DeathsDoor;
    }
    /// <summary>
    /// Sets whether the caravan is at death's door, and the number of days without food
    /// </summary>
    /// <param name="dg">Days gone</param>
    /// <param name="dd">Is at death's door</param>
    public void SetDoom(int dg, bool dd)
    {
        // Restores both starvation counters together, for example from values GetDaysGone and
        // GetDeathsDoor returned, so CheckSurvival picks up the same countdown.
        _DaysGone = dg;
        _DeathsDoor = dd;
    }
    /// <summary>
    /// Sets Empire War Value
    /// </summary>
    /// <param name="culture">Targeted Culture War</param>
    public void DeclareWar(string culture)
    {
        // The event is sent before the state check, so EventManager hears every declaration, even
        // against a culture already at war; the notification is posted only when a flag changes or
        // the name is not one of the five.
        EventManager.Instance().NotifyDeclareWar(culture);
        switch (culture)
        {
            case "Roman":
                if (_AtWarRoman) return;
                _AtWarRoman = true;
                break;
            case "Parthian":
                if (_AtWarParthian) return;
                _AtWarParthian = true;
                break;
            case "Kushan":
                if (_AtWarKushan) return;
                _AtWarKushan = true;
                break;
            case "Han":
                if (_AtWarHan) return;
                _AtWarHan = true;
                break;
            case "Nomad":
                if (_AtWarNomad) return;
                _AtWarNomad = true;
                break;
        }
        TradeUIManager.Instance().AddNotification("You are now at war with the " + culture + " Empire", TradeUIManager.Goods.None, Color.white);
    }
    /// <summary>
    /// Sets Empire Peace
    /// </summary>
    /// <param name="culture">Targeted Culture Peace</param>
    public void DeclarePeace(string culture)
    {
        // Mirrors DeclareWar: the event fires first, and the notification appears only when a war
        // flag is cleared or the name is not one of the five.
        EventManager.Instance().NotifyDeclarePeace(culture);
        switch (culture)
        {
            case "Roman":
                if (!_AtWarRoman) return;
                _AtWarRoman = false;
                break;
            case "Parthian":
                if (!_AtWarParthian) return;
                _AtWarParthian = false;
                break;
            case "Kushan":
                if (!_AtWarKushan) return;
                _AtWarKushan = false;
                break;
            case "Han":
                if (!_AtWarHan) return;
                _AtWarHan = false;
                break;
            case "Nomad":
                if (!_AtWarNomad) return;
                _AtWarNomad = false;
                break;
        }
        TradeUIManager.Instance().AddNotification("You are now at peace with the " + culture + " Empire", TradeUIManager.Goods.None, Color.white);
    }
    /// <summary>
    /// Checks whether the caravan is at war with the specified culture
    /// </summary>
    /// <param name="culture">Culture</param>
    /// <returns></returns>
    public bool AtWar(string culture)
    {
        // A name that is not one of the five returns false, the same as peace.
        switch (culture)
        {
            case "Roman":
                return _AtWarRoman;
            case "Parthian":
                return _AtWarParthian;
            case "Kushan":
                return _AtWarKushan;
            case "Han":
                return _AtWarHan;
            case "Nomad":
                return _AtWarNomad;
        }
        return false;
    }
}
