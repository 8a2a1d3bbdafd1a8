using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles UI for the advisors during their encounters.
/// </summary>
public class AdvisorUI : MonoBehaviour
{
    protected const int _NUM_PORTRAITS = 4;

    [SerializeField]
    protected Image _speechBubbleImage;
    [SerializeField]
    protected Sprite[] _portraitSprites;
    [SerializeField]
    protected Image _speechBubbleBack;
    [SerializeField]
    protected Text _speechBubbleText;

    [SerializeField]
    protected Material _HackOne;

    //For the Icons showing which resources are being changed
    [SerializeField]
    protected Image[] _Icons;
    [SerializeField]
    protected Sprite[] _Greys;
    [SerializeField]
    protected Sprite[] _Colors;

    //For the Katanga animation displaying the change in Honour
    [SerializeField]
    protected Sprite _RedOff;
    [SerializeField]
    protected Sprite _RedOn;
    [SerializeField]
    protected Sprite _BlueOff;
    [SerializeField]
    protected Sprite _BlueOn;

    [SerializeField]
    protected Image _Frame;
    [SerializeField]
    protected Image _Red;
    [SerializeField]
    protected Image _Blue;

    public int _activatePortraits;
    protected int _NumActive;
    protected int _CurrentPortrait;

    protected static AdvisorUI _advisorUI;
    protected InputManager.PlayState previousState;
    protected PortraitStatus[] _portraits = new PortraitStatus[_NUM_PORTRAITS];
    protected Color _Pos = new Color(0, 192f/255f, 1f);
    protected Color _Neg = Color.red;

    public int Portrait
    {
        get { return _CurrentPortrait; }
        set
        {
            if(value < 0)
            {
                // Stepping left from the first portrait wraps to the last active one, and stepping
                // right past the last wraps to the first. With three active advisors, -1 gives 2
                // and 3 gives 0.
                _CurrentPortrait = _NumActive - 1;
            }
            else if (value >= _NumActive)
            {
                _CurrentPortrait = 0;
            }
            else
            {
                _CurrentPortrait = value;
            }
            OnPortraitClicked(_portraits[_CurrentPortrait]);
        }
    }

    /// <summary>
    /// Returns the first AdvisorUI that woke. Any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static AdvisorUI Instance()
    {
        return _advisorUI;
    }

    private void Awake()
    {
        if (_advisorUI != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _advisorUI = this;
        }

        // These run even on a duplicate that is being destroyed. OnDestroy removes them again, so
        // the duplicate's handlers do not stay subscribed.
        EventManager.Instance().onActivateAdvisors += OnActivateAdvisors;
        EventManager.Instance().onDeactivateAdvisors += OnDeactivateAdvisors;

        // This replaces the four-slot array created in the field initializer. Slot order follows
        // the child order in the hierarchy.
        _portraits = GetComponentsInChildren<PortraitStatus>();
    }

    void Start()
    {
        ToggleIcons(false);
    }

    /// <summary>
    /// Changes out the portraits to have the correct array
    /// </summary>
    /// <param name="chosenFew"> An array of ints who contains the new advisors</param>
    protected void OnActivateAdvisors(int[] chosenFew)
    {
        // The input state is saved here so OnDeactivateAdvisors can restore it once a choice is
        // made.
        previousState = InputManager.Instance().currentState;
        InputManager.Instance().currentState = InputManager.PlayState.Advisor;
        _activatePortraits = chosenFew.Length;

        for(int i = 0; i < chosenFew.Length; i++)
        {
            ChangePortraitSprite(i, chosenFew[i]);
        }
        // The first portrait is selected before _NumActive is updated. OnPortraitClicked does not
        // read _NumActive, so this order is harmless.
        OnPortraitClicked(_portraits[0]);
        _NumActive = chosenFew.Length;
        _CurrentPortrait = 0;
    }

    /// <summary>
    /// Activates the advisor's speech bubble if it was previously unselected
    /// Otherwise changes the old bubble to the new one
    /// </summary>
    /// <param name="selectedPortrait"> The current advisor </param>
    public void OnPortraitClicked(PortraitStatus selectedPortrait)
    {
        // Each portrait's back is set to black until the first one still flagged as selected is
        // found. Portraits after that one keep their current back.
        PortraitStatus oldPortrait = null;
        foreach(var i in _portraits)
        {
            i.OnDeselect();
            if (i._isSelected)
            {
                oldPortrait = i;
                break;
            }    
        }
        // No portrait was selected, so the bubble is assumed hidden and is toggled on. If the
        // bubble is already visible here, the toggle hides it instead.
        if(oldPortrait == null)
        {
            selectedPortrait._isSelected = true;
            selectedPortrait.OnSelect();
            ToggleSpeechBubble();
            ChangeAdvisorText(selectedPortrait);
            
        }
        else
        {
            selectedPortrait.OnSelect();
            oldPortrait._isSelected = false;
            selectedPortrait._isSelected = true;
            ChangeAdvisorText(selectedPortrait);
        }
    }

