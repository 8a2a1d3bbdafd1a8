/*
 * Runs the pause menu. Pausing freezes time, switches the InputManager play state and rebuilds
 * per-culture statistics from the visited settlements. One index, pauseValue, is moved by
 * MoveMenuUp and MoveMenuDown, drawn by Highlight and acted on by SelectChoice. It means Continue,
 * Controls or Quit in the main menu, and No or Yes in the quit confirmation. Quitting blacks out
 * the screen, destroys the map and advisor objects and loads the main menu through a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class PauseStat {
    // == public ===============================================================
    public string _Name;
    public string _Reputation;
    public int _Friends, _Allies, _Captured, _Rebellious;
    public Text _ReputationText;
    public Text _FriendsText;
    public Text _AlliesText;
    public Text _CapturedText;
    public Text _RebelliousText;

    // == constructor ==========================================================
    public PauseStat(string n, Transform t) {
        _Name = n;
        _Reputation = "Neutral"; // This will be set by the overarching manager anyway
        _Friends = 0;
        _Allies = 0;
        _Captured = 0;
        _Rebellious = 0;
        GetTextObjects(t);
    }

    // == methods ==============================================================
    public void GetTextObjects(Transform target) {
        // Children are read by position: 0 reputation, 1 friends, 2 allies, 3 captured and 4
        // rebellious. With fewer than five children the text references stay unset, so SetText
        // then has nothing to write to.
        if (target.childCount < 5) {
            Debug.LogError("Target object is missing children");
            return;
        }

        // text components are found in the children in each statistics column
        _ReputationText = target.GetChild(0).GetComponent<Text>();
        _FriendsText = target.GetChild(1).GetComponent<Text>();
        _AlliesText = target.GetChild(2).GetComponent<Text>();
        _CapturedText = target.GetChild(3).GetComponent<Text>();
        _RebelliousText = target.GetChild(4).GetComponent<Text>();
    }

    public void SetText() {
        _ReputationText.text = _Reputation;
        // Joining with string.Empty turns the int into its decimal text, so 3 becomes "3".
        _FriendsText.text = string.Empty + _Friends;
        _AlliesText.text = string.Empty + _Allies;
        _CapturedText.text = string.Empty + _Captured;
        _RebelliousText.text = string.Empty+_Rebellious;
    }
}

public class PauseManager : MonoBehaviour {
    // == protected ============================================================
    protected static PauseManager _pauseManager;
    protected bool paused; // game paused state
    protected enum PauseState {
        Continue,
        Controls,
        Quit
    };
    protected PauseState currentState;
    /// <summary>
    /// In the main menu 0 is Continue, 1 is Controls and 2 is Quit. In the confirmation only 0 (No)
    /// and 2 (Yes) are used.
    /// </summary>
    protected int pauseValue; // used to keep track of which optionse are available
    protected Color _Selected = new Color(1f, 1f, 0f);

    // == public - inspector ===================================================
    [SerializeField] protected Canvas _Pause;
    [SerializeField] protected Image _Title;
    [SerializeField] protected Image _DarkFade;
    [SerializeField] protected Image _Continue;
    [SerializeField] protected Image _ControlWord;
    [SerializeField] protected Image _Quit;
    [SerializeField] protected Image _Highlight;

    [SerializeField] protected Image _Yes;
    [SerializeField] protected Image _No;
    [SerializeField] protected Image _Selection;
    [SerializeField] protected GameObject _AreYouSure;
    [SerializeField] protected Sprite[] _Slides; 
    [SerializeField] protected Sprite _SwitchSlide;

    // Controls Page
    [SerializeField] protected Image _Controls;

    // Reputation & Settlement Status
    [SerializeField] protected Transform _Roman;
    [SerializeField] protected Transform _Parthian;
    [SerializeField] protected Transform _Kushan;
    [SerializeField] protected Transform _Han;
    [SerializeField] protected Transform _Nomad;
    /// <summary>
    /// Keyed by culture name. SetStats rebuilds it on each pause, so the counts start from zero
    /// every time.
    /// </summary>
    protected Dictionary<string, PauseStat> _PauseStats;

    // == public accessors =====================================================
    protected bool AreYouSure {
        get { return _AreYouSure.activeSelf; }
        // Showing or hiding the confirmation redraws the highlight with the current pauseValue,
        // which is not reset here. Entering from Quit keeps 2, so Yes starts selected. Answering
        // No keeps 0, so Continue is highlighted again.
        set { _AreYouSure.SetActive(value); currentState = PauseState.Continue; Highlight(); }
    }

    /// <summary>
    /// Whether the controls page is open. While it is open, TogglePause only closes it and menu
    /// moves are ignored.
    /// </summary>
    protected bool Controls {
        get { return _Controls.gameObject.activeSelf; }
        set { _Controls.gameObject.SetActive(value); }
    }

    // == manager ==============================================================
    // ensures only ever one instance of this exists
    void Awake () {
        // A later duplicate destroys its own GameObject, though this line still hides its canvas.
        if (_pauseManager != null) {
            Destroy(gameObject);
        } else {
            _pauseManager = this;
        }
        _Pause.enabled = false;
    }

    public static PauseManager Instance() {
        return _pauseManager;
    }

    // == functionality ========================================================
    public void TogglePause() {
        // With the controls page open, the toggle closes it and returns the highlight to Continue
        // while the game stays paused.
        if (!Controls) {
            AreYouSure = false;
            Controls = false;
            paused = !paused;
            _Pause.enabled = paused;

            pauseValue = 0;
            currentState = PauseState.Continue;
            Highlight();

            // A time scale of 0 stops time-scaled updates while paused. Stats are recomputed only
            // when pausing, not when resuming.
            if (!paused) {
                Time.timeScale = 1f;
                InputManager.Instance().currentState = InputManager.PlayState.Game;
            } else if (paused) {
                Time.timeScale = 0f;
                InputManager.Instance().currentState = InputManager.PlayState.Pause;
                SetStats();
            }
        } else {
            Controls = false;
            pauseValue = 0;
            currentState = PauseState.Continue;
            Highlight();
        }
    }

    // unpause the game
    public void Continue() {
        // Unpauses directly without resetting pauseValue. paused becomes false, so the next
        // TogglePause pauses again.
        paused = false;
        _Pause.enabled = paused;
        InputManager.Instance().currentState = InputManager.PlayState.Game;
        Time.timeScale = 1f;
    }

    public void ControlsTrigger() {
        Controls = true;
    }

    /// <summary>
    /// Hides the menu images behind a black fade. It then destroys the map holder and advisor
    /// reader objects and starts SaveLoad's LoadScene coroutine on this component.
    /// </summary>
    public void Quit() {
        // start cleanup.
        _DarkFade.color = Color.black;
        _Title.enabled = false;
        _Continue.enabled = false;
        _Quit.enabled = false;
        _Highlight.enabled = false;

        Destroy(MapHolder.Instance().gameObject);
        Destroy(AdvisorReader.Instance().gameObject);

        StartCoroutine(SaveLoad.Instance().LoadScene("MainMenu"));
    }

    public void MoveMenuUp() {
        if (!Controls && !AreYouSure) {
            // Wraps around the three entries, so 0 minus 1 becomes 2.
            pauseValue--;
            if (pauseValue < 0)
                pauseValue = 2;
            Highlight();
        } else if (AreYouSure) {
            // Steps by two so only No (0) and Yes (2) are reached: 2 becomes 0, and 0 goes to -2
            // and wraps to 2.
            pauseValue -= 2;
            if (pauseValue < 0)
                pauseValue = 2;
            Highlight();
        }
    }

    public void MoveMenuDown() {
        if (!Controls && !AreYouSure) {
            pauseValue++;
            if (pauseValue > 2)
                pauseValue = 0;
            Highlight();
        } else if (AreYouSure) {
            // From 2 adding two gives 4, which wraps to 0. From 0 it gives 2, so the selection
            // flips between Yes and No.
            pauseValue += 2;
            if (pauseValue > 2)
                pauseValue = 0;
            Highlight();
        }
    }

    protected void Highlight() {
        // the menu is selected
        if (!AreYouSure) {
            // A value outside the listed cases leaves the highlight where it was.
            switch (pauseValue) {
                case 0:
                    _Highlight.rectTransform.position = _Continue.rectTransform.position;
                    break;
                case 1:
                    _Highlight.rectTransform.position = _ControlWord.rectTransform.position;
                    break;
                case 2:
                    _Highlight.rectTransform.position = _Quit.rectTransform.position;
                    break;
            }
        } else { // the player is deciding if they want to stop playing the game or not
            switch (pauseValue) {
                case 0:
                    _Selection.rectTransform.position = _No.rectTransform.position;
                    break;
                case 2:
                    _Selection.rectTransform.position = _Yes.rectTransform.position;
                    break;
            }
        }
    }

    /// <summary>
    /// Acts on the current pauseValue. Main-menu Quit only opens the confirmation; the scene is
    /// left only when Yes (2) is chosen there.
    /// </summary>
    public void SelectChoice() {
        // In the Menu
        if (!AreYouSure) {
            switch (pauseValue) {
                case 0:
                    Continue();
                    break;
                case 1:
                    ControlsTrigger();
                    break;
                case 2:
                    AreYouSure = true;
                    break;
            }
        } else { // answering the check if they want to exit or not
            switch (pauseValue) {
                case 0:
                    AreYouSure = false;
                    break;
                case 2:
                    Quit();
                    break;
            }
        }
    }

    public void SetStats() {
        // Each call builds fresh stats from the five culture transforms, binding their text
        // children.
        _PauseStats = new Dictionary<string, PauseStat>() {
            { "Roman", new PauseStat("Roman", _Roman) },
            { "Parthian", new PauseStat("Parthian", _Parthian) },
            { "Kushan", new PauseStat("Kushan", _Kushan) },
            { "Han", new PauseStat("Han", _Han) },
            { "Nomad", new PauseStat("Nomad", _Nomad) },
        };

        // determine how many, if any, settlements are in a specific status - in a specific culture.
        SettlementData sd;
        // Each visited settlement counts once. Captured wins over rebelling, and friend or ally
        // status needs the culture not to be at war with that settlement. sd.culture must be one
        // of the five keys, otherwise the dictionary lookup throws.
        foreach (KeyValuePair<string,SettlementData> kvp in MapHolder.Instance()._VisitedSettlements) {
            sd = kvp.Value;
            if (sd.captured) {
                _PauseStats[sd.culture]._Captured++;
            } else if (sd.rebelling) {
                _PauseStats[sd.culture]._Rebellious++;
            }
            // Standing adds settlement rep and caravan rep for the culture. For example, 600 plus
            // 500 is 1100, which makes an ally. 40 plus 70 is 110, which makes only a friend, and
            // anything under 100 counts as neither.
            if (sd.rep+CaravanInventoryManager.Instance().GetRep(sd.culture) >= 1000 && !sd.atWar) {
                _PauseStats[sd.culture]._Allies++;
            } else if (sd.rep+CaravanInventoryManager.Instance().GetRep(sd.culture) >= 100 && !sd.atWar) {
                _PauseStats[sd.culture]._Friends++;
            }
        }

        // determine what the status of reputation is.
        string key;
        foreach (KeyValuePair<string, PauseStat> kvp in _PauseStats) {
            key = kvp.Key;
            // War with the culture overrides everything. Otherwise the label comes from the
            // caravan's reputation for that culture alone, without settlement rep. The texts are
            // written after all counting is done.
            _PauseStats[key]._Reputation = (!CaravanInventoryManager.Instance().AtWar(key)) ? CaravanInventoryManager.Instance().Reputation(CaravanInventoryManager.Instance().GetRep(key)) : "At War";
            _PauseStats[key].SetText();
        }
    }
}
