/*
 * Drives the title screen from keyboard or controller input. Update turns each axis press into a
 * single MenuDown, MenuUp or slide step, and Enter into Select, which either acts or changes
 * _MenuMode. Every mode change goes through SwitchMenu, which shows the matching panel, fills it
 * from the save metadata held by SaveLoad, resets menuValue to 0 and calls Highlight to place the
 * selector. The meaning of menuValue depends on the mode: five main options, four game slots plus
 * Back, or the save list whose last image is Back. Starting or loading a game sets inPlay to stop
 * input and runs FadeIn, which fades to black and asks SaveLoad to load the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    protected enum LoadType { Game1, Game2, Game3, Game4, Back }
    protected enum MenuType { Start, Load, Controls, Credits, Quit }
    /// <summary>
    /// _MenuMode holds one of these values, and it decides which branch MenuDown, MenuUp, Select,
    /// Highlight and SwitchMenu take; SlideSelect is the controls slide-show.
    /// </summary>
    protected enum MenuMode { MainMenu, GameSelect, SaveSelect, NewGameSelect, SlideSelect, Credits }

    // Main menu index: Start; Load; Controls; Credits; Quit
    // Load index: Load 1; Load 2; Load 3; Load 4; Back
    // NewGameSelect index: Load 1; Load 2; Load 3; Load 4; Back

    [SerializeField]
    protected Image _Start;
    [SerializeField]
    protected Image _Load;
    [SerializeField]
    protected Image _Controls;
    [SerializeField]
    protected Image _Credits;
    [SerializeField]
    protected Image _Quit;
    [SerializeField]
    protected Image _Highlight;
    [SerializeField]
    protected Image _SaveHighlight;
    [SerializeField]
    protected Image _Fade;
    [SerializeField]
    protected Image _ControlSlide;
    [SerializeField]
    protected Image[] _LoadImages;
    [SerializeField]
    protected Image[] _SaveImages;
    /// <summary>
    /// File names for the chosen game, filled from GetOrderedFiles on entering SaveSelect; the
    /// cursor limits use its length, and Select parses a file number out of each entry.
    /// </summary>
    protected string[] _Saves;
    [SerializeField]
    protected GameObject _MusicPrefab;
    [SerializeField]
    protected GameObject _MainMenu;
    [SerializeField]
    protected GameObject _GameMenu;
    [SerializeField]
    protected GameObject _SaveMenu;
    [SerializeField]
    protected GameObject _ControlsMenu;
    [SerializeField]
    protected GameObject _CreditsMenu;
    [SerializeField]
    protected GameObject _AreYouSure;
    [SerializeField]
    protected Image _SelectHero;
    [SerializeField]
    protected Image _ReplaceHero;
    [SerializeField]
    protected Sprite[] _Slides;
    [SerializeField]
    protected Sprite[] _SwitchSlides;
    [SerializeField]
    protected Image _LeftArrow;
    [SerializeField]
    protected Image _RightArrow;
    [SerializeField]
    protected Sprite _Deselected;
    [SerializeField]
    protected Sprite _Selected;
    [SerializeField]
    protected RectTransform _CreditsObject;

    /// <summary>
    /// Credits scrolls the panel's y value from _CreditsStart to _CreditsEnd, and _CreditsSpeed is
    /// the duration in seconds, because deltaTime is divided by it.
    /// </summary>
    public float _CreditsStart;
    public float _CreditsEnd;
    public float _CreditsSpeed;

    protected AudioSource _Music;

    public bool inPlay; // GameManager uses this to determine if we are using the controller.

    protected MenuMode _MenuMode;
    /// <summary>
    /// Cursor index within the current list; SwitchMenu resets it to 0 on every mode change.
    /// </summary>
    protected int menuValue;
    /// <summary>
    /// Index into _Slides for the controls slide-show.
    /// </summary>
    protected int slideValue;

    // Save specific values.
    protected int _GameNo;

    /// <summary>
    /// Holds -1 while left is held, 1 while right is held and 0 otherwise, so a slide moves once,
    /// when the stick is released.
    /// </summary>
    protected float _Arrows; // Up or down determined by float being negative or positive! Ordinary bool wasn't cutting it.

    // PLATFORM SPECIFIC.
    protected string _Platform;
    /// <summary>
    /// These latch as soon as an axis leaves zero, so holding a direction gives one move rather
    /// than one per frame; Update clears them when the axis is back at 0.
    /// </summary>
    protected bool xAxis;
    protected bool yAxis;
    /// <summary>
    /// Keeps the Credits coroutine scrolling; the cancel button clears it to end the credits early.
    /// </summary>
    protected bool _CreditsOn;

    /// <summary>
    /// The confirm dialog is open exactly when its object is active, so this property reads and
    /// writes that state.
    /// </summary>
    protected bool AreYouSure
    {
        get
        {
            return _AreYouSure.activeSelf;
        }
        set
        {
            _AreYouSure.SetActive(value);
        }
    }

    /// <summary>
    /// The yes/no answer is stored only as the position of the dialog's first child: sitting on
    /// child 1 means yes, and anything else means no. The setter moves it onto child 1 for true or
    /// onto child 2 for false.
    /// </summary>
    protected bool AreYouSureAnswer
    {
        get
        {
            if (_AreYouSure.transform.GetChild(0).GetComponent<RectTransform>().position == _AreYouSure.transform.GetChild(1).GetComponent<RectTransform>().position)
            {
                return true;
            }

            else
            {
                return false;
            }
        }
        set
        {
            if (value == true)
            {
                _AreYouSure.transform.GetChild(0).GetComponent<RectTransform>().position = _AreYouSure.transform.GetChild(1).GetComponent<RectTransform>().position;
            }

            else
            {
                _AreYouSure.transform.GetChild(0).GetComponent<RectTransform>().position = _AreYouSure.transform.GetChild(2).GetComponent<RectTransform>().position;
            }
        }
    }

    /// <summary>
    /// Whether Load can be chosen is stored as its tint: grey means disabled and Select ignores the
    /// option, while any other colour counts as enabled.
    /// </summary>
    protected bool ToggleLoad
    {
        get
        {
            if (_Load.color == Color.grey)
            {
                return false;
            }

            else
            {
                return true;
            }
        }
        set
        {
            if (value == false)
            {
                _Load.color = Color.grey;
            }

            else
            {
                _Load.color = Color.white;
            }
        }
    }

    private void Start()
    {
        // timeScale is forced back to 1 because the fade and credits coroutines step by
        // Time.deltaTime and would stall if it were 0.
        Time.timeScale = 1.0f;
        _MenuMode = MenuMode.MainMenu;
        SwitchMenu();
        _Fade.color = Color.clear;
        menuValue = 0;
        _Highlight.rectTransform.position = _Start.rectTransform.position;
        inPlay = false;
        AdvisorReader.Instance().ReadAdvisors();
        MapLoader.Instance().LoadMap();

        // A music object tagged "Music" that already exists, for example one kept across a scene
        // load, is reused; otherwise a new one is spawned from the prefab.
        if (GameObject.FindGameObjectWithTag("Music") == null)
        {
            GameObject go = Instantiate(_MusicPrefab, transform.position, Quaternion.identity);
            _Music = go.GetComponent<AudioSource>();
        }

        else
        {
            _Music = GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>();
        }

        AdvisorReader.Instance().ReadAdvisors();
        MapLoader.Instance().LoadMap();
        // _Platform is appended to every axis and button name read below, so the input settings
        // need entries such as "VerticalWin" and "EnterWin".
        _Platform = "Win";
    }

    private void Update()
    {
        // All menu input stops once inPlay is true, which Select sets before fading into a game.
        if(inPlay == false)
        {
            // An axis back at zero re-arms it for the next press.
            if (Input.GetAxisRaw("Vertical" + _Platform) == 0)
            {
                yAxis = false;
            }

            if (Input.GetAxisRaw("Horizontal" + _Platform) == 0)
            {
                xAxis = false;
            }

            // Negative vertical moves down the list and positive moves up; Enter is only checked
            // on frames without a fresh vertical move.
            if (yAxis == false && Input.GetAxisRaw("Vertical" + _Platform) < 0)
            {
                yAxis = true;
                MenuDown();
            }

            else if (yAxis == false && Input.GetAxisRaw("Vertical" + _Platform) > 0)
            {
                yAxis = true;
                MenuUp();
            }

            else if (Input.GetButtonDown("Enter" + _Platform))
            {
                Select();
                
                // The device that pressed Enter sets the controller flag that SaveLoad carries
                // into the game: joystick button 0 or 16 sets it, any other press clears it.
                if(Input.GetKeyDown("joystick 1 button 0") || Input.GetKeyDown("joystick 1 button 16"))
                {
                    SaveLoad.Instance()._UsingController = true;
                }
                
                else
                {
                    SaveLoad.Instance()._UsingController = false;
                }
            }

            // Pushing left or right only lights the arrow and records the direction in _Arrows;
            // the slide itself changes on release.
            if (xAxis == false && Input.GetAxisRaw("Horizontal" + _Platform) < 0 && _Arrows == 0)
            {
                xAxis = true;
                _LeftArrow.sprite = _Selected;
                _Arrows = -1;
            }

            else if (xAxis == false && Input.GetAxisRaw("Horizontal" + _Platform) > 0 && _Arrows == 0)
            {
                xAxis = true;
                _RightArrow.sprite = _Selected;
                _Arrows = 1;
            }

            // Once the horizontal axis returns to zero, the recorded direction fires the slide and
            // the arrow resets. Holding right for many frames still advances exactly one slide.
            if (xAxis == false && _Arrows < 0)
            {
                SlideLeft();
                _LeftArrow.sprite = _Deselected;
                _Arrows = 0;
            }

            else if (xAxis == false && _Arrows > 0)
            {
                SlideRight();
                _RightArrow.sprite = _Deselected;
                _Arrows = 0;
            }

            // Cancel only ends the credits; the Credits coroutine then returns to the main menu on
            // its own.
            if (Input.GetButtonDown("CancelTrade" + _Platform))
            {
                if(_CreditsOn == true)
                {
                    _CreditsOn = false;
                }
            }
        }
    }

    /// <summary>
    /// Called by input handling to move the selection arrow down by one.
    /// </summary>
    protected void MenuDown()
    {
        // While the confirm dialog is open the cursor stays on its slot, and down flips the yes/no
        // answer instead.
        if(AreYouSure == false)
        {
            menuValue++;
        }

        switch (_MenuMode)
        {
            case MenuMode.MainMenu:

                // Wraps from Quit (4) back to Start (0).
                if (menuValue > 4)
                {
                    menuValue = 0;
                }

                break;

            case MenuMode.GameSelect:
            case MenuMode.NewGameSelect:

                if (AreYouSure == false)
                {
                    if (menuValue > 4)
                    {
                        menuValue = 0;
                    }
                }

                else
                {
                    AreYouSureAnswer = !AreYouSureAnswer;
                }

                break;

            case MenuMode.SaveSelect:

                // Only the first _Saves.Length images show saves, and the last image is Back, so
                // stepping past the last real save jumps straight to Back and stepping past Back
                // wraps to 0. Example with 3 saves and 9 images: index 3 becomes 8, and 9 becomes
                // 0.
                if (menuValue >= _SaveImages.Length)
                {
                    menuValue = 0;
                }

                else if (menuValue >= _Saves.Length && menuValue < _SaveImages.Length - 1)
                {
                    menuValue = _SaveImages.Length - 1;
                }

                break;

            default:
                break;
        }

        Highlight();
    }

    /// <summary>
    /// Called by input handling to move the selection arrow up by one.
    /// </summary>
    protected void MenuUp()
    {
        // As in MenuDown, an open confirm dialog turns up into a yes/no toggle.
        if (AreYouSure == false)
        {
            menuValue--;
        }

        switch (_MenuMode)
        {
            case MenuMode.MainMenu:

                if (menuValue < 0)
                {
                    menuValue = 4;
                }

                break;

            case MenuMode.GameSelect:
            case MenuMode.NewGameSelect:

                if (AreYouSure == false)
                {
                    if (menuValue < 0)
                    {
                        menuValue = 4;
                    }
                }

                else
                {
                    AreYouSureAnswer = !AreYouSureAnswer;
                }

                break;

            case MenuMode.SaveSelect:

                // The reverse of MenuDown: from 0 the cursor wraps to Back, and from Back it lands
                // on the last real save. Example with 3 saves and 9 images: 8 steps to 7, which is
                // at least 3, so it is pulled back to 2.
                if (menuValue < 0)
                {
                    menuValue = _SaveImages.Length - 1;
                }

                else if (menuValue < _SaveImages.Length - 1 && menuValue >= _Saves.Length)
                {
                    menuValue = _Saves.Length - 1;
                }

                break;

            default:
                break;
        }

        Highlight();
    }

    /// <summary>
    /// Called by the input handler to determine if we can switch to the left image in the slide-show.
    /// Switches the menu mode once selection has gone past the first image.
    /// </summary>
    protected void SlideLeft()
    {
        if (_MenuMode == MenuMode.SlideSelect)
        {
            // Moving left from the first slide leaves the slide-show, and SwitchMenu for MainMenu
            // hides the controls panel.
            if (slideValue == 0)
            {
                _MenuMode = MenuMode.MainMenu;
                SwitchMenu();
            }

            else
            {
                slideValue--;
                _ControlSlide.sprite = _Slides[slideValue];
            }
        }
    }

    /// <summary>
    /// Called by the input handler to determine if we can switch to the right image in the slide-show.
    /// Switches the menu mode once selection has gone past the final image.
    /// </summary>
    protected void SlideRight()
    {
        if (_MenuMode == MenuMode.SlideSelect)
        {
            // Moving right from the last slide likewise returns to the main menu.
            if (slideValue == _Slides.Length - 1)
            {
                _MenuMode = MenuMode.MainMenu;
                SwitchMenu();
            }

            else
            {
                slideValue++;
                _ControlSlide.sprite = _Slides[slideValue];
            }
        }
    }

    /// <summary>
    /// Selects the current option from the selection arrow. Whichever menu option is active at the time of calling will be called.
    /// </summary>
    protected void Select()
    {
        switch (_MenuMode)
        {
            case MenuMode.MainMenu:

                switch (menuValue)
                {
                    case 0:
                        inPlay = false;
                        // The returned slot is treated as a 1-based game number: a value from 1 to
                        // 4 starts a new game in that slot at once; any other value opens
                        // NewGameSelect, where a slot is chosen and overwritten after
                        // confirmation.
                        _GameNo = SaveLoad.Instance().GetEmptyGame();

                        if (_GameNo > 0 && _GameNo <= 4)
                        {
                            // No more input is read while the screen fades into the game.
                            inPlay = true;
                            SaveLoad.Instance()._GameNo = _GameNo;
                            StartCoroutine(FadeIn("MainGame"));
                        }

                        else
                        {
                            _MenuMode = MenuMode.NewGameSelect;
                            SwitchMenu();
                        }

                        break;

                    case 1:
                        // Enter load screen.
                        if (ToggleLoad == true)
                        {
                            _MenuMode = MenuMode.GameSelect;
                            SwitchMenu();
                        }

                        break;

                    case 2:
                        _MenuMode = MenuMode.SlideSelect;
                        SwitchMenu();
                        break;

                    case 3:
                        // Enter credits.
                        _MenuMode = MenuMode.Credits;
                        SwitchMenu();
                        break;

                    case 4:
                        inPlay = false;
                        Application.Quit();
                        break;

                    default:
                        break;
                }

                break;

            case MenuMode.GameSelect:

                // Entries 0 to 3 are game slots 1 to 4. Both the directory check and the file
                // check must pass before the save list opens; otherwise only a log line is
                // written.
                if (menuValue < 4)
                {
                    if(SaveLoad.Instance().CheckDirectory(menuValue + 1) == false)
                    {
                        Debug.Log("Directory missing");
                        return;
                    }

                    if(SaveLoad.Instance().CheckForFiles(menuValue + 1) == false)
                    {
                        Debug.Log("Directory missing files");
                        return;
                    }
                    
                    _MenuMode = MenuMode.SaveSelect;
                    _GameNo = menuValue + 1;
                    // GetOrderedFiles is given the zero-based slot, while the other SaveLoad calls
                    // here take the 1-based game number.
                    _Saves = SaveLoad.Instance().GetOrderedFiles(_GameNo - 1);
                    SwitchMenu();

                }

                else if (menuValue == 4)
                {
                    // Back.
                    _MenuMode = MenuMode.MainMenu;
                    SwitchMenu();
                }

                break;

            case MenuMode.NewGameSelect:

                if (menuValue < 4)
                {
                    // Confirmation takes up to two presses: the first Enter opens the dialog with
                    // yes selected; Enter on yes clears that slot's metadata, saves the metadata,
                    // erases the slot's files and starts a new game as file 1; Enter on no just
                    // closes the dialog.
                    if (AreYouSure == true && AreYouSureAnswer == true)
                    {
                        AreYouSure = false;
                        inPlay = true;
                        SaveLoad.Instance()._GameNo = menuValue + 1;
                        SaveLoad.Instance()._FileNo = 1;
                        SaveLoad.Instance()._MetaData._GameDetails[menuValue] = new MetaData.GameDetails(string.Empty, string.Empty, string.Empty);
                        SaveLoad.Instance().ForceMetaSave();
                        SaveLoad.Instance().Erase(menuValue + 1);
                        StartCoroutine(FadeIn("MainGame"));
                    }

                    else if (AreYouSure == false)
                    {
                        AreYouSure = true;
                        AreYouSureAnswer = true;
                    }

                    else if (AreYouSure == true && AreYouSureAnswer == false)
                    {
                        AreYouSure = false;
                    }
                }

                else if (menuValue == 4)
                {
                    // Back.
                    _MenuMode = MenuMode.MainMenu;
                    SwitchMenu();
                }

                break;

            case MenuMode.SaveSelect:

                // Any index below 8 counts as a save entry. Its file number is the single
                // character at index 4 of the stored name, parsed as an integer, so a name whose
                // fifth character is '3' loads file 3. Both CheckFile and Load must succeed before
                // input stops and the fade begins.
                if (menuValue < 8)
                {
                    int file = int.Parse(_Saves[menuValue].Substring(4, 1));

                    if (SaveLoad.Instance().CheckFile(_GameNo, file) == false)
                    {
                        return;
                    }

                    if (SaveLoad.Instance().Load(_GameNo, file) == false)
                    {
                        return;
                    }

                    inPlay = true;
                    StartCoroutine(FadeIn("LoadGame"));
                }

                else if (menuValue == _SaveImages.Length - 1)
                {
                    // Back to the load menu.
                    _MenuMode = MenuMode.GameSelect;
                    SwitchMenu();
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Moves the small selector image over the currently selected menu option. In the GameSelect/SaveSelect menus
    /// the portrait highlighter is moved over the selected portrait instead.
    /// </summary>
    protected void Highlight()
    {
        switch (_MenuMode)
        {
            case MenuMode.MainMenu:

                switch(menuValue)
                {
                    case 0:
                        _Highlight.rectTransform.position = _Start.rectTransform.position;
                        break;

                    case 1:
                        _Highlight.rectTransform.position = _Load.rectTransform.position;
                        break;

                    case 2:
                        _Highlight.rectTransform.position = _Controls.rectTransform.position;
                        break;

                    case 3:
                        _Highlight.rectTransform.position = _Credits.rectTransform.position;
                        break;

                    case 4:
                        _Highlight.rectTransform.position = _Quit.rectTransform.position;
                        break;

                    default:
                        break;
                }

                break;

            case MenuMode.GameSelect:
            case MenuMode.NewGameSelect:

                // Indices below 4 are portrait slots and get the large portrait highlighter; index
                // 4 is Back, marked with the small arrow on _LoadImages[4], so _LoadImages needs
                // five entries.
                if (menuValue < 4)
                {
                    _SaveHighlight.enabled = true;
                    _Highlight.enabled = false;
                    _SaveHighlight.rectTransform.position = _LoadImages[menuValue].rectTransform.position;
                }

                else
                {
                    _SaveHighlight.enabled = false;
                    _Highlight.enabled = true;
                    _Highlight.rectTransform.position = _LoadImages[menuValue].rectTransform.position;
                }

                break;

            case MenuMode.SaveSelect:

                // Indices 0 to 7 are save portraits; a higher index uses the small highlighter on
                // that save image.
                if (menuValue < 8)
                {
                    _SaveHighlight.enabled = true;
                    _Highlight.enabled = false;
                    _SaveHighlight.rectTransform.position = _SaveImages[menuValue].rectTransform.position;
                }

                else
                {
                    _SaveHighlight.enabled = false;
                    _Highlight.enabled = true;
                    _Highlight.rectTransform.position = _SaveImages[menuValue].rectTransform.position;
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sets each active menu to false, then calls the enter menu state to the current active menu based on the enum.
    /// Also resets menu value to 0 since we are working with completely different lists.
    /// </summary>
    protected void SwitchMenu()
    {
        switch (_MenuMode)
        {
            case MenuMode.GameSelect:

                // GameSelect and NewGameSelect share _GameMenu and differ only in which heading
                // image is shown.
                _SelectHero.enabled = true;
                _ReplaceHero.enabled = false;
                _SaveMenu.SetActive(false);
                _MainMenu.SetActive(false);
                _GameMenu.SetActive(true);
                _SaveHighlight.enabled = true;

                // Slots are filled only when the metadata loads. Slots at or beyond
                // _GameDetails.Count keep their previous text, and any slot whose portrait sprite
                // is null, for instance because the stored name has no match under
                // Resources/Sprites/Portraits, is made transparent.
                if (SaveLoad.Instance().LoadMeta() == true)
                {
                    // The portrait highlighter takes the size of the first game slot.
                    _SaveHighlight.GetComponent<RectTransform>().sizeDelta = _GameMenu.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;

                    for (int i = 0; i < 4; i++)
                    {
                        if (SaveLoad.Instance()._MetaData._GameDetails.Count > i)
                        {
                            _GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.white;
                            _GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Portraits/" + SaveLoad.Instance()._MetaData._GameDetails[i].portrait);

                            if(_GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite == null)
                            {
                                _GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.clear;
                            }

                            _GameMenu.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[i].name;
                            _GameMenu.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[i].destiny;
                        }

                        if (_GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite == null)
                        {
                            _GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.clear;
                        }
                    }
                }

                break;

            case MenuMode.NewGameSelect:

                _SelectHero.enabled = false;
                _ReplaceHero.enabled = true;
                _SaveMenu.SetActive(false);
                _MainMenu.SetActive(false);
                _GameMenu.SetActive(true);
                _SaveHighlight.enabled = true;
                // The dialog is closed on entry so that an earlier confirmation never carries
                // over.
                AreYouSure = false;

                if (SaveLoad.Instance().LoadMeta() == true)
                {
                    _SaveHighlight.GetComponent<RectTransform>().sizeDelta = _GameMenu.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;

                    for (int i = 0; i < 4; i++)
                    {
                        if (SaveLoad.Instance()._MetaData._GameDetails.Count > i)
                        {
                            // Fills the same fields as GameSelect, without setting the portrait
                            // tint.
                            _GameMenu.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Portraits/" + SaveLoad.Instance()._MetaData._GameDetails[i].portrait);
                            _GameMenu.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[i].name;
                            _GameMenu.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[i].destiny;
                        }
                    }
                }

                break;

            case MenuMode.MainMenu:

                _SaveMenu.SetActive(false);
                _ControlsMenu.SetActive(false);
                _CreditsMenu.SetActive(false);
                _MainMenu.SetActive(true);
                _GameMenu.SetActive(false);

                // Load is enabled only when the metadata loads and lists at least one game.
                if (SaveLoad.Instance().LoadMeta() == true)
                {
                    if(SaveLoad.Instance()._MetaData._GameDetails.Count == 0)
                    {
                        ToggleLoad = false;
                    }

                    else
                    {
                        ToggleLoad = true;
                    }
                }

                else
                {
                    ToggleLoad = false;
                }

                break;

            case MenuMode.SaveSelect:

                _SaveMenu.SetActive(true);
                _MainMenu.SetActive(false);
                _GameMenu.SetActive(false);
                _SaveHighlight.enabled = true;
                // The highlighter is resized to fit a save portrait.
                _SaveHighlight.GetComponent<RectTransform>().sizeDelta = _SaveImages[0].GetComponent<RectTransform>().sizeDelta;

                // The loop stops before the last image, which is Back and is left as it is; images
                // beyond the number of saves are hidden. Every shown entry uses the chosen game's
                // portrait and name.
                for (int i = 0; i < _SaveImages.Length - 1; i++)
                {
                    if (i < _Saves.Length)
                    {
                        _SaveImages[i].gameObject.SetActive(true);
                        _SaveImages[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Portraits/" + SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].portrait);
                        _SaveImages[i].transform.GetChild(1).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].name;
                        // order[i] is a 1-based index into town and daysElapsed; for example,
                        // order[0] = 3 reads town[2] and daysElapsed[2] for the first listed save.
                        _SaveImages[i].transform.GetChild(2).GetComponent<Text>().text = SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].town[SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].order[i] - 1];
                        _SaveImages[i].transform.GetChild(3).GetComponent<Text>().text = "Days Passed: " + SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].daysElapsed[SaveLoad.Instance()._MetaData._GameDetails[_GameNo - 1].order[i] - 1];
                    }

                    else
                    {
                        _SaveImages[i].gameObject.SetActive(false);
                    }
                }

                break;

            case MenuMode.SlideSelect:

                _ControlsMenu.SetActive(true);
                // The slide-show always restarts at the first slide.
                slideValue = 0;
                _ControlSlide.sprite = _Slides[0];
                break;

            case MenuMode.Credits:

                _CreditsMenu.SetActive(true);
                _MainMenu.SetActive(false);
                // The credits panel jumps to its start height, and the coroutine then scrolls it.
                _CreditsObject.position = new Vector3(0, _CreditsStart, 0);
                StartCoroutine(Credits());
                break;

            default:
                break;
        }

        // Every mode change puts the cursor back on the first entry, and Highlight moves the
        // marker there.
        menuValue = 0;
        Highlight();
    }

    protected IEnumerator FadeIn(string scene)
    {
        float t = 0.0f;
        // The music object is kept across the scene load so playback continues into the next
        // scene.
        DontDestroyOnLoad(_Music);

        // t grows by deltaTime alone, so the fade to black lasts about one second before
        // SaveLoad's LoadScene coroutine is started on this component.
        while (t < 1.0f)
        {
            t += Time.deltaTime;
            _Fade.color = Color.Lerp(Color.clear, Color.black, t);
            yield return null;
        }

        StartCoroutine(SaveLoad.Instance().LoadScene(scene));
    }

    /// <summary>
    /// Simple pan for credits.
    /// </summary>
    protected IEnumerator Credits()
    {
        _CreditsOn = true;
        float t = 0.0f;
        
        // t goes from 0 to 1 over _CreditsSpeed seconds; for example, with a value of 20 the panel
        // reaches the end height in about 20 seconds. Cancel ends the loop early, and either way
        // the main menu is shown again.
        while(t < 1.0f && _CreditsOn == true)
        {
            _CreditsObject.localPosition = Vector3.Lerp(new Vector3(0, _CreditsStart, 0), new Vector3(0, _CreditsEnd, 0), t);
            t += Time.deltaTime / _CreditsSpeed;

            yield return null;
        }

        _MenuMode = MenuMode.MainMenu;
        SwitchMenu();
    }
}
