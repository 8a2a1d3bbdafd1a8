/*
 * Central relay for game-wide notifications. Each event has its own delegate type, other scripts
 * subscribe to it, and code that wants to announce something calls the matching Notify method on
 * the single instance returned by Instance(). Each Notify method invokes its event only when at
 * least one handler is attached. Handlers run synchronously, in subscription order, before the
 * call returns. The instance survives scene loads, and any later copy removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour 
{
    #region Delegates

    //time event advancement delegate
    public delegate void OnAdvanceTime(float timeAdvanced);
    /// <summary>
    /// Declared as an event, so outside classes can only add or remove handlers; NotifyAdvanceTime
    /// is their only way to raise it, and the same holds for every event here.
    /// </summary>
    public event OnAdvanceTime onAdvanceTime;

    public delegate void OnAdvanceNight();
    public event OnAdvanceNight onAdvanceNight;
    

    //stuff with advisor events
    public delegate void OnActivateAdvisors(int[] chosenFew);
    /// <summary>
    /// Carries the slot indices to activate; DestinyManager passes all four, 0 to 3.
    /// </summary>
    public event OnActivateAdvisors onActivateAdvisors;

    public delegate void OnDeactivateAdvisors();
    /// <summary>
    /// Raised by DestinyManager.BackUp before a selection step is shown again.
    /// </summary>
    public event OnDeactivateAdvisors onDeactivateAdvisors;

    public delegate void OnTurnAround();
    public event OnTurnAround onTurnAround;


    //stuff with map loading on starting screen
    public delegate void OnMapLoaded();
    public event OnMapLoaded onMapLoaded;


    //stuff with fixed movement
    public delegate void OnFixedMovement(bool active);
    public event OnFixedMovement onFixedMovement;

    public delegate void OnFreeMovement(bool active);
    public event OnFreeMovement onFreeMovement;


    //stuff with SilkSpeak Events
    public delegate void OnSilkSpeakEvent(string eventName);
    public event OnSilkSpeakEvent onSilkSpeakEvent;

    public delegate void OnEventEnd();
    public event OnEventEnd onEventEnd;


    //stuff with npc action delegate
    public delegate void OnNpcAction();
    /// <summary>
    /// Raised by DestinyManager once a loaded game's selection screen finishes fading, while
    /// RosterMenu.start is true.
    /// </summary>
    public event OnNpcAction onNpcAction;

    public delegate void OnNpcInaction();
    public event OnNpcInaction onNpcInaction;


    //stuff with roster delegate
    public delegate void OnRosterOpen(bool b);
    public event OnRosterOpen onRosterOpen;


    //stuff with caravan trading delegate
    public delegate void OnEnterSettlement(List<SettlementData.Stall> stalls, GameObject town);
    /// <summary>
    /// Handlers receive the same stall list and town object the caller passed in.
    /// </summary>
    public event OnEnterSettlement onEnterSettlement;


    public delegate void OnExitSettlement();
    /// <summary>
    /// Raised by DestinyManager once a new game's selection screen has faded out and its four
    /// advisors are removed.
    /// </summary>
    public event OnExitSettlement onExitSettlement;


    public delegate void OnArrangeMap(int max, Vector2 x, Vector2 y);
    public event OnArrangeMap onArrangeMap;


    //stuff with movement buttons
    public delegate void OnMovementStart();
    public event OnMovementStart onMovementStart;

    public delegate void OnMovementEnd();
    public event OnMovementEnd onMovementEnd;


    //stuff with rotation arrow
    public delegate void OnRotate();
    public event OnRotate onRotate;

    public delegate void OnRotated(int angle);
    public event OnRotated onRotated;


    //stuff with buildings
    public delegate void OnTrade();
    public event OnTrade onTrade;


    public delegate void OnExitTrade();
    public event OnExitTrade onExitTrade;

    public delegate void OnDeclareWar(string culture);
    public event OnDeclareWar onDeclareWar;

    public delegate void OnDeclarePeace(string culture);
    public event OnDeclarePeace onDeclarePeace;

    public delegate void OnVisit(string townName);
    public event OnVisit onVisit;

    public delegate void OnSacrifice(string sacrificeType);
    public event OnSacrifice onSacrifice;

    public delegate void OnCollect();
    public event OnCollect onCollect;

    

    public delegate void OnDefeat(string npcType);
    public event OnDefeat onDefeat;

    public delegate void OnCapture();
    public event OnCapture onCapture;

    public delegate void OnBefriend();
    public event OnBefriend onBefriend;

    public delegate void OnAlly();
    public event OnAlly onAlly;

    public delegate void OnSettlementReset();
    public event OnSettlementReset onSettlementReset;

    public delegate void OnMapToggle(bool set);
    public event OnMapToggle onMapToggle;

    #endregion

    /// <summary>
    /// Holds the first instance to wake; Instance() returns null before that.
    /// </summary>
    private static EventManager _eventManager;

    void Awake()
    {
        if (!_eventManager)
        {
            _eventManager = this;

            // Kept across scene loads, which is why a copy found in a later scene has to remove
            // itself.
            DontDestroyOnLoad(this);

            if (!_eventManager)
            {
                Debug.LogError("There is no 'EventManager' in the scene!");
            }
        }
        else if (_eventManager != this)
        {
            // A second manager logs its name and destroys its GameObject, while the first one
            // keeps its subscribers.
            Debug.LogWarning("Removing duplicate 'EventManager': " + name);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Callers that run before this object's Awake get null.
    /// </summary>
    public static EventManager Instance()
    {
        return _eventManager;
    }
   
    #region Notifications

    public void NotifyAdvanceTime(float timeAdvanced)
    {
        // The null check is needed because invoking an event with no handlers throws
        // NullReferenceException; every Notify method below follows the same pattern.
        if(onAdvanceTime != null)
        {
            onAdvanceTime(timeAdvanced);
        }
    }

    public void NotifyAdvanceNight()
    {
        if (onAdvanceNight != null)
        {
            onAdvanceNight();
        }
    }

    public void NotifyActivateAdvisors(int[] chosenFew)
    {
        if(onActivateAdvisors != null)
        {
            // The array is handed over as is, so a handler that changes it also changes the
            // caller's array.
            onActivateAdvisors(chosenFew);
        }
    }

    public void NotifyDeactivateAdvisors()
    {
        if(onDeactivateAdvisors != null)
        {
            onDeactivateAdvisors();
        }
    }

    public void NotifyTurnAround()
    {
        if(onTurnAround != null)
        {
            onTurnAround();
        }
    }

    public void NotifyMapLoaded()
    {
        if(onMapLoaded != null)
        {
            onMapLoaded();
        }
    }

    public void NotifyFixedMovement(bool active)
    {
        if(onFixedMovement != null)
        {
            onFixedMovement(active);
        }
    }

    public void NotifyFreeMovement(bool active)
    {
        if(onFreeMovement != null)
        {
            onFreeMovement(active);
        }
    }

    public void NotifySilkSpeakEvent(string eventName)
    {
        if(onSilkSpeakEvent != null)
        {
            onSilkSpeakEvent(eventName);
        }
    }

    public void NotifyNpcAction()
    {
        if(onNpcAction != null)
        {
            onNpcAction();
        }
    }

    public void NotifyNpcInaction()
    {
        if(onNpcInaction != null)
        {
            onNpcInaction();
        }
    }

    public void NotifyRosterOpen(bool b)
    {
        if (onRosterOpen != null)
        {
            onRosterOpen(b);
        }
    }

    public void NotifyEnterSettlement(List<SettlementData.Stall> stalls, GameObject town)
    {
        if (onEnterSettlement != null)
        {
            onEnterSettlement(stalls, town);
        }
    }

    public void NotifyExitSettlement()
    {
        if (onExitSettlement != null)
        {
            onExitSettlement();
        }
    }

    public void NotifyArrangeMap(int max, Vector2 x, Vector2 y)
    {
        if(onArrangeMap != null)
        {
            // The three values reach handlers unchanged, in the same order.
            onArrangeMap(max, x, y);
        }
    }

    public void NotifyMovementStart()
    {
        if(onMovementStart != null)
        {
            onMovementStart();
        }
    }

    public void NotifyMovementEnd()
    {
        if(onMovementEnd != null)
        {
            onMovementEnd();
        }
    }

    public void NotifyRotate()
    {
        if(onRotate != null)
        {
            onRotate();
        }
    }

    public void NotifyEventEnd()
    {
        if(onEventEnd != null)
        {
            onEventEnd();
        }
    }

    public void NotifyTrade()
    {
        if(onTrade != null)
        {
            onTrade();
        }
    }

    public void NotifyExitTrade()
    {
        if(onExitTrade != null)
        {
            onExitTrade();
        }
    }

    public void NotifyRotated(int angle)
    {
        if(onRotated != null)
        {
            onRotated(angle);
        }
    }

    public void NotifyDeclareWar(string culture)
    {
        if(onDeclareWar != null)
        {
            onDeclareWar(culture);
        }
    }

    public void NotifyDeclarePeace(string culture)
    {
        if(onDeclarePeace != null)
        {
            onDeclarePeace(culture);
        }
    }

    public void NotifyVisit(string townName)
    {
        if(onVisit != null)
        {
            onVisit(townName);
        }
    }

    public void NotifySacrifice(string sacrificeType)
    {
        if(onSacrifice != null)
        {
            onSacrifice(sacrificeType);
        }
    }

    public void NotifyCollect()
    {
        if(onCollect != null)
        {
            onCollect();
        }
    }

    public void NotifyDefeat(string npcType)
    {
        if(onDefeat != null)
        {
            onDefeat(npcType);
        }
    }

    public void NotifyCapture()
    {
        if(onCapture != null)
        {
            onCapture();
        }
    }

    public void NotifyBefriend()
    {
        if(onBefriend != null)
        {
            onBefriend();
        }
    }

    public void NotifyAlly()
    {
        if(onAlly != null)
        {
            onAlly();
        }
    }

    public void NotifySettlementReset()
    {
        if(onSettlementReset != null)
        {
            onSettlementReset();
        }
    }

    public void NotifyMapToggle(bool set)
    {
        if(onMapToggle != null)
        {
            onMapToggle(set);
        }
    }

    #endregion
}
