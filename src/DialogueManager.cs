/*
 * Runs one dialogue event at a time and queues event names that arrive while one is running.
 * Starting an event loads its entries through DialogueReader and gives each advisor the first
 * entry whose ID passes BreakDownID for that advisor. It then activates at most four of those
 * advisors through EventManager. BreakDownID splits an ID into OR parts, AND conditions and
 * comparisons, and scores each side with IDManager. When EventManager reports an event's end, the
 * next queued name starts, or NPC inaction is announced if nothing is waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogueManager : MonoBehaviour {

    /// <summary>
    /// Single live instance, set in Awake; Instance() returns null until then.
    /// </summary>
    private static DialogueManager _dialogueManager;

    /// <summary>
    /// Entries loaded for the current event; an empty array when the file yields none.
    /// </summary>
    private DialogueReader.SilkSpeak[] _TestDialogue;
    /// <summary>
    /// IDs already matched in the current event; CheckIDs makes a matched ID fail for every later
    /// advisor, so an ID passes for at most one advisor per event.
    /// </summary>
    public List<string> _UsedIDs;

    [SerializeField]
    protected DialogueReader _DialogueReader;
    [SerializeField]
    protected IDManager _IDManager;

    /// <summary>
    /// Event names waiting for the running event to end, kept free of duplicates.
    /// </summary>
    private List<string> backlog = new List<string>();
    /// <summary>
    /// Set from the start of an event until OnEventEnd; while it is set, new names go to the
    /// backlog instead of starting.
    /// </summary>
    private bool eventOn;
    public bool nightGone = false;
    protected int numOfAdvisors = 0;
    /// <summary>
    /// Name of the running event, which OnEventEnd moves behind other queued names.
    /// </summary>
    protected string _CurrentEvent;

    public static DialogueManager Instance() {
        return _dialogueManager;
    }

    /// <summary>
    /// Keeps the first instance; any later copy destroys its own GameObject, so only one manager
    /// handles events.
    /// </summary>
    void Awake () {
        if (_dialogueManager != null) {
            Destroy(this.gameObject);
        } else {
            _dialogueManager = this;
        }
	}

    private void Start() {
        EventManager.Instance().onSilkSpeakEvent += OnSilkSpeakEvent;
        EventManager.Instance().onEventEnd += OnEventEnd;
    }

    /// <summary>
    /// Starts the named event, or queues it when one is already running; queued names are started
    /// from OnEventEnd.
    /// </summary>
    public void OnSilkSpeakEvent(string eventName) {
        if (!eventOn) {
            eventOn = true;
            
        } else {
            if (!backlog.Contains(eventName)) {
                backlog.Add(eventName);
                Debug.Log("New event " + eventName);
            }
            return;
        }
        _CurrentEvent = eventName;
        // Reset before matching so that IDs used in the previous event can match again.
        _UsedIDs = new List<string>();
        // FindFile returns null when the file is missing or unreadable; that event has no
        // dialogue.
        _TestDialogue = _DialogueReader.FindFile(eventName) ?? new DialogueReader.SilkSpeak[0];
        numOfAdvisors = 0;
        // Each advisor is cleared first, so an advisor without a passing entry ends up with empty
        // dialogue and no effects, which ChooseAdvisors then drops.
        for (int i = 0; i < AdvisorManager.Instance().advisors.Count; i++) {
            AdvisorManager.Instance().advisors[i].dialogue = string.Empty;
            AdvisorManager.Instance().advisors[i].effects = new string[0];
            bool broken = false;
            // Entries are tried in file order and the first passing one wins; its index becomes
            // the advisor's order, which ChooseAdvisors uses for ranking.
            for (int a = 0; a < _TestDialogue.Length; a++) {
                if (BreakDownID(_TestDialogue[a]._ID, i)) {
                    broken = true;
                    numOfAdvisors++;
                    AdvisorManager.Instance().advisors[i].dialogue = _TestDialogue[a]._Dialogue;
                    AdvisorManager.Instance().advisors[i].effects = _TestDialogue[a]._Effects;
                    AdvisorManager.Instance().advisors[i].order = a;
                    break;
                }
            }
            if (!broken) {
                AdvisorManager.Instance().advisors[i].dialogue = string.Empty;
            }
        }
        // With no speaker, NoDialogue ends the event on the next frame instead of activating
        // advisors.
        if (numOfAdvisors == 0) {
            Debug.LogError("No Advisors Have Dialogue");
            StartCoroutine(NoDialogue());
            return;
        }
        EventManager.Instance().NotifyActivateAdvisors(ChooseAdvisors());
    }

    /// <summary>
    /// Ends an event that no advisor speaks in the next frame, once every handler of the event has
    /// run, as a choice would end it; no advisor was shown, so the input state stays as it is.
    /// </summary>
    protected IEnumerator NoDialogue() {
        yield return null;
        InputManager.PlayState state = InputManager.Instance().currentState;
        EventManager.Instance().NotifyDeactivateAdvisors();
        InputManager.Instance().currentState = state;
        EventManager.Instance().NotifyEventEnd();
    }

    /// <summary>
    /// Returns true when any OR part passes for the given advisor and the ID is unused in this
    /// event, then records it as used. Example: "(Gold&gt;=3 AND NOT Sick) OR (Loyal)" passes if
    /// IDCheck scores "Gold" at least as high as "3" and "Sick" equal to "0", or "Loyal" equal to
    /// "1".
    /// </summary>
    public bool BreakDownID(string id, int advisor) {
        bool passed = true;
        string[] orConditions = id.Replace(" OR ", "|").Split('|');
        for (int i = 0; i < orConditions.Length; i++) {
            // Each OR part starts as passing; one failed comparison fails that part and moves on
            // to the next part.
            passed = true;
            // The whole ID is looked up, not the part, so once any part matches for one advisor
            // the ID fails for the rest of the event.
            if (!CheckIDs(id)) {
                string[] test = SeperateConditions(orConditions[i]);
                for (int a = 0; a < test.Length; a++) {
                    string[] testOp = SeperateOperator(test[a]);
                    // Both sides, literal numbers included, are scored through IDManager for this
                    // advisor.
                    int firstThing = _IDManager.IDCheck(testOp[0], advisor);
                    int secondThing = _IDManager.IDCheck(testOp[2], advisor);
                    if (!OperatorCheck(firstThing, testOp[1], secondThing)) {
                        passed = false;
                        break;
                    }
                }
                if (passed) {
                    _UsedIDs.Add(id);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Drops the first and last characters, which are the parentheses of an OR part, then splits on
    /// AND. A NOT condition becomes a comparison with 0. Example: "(A AND NOT B)" gives ["A",
    /// "B=0"].
    /// </summary>
    public string[] SeperateConditions(string id) {
        id = id.Substring(1, id.Length - 2);
        id = id.Replace(" AND ", "|");
        string[] seperatedConditions = id.Split('|');
        for (int i = 0; i < seperatedConditions.Length; i++) {
            if (seperatedConditions[i].Contains("NOT ")) {
                seperatedConditions[i] = seperatedConditions[i].Replace("NOT ", string.Empty);
                seperatedConditions[i] += "=0";
            }
        }
        return seperatedConditions;
    }

    /// <summary>
    /// Splits a condition into name, operator and right side. Text before the first of &gt; &lt; =
    /// ! is the name; after it, operator characters collect into the operator and all others into
    /// the right side. Example: "Gold&gt;=3" gives ["Gold", "&gt;=", "3"], and a bare "Loyal" keeps
    /// the defaults, giving ["Loyal", "=", "1"].
    /// </summary>
    public string[] SeperateOperator(string id) {
        string first = string.Empty;
        string ope = "=";
        string second = "1";
        bool isFirst = true;
        for (int a = 0; a < id.Length; a++) {
            if (isFirst) {
                if (id[a] == '>' || id[a] == '<' || id[a] == '=' || id[a] == '!') {
                    isFirst = false;
                    // Cleared here; because isFirst is now false, the block below then adds this
                    // same character to the operator.
                    ope = string.Empty;
                    second = string.Empty;
                } else {
                    first += id[a];
                }
            }
            if (!isFirst) {
                if (id[a] == '>' || id[a] == '<' || id[a] == '=' || id[a] == '!') {
                    ope += id[a];
                } else {
                    second += id[a];
                }
            }
        }
        string[] temp = new string[3];
        temp[0] = first;
        temp[1] = ope;
        temp[2] = second;
        return temp;
    }

    /// <summary>
    /// Compares the two scores with one of six operators; any other string, such as "==", logs an
    /// error and fails.
    /// </summary>
    public bool OperatorCheck(int first, string ope, int second) {
        switch (ope) {
            case "=":
                if(first == second) {
                    return true;
                } else {
                    return false;
                }
            case "<":
                if(first < second) {
                    return true;
                } else {
                    return false;
                }
            case ">":
                if(first > second) {
                    return true;
                } else {
                    return false;
                }
            case "<=":
                if(first <= second) {
                    return true;
                } else {
                    return false;
                }
            case ">=":
                if(first >= second) {
                    return true;
                } else {
                    return false;
                }
            case "!=":
                if(first > second || first < second) {
                    return true;
                } else {
                    return false;
                }
            default:
                Debug.LogError("Wrong Operator " + ope);
                return false;
        }
    }

    /// <summary>
    /// Returns indices into AdvisorManager's list for the advisors that have dialogue, at most
    /// four. Example: five speakers with orders 5, 2, 7, 0 and 3 yield those with orders 0, 2, 3
    /// and 5.
    /// </summary>
    public int[] ChooseAdvisors() {
        List<AdvisorStatus> temp = new List<AdvisorStatus>();
        List<int> chosenAdvisors = new List<int>();
        temp.AddRange(AdvisorManager.Instance().advisors);
        // Walks backwards so that RemoveAt does not shift entries still waiting to be checked.
        for (int i = temp.Count - 1; i >= 0; i--) {
            if (temp[i].dialogue == string.Empty) {
                temp.RemoveAt(i);
            }
        }

        if (temp.Count > 4) {
            int a = 0;
            // Moves any advisor whose order exceeds the next one's to the end and restarts. The
            // loop exits only once the orders ascend, so the first four are the advisors whose
            // entries come earliest in the file.
            while (a < temp.Count) {
                if (a < temp.Count - 1 && temp[a].order > temp[a + 1].order) {
                    temp.Add(temp[a]);
                    temp.RemoveAt(a);
                    a = 0;
                } else {
                    a++;
                }
            }
            for (int z = 0; z < 4; z++) {
                // IndexOf maps each chosen advisor back to its position in the shared list.
                chosenAdvisors.Add(AdvisorManager.Instance().advisors.IndexOf(temp[z]));
                Debug.Log("Chosen:" + z + " order:" + temp[z].order);
            }
        } else {
            // Four or fewer speakers are all chosen, in list order.
            for (int j = 0; j < temp.Count; j++) {
                chosenAdvisors.Add(AdvisorManager.Instance().advisors.IndexOf(temp[j]));
            }
        }
        
        return chosenAdvisors.ToArray();
    }

    protected void OnEventEnd() {
        eventOn = false;
        // A queued CampingScript at the front moves behind the other names, and so does a repeat
        // of the event that just ended. Example: ["CampingScript", "Storm"] becomes ["Storm",
        // "CampingScript"], and Storm starts.
        if (backlog.Count > 1 && backlog[0] == "CampingScript") {
            backlog.RemoveAt(0);
            backlog.TrimExcess();
            backlog.Add("CampingScript");
        }
        if (backlog.Count > 1 && backlog[0] == _CurrentEvent) {
            backlog.RemoveAt(0);
            backlog.TrimExcess();
            backlog.Add(_CurrentEvent);
        }
        if (backlog.Count > 0) {
            // eventOn is already false, so this call starts the event rather than queuing it; the
            // name is removed afterwards.
            OnSilkSpeakEvent(backlog[0]);
            backlog.RemoveAt(0);
            backlog.TrimExcess();
        } else {
            EventManager.Instance().NotifyNpcInaction();
        }
    }

    protected bool CheckIDs(string id) {
        for (int i = 0; i < _UsedIDs.Count; i++) {
            if (_UsedIDs[i] == id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Drops every queued name that contains CampingScript.
    /// </summary>
    public void DayEnd() {
        if (backlog.Count > 0) {
            backlog.RemoveAll(Camp);
        }
    }

    private bool Camp(string s) {
        return s.Contains("CampingScript");
    }

    /// <summary>
    /// Unsubscribes the handlers that Start added.
    /// </summary>
    void OnDestroy() {
        EventManager.Instance().onSilkSpeakEvent -= OnSilkSpeakEvent;
        EventManager.Instance().onEventEnd -= OnEventEnd;
    }
}
