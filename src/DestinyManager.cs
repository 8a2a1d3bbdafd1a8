/*
 * Runs the opening selection screen of a new game in three steps: destiny, hero and companion.
 * Each step loads four advisor slots with dialogue, effects and a portrait, then activates them
 * through EventManager. _CurrentStage records the current step so BackUp can return to the
 * previous one; ChooseHero, ChooseCompanion and ExitDestiny are the public entry points to later
 * steps. Start begins the first step unless _Load is set, in which case it only sets up the task.
 * ExitDestiny leads to FadeOut, which waits for the map to load, clears the black overlay and
 * hands input to the tutorial or the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DestinyManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    protected static DestinyManager _destinyManager;

    [SerializeField] protected DialogueReader _DialogueReader;
    [SerializeField] protected Sprite [] _DestinyPortraits;

    [SerializeField] protected Image _Fade;
    [SerializeField] protected Image _Choose;
    [SerializeField] protected Text _Tutorial;

    [SerializeField] protected Sprite _Destiny1;
    [SerializeField] protected Sprite _Hero;
    [SerializeField] protected Sprite _Companion;

    [SerializeField] protected GameObject _Coin;

    [SerializeField] protected GameObject _LoadingTitle;

    [SerializeField] protected Material _HackOne;

    [SerializeField] protected string[] _Goals;

    /// <summary>
    /// True while Spin runs; spin requests made then extend _TimeToSpin instead of starting another
    /// coroutine.
    /// </summary>
    protected bool _Spinning;

    protected float _TimeToSpin;

    /// <summary>
    /// Backing field for _Destiny, holding the goal message with line breaks already inserted.
    /// </summary>
    protected string destiny;

    protected AudioSource _Music;

    /// <summary>
    /// Read in Start and used by ChooseDestiny for the four destiny slots, so it must hold at least
    /// four entries.
    /// </summary>
    protected DialogueReader.SilkSpeak[] _DestinyDialogue;

    /// <summary>
    /// When set, Start skips the selection steps and FadeOut ends in the game state instead of the
    /// tutorial.
    /// </summary>
    public bool _Load;

	/// <summary>
	/// Zero-based destiny chosen, one less than the index passed to ChooseHero; it picks the goal
	/// and the block of heroes and companions.
	/// </summary>
	public int destinyindex;

    public string _Destiny
    {
        get
        {
            return destiny;
        }

        set
        {
            destiny = TextFormat(value);
        }
    }

    protected enum DestinyStage
    {
        Exit,
        Destiny,
        Hero,
        Companion
    }

    protected DestinyStage _CurrentStage;

    public int hero;

    /// <summary>
    /// The four advisor-pool indices offered as heroes. They are filled once per destiny and kept
    /// when backing up from the companion step.
    /// </summary>
    public List<int> heroIndex = new List<int>();

    public int companion;

    public List<int> companionIndex = new List<int>(); 

    public static DestinyManager Instance()
    {
        return _destinyManager;
    }

    void Awake()
    {
        if(_destinyManager != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _destinyManager = this;
        }

        // The screen starts fully black and stays that way until FadeOut clears it.
        _Fade.color = Color.black;
    }

    void Start()
	{
        if(GameObject.FindGameObjectWithTag("Music") != null)
        {
            _Music = GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>();
        }

		// A loaded game skips destiny selection entirely.
		if (_Load)
        {
            TaskManager.Instance().Setup();
            return;
        }

        TaskManager.Instance()._TotalPoints = 0;

        MapScreenManager.Instance().SetDefault();

        _DestinyDialogue = _DialogueReader.FindDestiny();

        MapHolder.Instance().RenderMap();
        StartCoroutine(FadeIn(_Choose));

        if(SaveLoad.Instance()._UsingController)
        {
            // Replaces the tutorial text when a controller is in use.
            _Tutorial.text = "Press Left or Right to view" + '\n' + "Hold A to make selection";
        }

        StartCoroutine(FadeInText(_Tutorial));
        ChooseDestiny();    
	}

    public void ChooseDestiny()
    {
        // Cleared so that the next ChooseHero reads heroes for whichever destiny is picked.
        heroIndex = new List<int>();

        CaravanInventoryManager.Instance().ResetGoods();

        _CurrentStage = DestinyStage.Destiny;
		// Slots 0 to 3 get the destiny dialogue, effects and portrait of the same index, so
		// _DestinyPortraits and the advisor list need at least four entries.
		for (int i = 0; i < 4; i++)
        {
            AdvisorManager.Instance().advisors[i].dialogue = _DestinyDialogue[i]._Dialogue;
            AdvisorManager.Instance().advisors[i].effects = _DestinyDialogue[i]._Effects;
            AdvisorManager.Instance().advisors[i].portrait = _DestinyPortraits[i];
        }

        _Choose.sprite = _Destiny1;

        int[] all = { 0, 1, 2, 3 };

        AdvisorUI.Instance().ToggleHackOne(true);

        InputManager.Instance().currentState = InputManager.PlayState.Advisor;
        EventManager.Instance().NotifyActivateAdvisors(all);
    }

    public void ChooseHero(int index)
	{
        AdvisorReader.Instance().ClearPortraits(-1);

        _CurrentStage = DestinyStage.Hero;

        if (AdvisorManager.Instance().advisors.Count > 4)
        {
            // Walks backwards, since RemoveAdvisor shrinks the list.
            for (int i = AdvisorManager.Instance().advisors.Count - 1; i >= 4; i--)
            {
                AdvisorManager.Instance().RemoveAdvisor(i);
            }
        }

        // The index is one-based, so choosing slot 2 gives destinyindex 1.
        destinyindex = index - 1;

        AdvisorUI.Instance().ToggleHackOne(false);

        TaskManager.Instance().AssignTask(_Goals[destinyindex]);
        _Destiny = TaskManager.Instance()._CurrentTask.message;

        StartCoroutine(FadeIn(_Choose));

        _Choose.sprite = _Hero;

        AdvisorReader.Instance().ReadDestinyIndex();

        for (int i = 0; i < 4; i++)
        {
            // Adds only until four are held, so returning from the companion step reuses the same
            // heroes. Example: destinyindex 1 asks GetHero for 4, 5, 6 and 7.
            if(heroIndex.Count < 4)
            {
                heroIndex.Add(AdvisorReader.Instance().GetHero((destinyindex * 4) + i));
            }
            
            AdvisorManager.Instance().advisors[i].dialogue = AdvisorReader.Instance().advisorPool[heroIndex[i]].message;
            AdvisorManager.Instance().advisors[i].effects = new string[1];
            // The effect string carries the chosen pool index; for example, pool index 12 gives
            // Hero(12).
            AdvisorManager.Instance().advisors[i].effects[0] = "Hero(" + heroIndex[i] + ")";
            AdvisorManager.Instance().advisors[i].portrait = AdvisorReader.Instance().GetPortrait(AdvisorReader.Instance().advisorPool[heroIndex[i]].portrait);
        }

        int[] all = { 0, 1, 2, 3 };

        InputManager.Instance().currentState = InputManager.PlayState.Advisor;
        EventManager.Instance().NotifyActivateAdvisors(all);
    }

    public void ChooseCompanion()
    {
        AdvisorReader.Instance().ClearPortraits(hero);

        _CurrentStage = DestinyStage.Companion;

        // Rebuilt on every entry, unlike heroIndex.
        companionIndex = new List<int>();

        StartCoroutine(FadeIn(_Choose));


        _Choose.sprite = _Companion;

        for(int i = 0; i < 4; i++)
        {
            // Companions sit 16 positions after the heroes of the same destiny; for example,
            // destinyindex 1 asks for 20 to 23.
            companionIndex.Add(AdvisorReader.Instance().GetHero((destinyindex * 4) + i + 16));

            AdvisorManager.Instance().advisors[i].dialogue = AdvisorReader.Instance().advisorPool[companionIndex[i]].message;
            AdvisorManager.Instance().advisors[i].effects = new string[1];
            AdvisorManager.Instance().advisors[i].effects[0] = "Companion(" + companionIndex[i] + ")";
            AdvisorManager.Instance().advisors[i].portrait = AdvisorReader.Instance().GetPortrait(AdvisorReader.Instance().advisorPool[companionIndex[i]].portrait);
        }

        int[] all = { 0, 1, 2, 3 };

        InputManager.Instance().currentState = InputManager.PlayState.Advisor;
        EventManager.Instance().NotifyActivateAdvisors(all);
    }

    public void ExitDestiny()
    {
        // From here on, BackUp does nothing.
        _CurrentStage = DestinyStage.Exit;
        TaskManager.Instance().Setup();

        InputManager.Instance().currentState = InputManager.PlayState.Destiny;

        AdvisorReader.Instance().AddPortrait(hero);
        AdvisorReader.Instance().AddPortrait(companion);

        TradeUIManager.Instance()._NotesOn = true;

        StartCoroutine(FadeOut());
    }

    public void BackUp()
    {
        switch(_CurrentStage)
        {
            case DestinyStage.Destiny:
                if(MapHolder.Instance().gameObject != null)
                {
                    Destroy(MapHolder.Instance().gameObject);
                }

                // From the first step, backing up removes the map holder and returns to the main
                // menu scene.
                StartCoroutine(SaveLoad.Instance().LoadScene("MainMenu"));
                break;
            case DestinyStage.Hero:
                EventManager.Instance().NotifyDeactivateAdvisors();
                // Shows the destiny slots again after hiding the current ones.
                ChooseDestiny();  
                break;
            case DestinyStage.Companion:

                EventManager.Instance().NotifyDeactivateAdvisors();
                // Passes destinyindex + 1 because ChooseHero takes a one-based index, so the same
                // destiny is shown again.
                ChooseHero(destinyindex + 1);
                break;
            case DestinyStage.Exit:
                return;
        }
    }

    protected IEnumerator MusicFadeOut()
    {
        float t = 0;

        while(t < 1)
        {
            // Adds half the frame time per step, so the music takes two seconds to fall from full
            // volume to silence before its object is destroyed.
            t += Time.deltaTime / 2;
            _Music.volume = 1 - t;
            yield return null;
        }

        Destroy(_Music.gameObject);
    }

    protected IEnumerator FadeOut()
    {
        float t = 0;
        float e = 0;

        Loading(true);
        LoadingTitle(true);

        // While the map loads, the choice image and tutorial text fade out over about one second,
        // with e clamped at one.
        while (!MapHolder.Instance().mapLoaded)
        {
            e = (e + Time.deltaTime) > 1 ? 1 : (e + Time.deltaTime);
            _Choose.color = Color.Lerp(Color.white, Color.clear, e);
            _Tutorial.color = Color.Lerp(Color.white, Color.clear, e);

            yield return null;
        }

        // Runs only after mapLoaded turns true.
        MapHolder.Instance().ArrangeMap();

        if(_Music != null)
        {
            StartCoroutine(MusicFadeOut());
        }

        Loading(false);
        LoadingTitle(false);

        // The black overlay then clears over one second while the choice image finishes its own
        // fade.
        while (t < 1)
        {
            e = (e + Time.deltaTime) > 1 ? 1 : (e + Time.deltaTime);
            t += Time.deltaTime;
            _Fade.color = Color.Lerp(Color.black, Color.clear, t);
            _Choose.color = Color.Lerp(Color.white, Color.clear, e);

            yield return null;
        }

        if(!_Load)
        {
            // Removed from the highest index down, so each remaining index still names the same
            // advisor.
            AdvisorManager.Instance().RemoveAdvisor(3);
            AdvisorManager.Instance().RemoveAdvisor(2);
            AdvisorManager.Instance().RemoveAdvisor(1);
            AdvisorManager.Instance().RemoveAdvisor(0);

            EventManager.Instance().NotifyExitSettlement();
            InputManager.Instance().currentState = InputManager.PlayState.Tutorial;
        }
        else
        {
            InputManager.Instance().currentState = InputManager.PlayState.Game;
            // start is true only while the NPC action notification is raised.
            RosterMenu.Instance().start = true;
            EventManager.Instance().NotifyNpcAction();
            RosterMenu.Instance().start = false;
        }

        // Hiding the canvas ends the selection screen while the object itself stays alive.
        GetComponent<Canvas>().enabled = false;
    }

    protected IEnumerator FadeIn(Image target)
    {
        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime;
            // Goes from transparent to white over one second of scaled time.
            target.color = Color.Lerp(Color.clear, Color.white, t);

            yield return null;
        }
    }

    protected IEnumerator FadeInText(Text target)
    {
        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime;
            target.color = Color.Lerp(Color.clear, Color.white, t);

            yield return null;
        }
    }

    public void Loading(bool b)
    {
        _Coin.SetActive(b);
    }

    public void LoadingTitle(bool b)
    {
        _LoadingTitle.SetActive(b);
    }

    /// <summary>
    /// Example: a call at 0 s and another at 0.5 s give _TimeToSpin 2, so the coin shows until 2 s
    /// after the first call. This works because Spin reads _TimeToSpin every frame.
    /// </summary>
    public void TakeForASpin()
    {
        if(!_Spinning)
        {
            _TimeToSpin = 1;
            StartCoroutine(Spin());
        }
        else
        {
            _TimeToSpin += 1;
        }
    }

    protected IEnumerator Spin()
    {
        _Spinning = true;

        float t = 0;

        Loading(true);
        while(t < _TimeToSpin)
        {
            t += Time.deltaTime;

            yield return null;
        }

        Loading(false);
        _Spinning = false;
    }

    /// <summary>
    /// Builds a copy with some spaces turned into line breaks. l counts spaces and e counts
    /// characters kept since the last break; a space becomes a break when it is the fourth space or
    /// when at least 15 characters precede it. Example: "Conquer the eastern kingdoms now" breaks
    /// at the third space, where e is 19, giving "Conquer the eastern" and "kingdoms now".
    /// </summary>
    protected string TextFormat(string text)
    {
        int e = 0;
        int l = 0;

        string format = string.Empty;

        for(int i = 0; i < text.Length; i++)
        {
            if(text[i] == ' ')
            {
                l++;
                if(l >= 4 || e >= 15)
                {
                    format = format + '\n';
                    l = 0;
                    e = 0;
                    continue;
                }
            }

            format = format + text[i];
            e++;
        }

        return format;
    }
}