    /// <summary>
    /// Toggles the advisor speech bubble and it's content off or on,
    /// whichever is the opposite of its previous render
    /// </summary>
    protected void ToggleSpeechBubble()
    {
        // Each element flips its own flag independently, so all three must start in the same state
        // or they fall out of step.
        _speechBubbleImage.enabled = !_speechBubbleImage.enabled;
        _speechBubbleText.enabled = !_speechBubbleText.enabled;
        _speechBubbleBack.enabled = !_speechBubbleBack.enabled;
    }

    /// <summary>
    /// Sets all advisors to inactive
    /// </summary>
    protected void OnDeactivateAdvisors()
    {
        foreach (var i in _portraits)
        {
            if (i._isActive)
            {
                i.DeactivateImage();
                i._isActive = false;
            }
        }
        // The bubble is forced off rather than toggled, so the next activation's toggle turns it
        // back on.
        _speechBubbleImage.enabled = false;
        _speechBubbleText.enabled = false;
        _speechBubbleBack.enabled = false;
        ToggleIcons(false);
        // The saved state is restored before AdvisorSelected is called.
        InputManager.Instance().currentState = previousState;
        InputManager.Instance().AdvisorSelected();

    }

    /// <summary>
    /// Changes the text of the advisor speech bubble
    /// Also changes the Icons if needed
    /// </summary>
    /// <param name="portrait"> The current advisor </param>
    protected void ChangeAdvisorText(PortraitStatus portrait)
    {
        // Every icon is reset to grey, and the honour lamps go back to off, before this advisor's
        // effects are drawn.
        ToggleIcons(false);

        _speechBubbleText.text = AdvisorManager.Instance().advisors[portrait.advisor].dialogue;

        string effectName;
        // An effect written as "Name(a,b)" is split into "Name" and the list "a","b". The outer
        // parentheses are dropped, so "Trade(Silk,Silver)" gives effectArgs {"Silk","Silver"}.
        // An effect with no parentheses keeps the effectArgs from the previous effect, or a
        // one-slot array holding null if it is the first.
        string[] effectArgs = new string[1];
        foreach(var i in AdvisorManager.Instance().advisors[portrait.advisor].effects)
        {
            effectName = i;
            if (i.Contains("("))
            {
                effectName = i.Substring(0, i.IndexOf("("));
                effectArgs = i.Substring(i.IndexOf("(")+1, i.Length - i.IndexOf("(")-2).Split(',');
            }
            

            switch(effectName)
            {
                case "RosterReduce":
                case "Reduce":
                case "Dec":
                case "ParlayOffer":
                    // A reduction is only marked when the caravan actually holds some of that
                    // good.
                    if(CaravanInventoryManager.Instance().GetInventorySize(effectArgs[0]) > 0)
                    {
                        ToggleIcons(true);
                        // Each effectArgs name must match a member of Icon exactly. Enum.Parse
                        // throws on any other text, and the resulting value indexes _Icons and
                        // _Colors.
                        _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].color = _Neg;
                        _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])];
                    }
                    break;
                case "Gain":
                case "RosterGain":
                case "Inc":
                    ToggleIcons(true);
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].color = _Pos;
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])];
                    break;
                case "HireGuards":
                    ToggleIcons(true);
                    _Icons[(int)Icon.Guards].color = _Pos;
                    _Icons[(int)Icon.Guards].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Guards];
                    _Icons[(int)Icon.Silver].color = _Neg;
                    _Icons[(int)Icon.Silver].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Silver];
                    break;
                case "Trade":
                case "RosterTrade":
                case "Auction":
                case "RosterAuction":
                    ToggleIcons(true);
                    // The first good is the one given up and is shown red. The second is the one
                    // received and is shown blue.
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].color = _Neg;
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)System.Enum.Parse(typeof(Icon), effectArgs[0])];
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[1])].color = _Pos;
                    _Icons[(int)System.Enum.Parse(typeof(Icon), effectArgs[1])].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)System.Enum.Parse(typeof(Icon), effectArgs[1])];
                    break;
                case "Spirit":
                    ToggleIcons(true);
                    // The last character of the amount is dropped before parsing, so "-5%" reads
                    // as -5. A negative amount lights the red lamp; zero or more lights the blue
                    // one.
                    if(int.Parse(effectArgs[0].Substring(0, effectArgs[0].Length -1)) < 0)
                    {
                        _Red.GetComponent<Image>().sprite = _RedOn;
                    }
                    else
                    {
                        _Blue.GetComponent<Image>().sprite = _BlueOn;
                    }
                    break;
                case "Tribute":
                    ToggleIcons(true);
                    _Icons[(int)Icon.Silk].color = _Pos;
                    _Icons[(int)Icon.Silk].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Silk];
                    _Icons[(int)Icon.Silver].color = _Pos;
                    _Icons[(int)Icon.Silver].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Silver];
                    _Icons[(int)Icon.Wool].color = _Pos;
                    _Icons[(int)Icon.Wool].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Wool];
                    _Icons[(int)Icon.Spices].color = _Pos;
                    _Icons[(int)Icon.Spices].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Spices];
                    break;
                case "Supplies":
                    ToggleIcons(true);
                    _Icons[(int)Icon.Provisions].color = _Pos;
                    _Icons[(int)Icon.Provisions].transform.GetChild(0).GetComponent<Image>().sprite = _Colors[(int)Icon.Provisions];
                    break;
            }
        }
    }

    /// <summary>
    /// Marks the current selected portrait as being dragged
    /// </summary>
    /// <param name="selectedPortrait"> The current advisor </param>
    public void OnPortraitBeginDrag(PortraitStatus selectedPortrait)
    {
        if (selectedPortrait._isSelected)
            selectedPortrait._isDragging = true;
    }

    /// <summary>
    /// Moves the assigned current selected portrait
    /// </summary>
    /// <param name="selectedPortrait"> The current advisor </param>
    public void OnPortraitDrag(PortraitStatus selectedPortrait)
    {
        if (selectedPortrait._isSelected)
            selectedPortrait.Move();
    }

    /// <summary>
    /// Somewhat redundant function that sets the portrait's advisor image
    /// </summary>
    /// <param name="portrait"> portrait to be assigned </param>
    /// <param name="advisor"> advisor to be changned with </param>
    protected void ChangePortraitSprite(int portrait, int advisor)
    {
        _portraits[portrait].GetComponent<Image>().sprite = AdvisorManager.Instance().advisors[advisor].portrait;
        _portraits[portrait].advisor = advisor;
        if (AdvisorManager.Instance().advisors[advisor].dialogue != string.Empty)
        {
            _portraits[portrait].ActivateImage();
            _portraits[portrait]._isActive = true;
        }
    }

    /// <summary>
    /// Calls! OnPortraitClicked()
    /// </summary>
    public void SelectPortrait()
    {
        // This compares the portrait index with the total number of advisors, not with the number
        // of active portraits.
        if(_CurrentPortrait < AdvisorManager.Instance().advisors.Count)
        {
            OnPortraitClicked(_portraits[_CurrentPortrait]);
            // Only portraits whose image is shown are asked to resolve. SelectingAdvisor enlarges
            // the selected one and fades out the rest.
            for(int i = 0; i < _NUM_PORTRAITS; i++)
            {
                if(_portraits[i].GetComponent<Image>().enabled)
                {
                    _portraits[i].SelectingAdvisor();
                }
            }
            
        }
    }

    /// <summary>
    /// Goes SUPER HAM on the cancel button, grabbing all the advisors and cancelling them
    /// </summary>
    public void CancelPortrait()
    {
        foreach (var i in _portraits)
        {
            i.DeselectAdvisor();
        }
    }

    protected enum Icon
    {
        Silver,
        Silk,
        Provisions,
        Spices,
        Wool,
        Guards,
        Horses,
        Camels,
        Oxen,
        Sheep,
        Goats
    }

    /// <summary>
    /// Toggles the Katanga animation's visibility on and off
    /// </summary>
    /// <param name="b"> T/F statement </param>
    protected void ToggleIcons(bool b)
    {
        int i = 0;
        _Frame.enabled = b;
        _Red.enabled = b;
        // The red and blue lamps go back to their off sprites only when turned off, so a lamp lit
        // by an earlier effect stays lit.
        if (!b)
            _Red.GetComponent<Image>().sprite = _RedOff;
        _Blue.enabled = b;
        if (!b)
            _Blue.GetComponent<Image>().sprite = _BlueOff;
        foreach (Image image in _Icons)
        {
            // An icon is only recoloured grey when its enabled state actually changes. Turning on
            // icons that are already on keeps their current colour.
            if (image.enabled != b)
            {
                image.enabled = b;
                image.transform.GetChild(0).GetComponent<Image>().enabled = b;
                image.color = Color.grey;
                // _Greys is indexed in the same order as _Icons and the Icon enum.
                image.transform.GetChild(0).GetComponent<Image>().sprite = _Greys[i];
            }
            i++;
        }
    }

    /// <summary>
    /// Toggles the radar material on or off for the portraits
    /// </summary>
    /// <param name="b"> T/F statement </param>
    public void ToggleHackOne(bool b)
    {
        foreach (var i in _portraits)
        {
            if(b)
                i.GetComponent<Image>().material = _HackOne;
            else
                i.GetComponent<Image>().material = null;
        }
    }

    /// <summary>
    /// Checks the number so that you don't go over the number of active advisors
    /// </summary>
    /// <param name="i"> count to check against </param>
    /// <returns></returns>
    public bool CheckCount(int i)
    {
        // A value equal to _NumActive still passes. Only values above it are rejected.
        if (i > _NumActive)
        {
            return false;
        }

        return true;
    }

    private void OnDestroy()
    {
        EventManager.Instance().onActivateAdvisors -= OnActivateAdvisors;
        EventManager.Instance().onDeactivateAdvisors -= OnDeactivateAdvisors;
    }
}
