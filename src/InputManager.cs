/*
 * Reads the legacy Unity Input axes and buttons every frame and turns them into game actions
 * according to currentState, one value shared by all handlers. Update picks a block of checks per
 * state and calls small handlers such as LeftMovement or Accept. Those handlers switch on
 * currentState again and forward to the player's FreeMovement or RosterMenu components or to other
 * singleton managers. The xAxis and yAxis latches make a held direction fire once per press. The
 * Map state is the exception, panning every frame, and the Menu state repeats with acceleration
 * through ChangeValue and the y property.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{ // Class to control the input recieved from the player
    /// <summary>
    /// Update has its own blocks for Map, Menu, Advisor and Destiny; every other value falls to the
    /// default block, and each handler then decides what that state does, if anything.
    /// </summary>
    public enum PlayState
    {
        Destiny, // overhead map for choosing where to go.
        Game, // where the player moves around
        Roster,
        Menu, // dealling with trades
        Advisor, // choosing an advisor to trigger
        Pause, // default
        GameOver, // default
        Tutorial, // default
        WinScreen, //default
        Map // the map cam
    }

    /// <summary>
    /// Singleton instance set by the first Awake; Instance returns null until then.
    /// </summary>
    private static InputManager inputManager;
    public PlayState currentState;

    [SerializeField] protected float _BackSpeed;
    [SerializeField] protected float _SideSpeed;
    protected GameObject _Player;

    /// <summary>
    /// When false, Update reads no input at all; Start sets it true.
    /// </summary>
    public bool controls;
    public GameObject fps;
    /// <summary>
    /// Advisor number picked with a direct button, or 0 when none. While it is non-zero, Update
    /// only watches for that button's release.
    /// </summary>
    protected int _advisorSelected;
    /// <summary>
    /// Suffix appended to each platform axis and button name. With Win, the project's input
    /// settings must define VerticalWin, HorizontalWin, EnterWin and the rest, while Advisor1 to
    /// Advisor4 and FPS carry no suffix.
    /// </summary>
    protected string _Platform; // for the axis

    /// <summary>
    /// Latches for one action per push: set when a direction fires and cleared at the top of Update
    /// once the raw axis reads exactly 0.
    /// </summary>
    protected bool xAxis;
    protected bool yAxis;

    /// <summary>
    /// x is the number of seconds the current Menu direction has been held, and d times the repeat
    /// interval; both are zeroed on the first frame of each press.
    /// </summary>
    protected float x;
    protected float d;
    /// <summary>
    /// _MaxY caps the repeat multiplier and _RateX sets how fast it climbs with hold time.
    /// </summary>
    protected float _MaxY = 10;
    protected float _RateX = .5f;

    /// <summary>
    /// 2 * atan(_RateX * x) / PI rises from 0 toward 1 as x grows, so y goes from 0 toward _MaxY.
    /// After 2 seconds atan(1) = PI/4 gives 0.5, so y = 5; after 0.2 seconds y is about 0.64.
    /// </summary>
    protected float y // just for the speed of changing values
    {
        get
        {
            return (_MaxY * (Mathf.Atan(_RateX * x) / Mathf.PI * 2));
        }
    }

    public static InputManager Instance()
    {
        return inputManager;
    } // End of Instance

    /// <summary>
    /// Keeps the first instance; a later one destroys its whole GameObject, so any other components
    /// on it go too.
    /// </summary>
    private void Awake()
    {
        if (!inputManager)
        {
            inputManager = this;
            if (!inputManager)
            {
                Debug.LogError("There is no 'inputManager' in the scene!");
            }
        }
        else if (inputManager != this)
        {
            Debug.LogWarning("Removing duplicate 'inputManager': " + name);
            Destroy(gameObject);
        }
    } // End of Awake

    // Start is called before the first frame update
    void Start()
    {
        controls = true;
        // The player is found by tag once. Handlers later call GetComponent on it for FreeMovement
        // and RosterMenu, so the tagged object must carry both.
        _Player = GameObject.FindGameObjectWithTag("Player");
        CaravanInventoryManager.Instance().SetMaxWeight();

        _Platform = "Win";
    } // End of Start

    // Update is called once per frame
    void Update()
    {
        if (controls)
        {
            // Latches are released before the state block runs, so a direction that reads 0 for
            // one frame and is then pressed again fires again.
            if (Input.GetAxisRaw("Vertical" + _Platform) == 0.0f)
            {
                yAxis = false;
            }
            if (Input.GetAxisRaw("Horizontal" + _Platform) == 0.0f)
            {
                xAxis = false;
            }

            switch (currentState)
            {
                case PlayState.Map:
                    // Map pans on every frame any direction is held, with no latch, passing the
                    // raw axes straight to MapScreenManager.
                    if (Input.GetAxisRaw("Horizontal" + _Platform) < 0 ||
                        Input.GetAxisRaw("Horizontal" + _Platform) > 0 ||
                        Input.GetAxisRaw("Vertical" + _Platform) < 0 ||
                        Input.GetAxisRaw("Vertical" + _Platform) > 0)
                    {
                        MoveMap();
                    }

                    // Both zoom directions call the same method, which reads the axis sign itself.
                    if (Input.GetAxisRaw("Zoom" + _Platform) < 0)
                    {
                        ZoomMap();
                    }
                    else if (Input.GetAxisRaw("Zoom" + _Platform) > 0)
                    {
                        ZoomMap();
                    }

                    // The Map button leaves the map and returns to Game, and Enter here toggles
                    // mute through Accept.
                    if (Input.GetButtonDown("Map" + _Platform))
                    {
                        Map();
                    }
                    if (Input.GetButtonDown("Enter" + _Platform))
                    {
                        Accept();
                    }

                    break;
                case PlayState.Menu:
                    // The else-if order gives horizontal priority over vertical, and any held
                    // direction priority over Enter and CancelTrade.
                    if (Input.GetAxisRaw("Horizontal" + _Platform) > 0)
                    {
                        if (!xAxis)
                        {
                            xAxis = true;
                            x = 0;
                            d = 0;
                            // v / |v| turns the raw axis into +1 or -1, so a horizontal press
                            // changes the value by 10. The first frame of a press applies one
                            // plain step, and held frames go through ChangeValue and speed up.
                            ChangeValueBase(10 * Mathf.RoundToInt(Input.GetAxisRaw("Horizontal" + _Platform) /
                                                                  Mathf.Abs(Input.GetAxisRaw("Horizontal" + _Platform))));
                        }
                        else
                        {
                            ChangeValue(10 * Mathf.RoundToInt(Input.GetAxisRaw("Horizontal" + _Platform) /
                                                              Mathf.Abs(Input.GetAxisRaw("Horizontal" + _Platform))));
                        }
                    }
                    else if (Input.GetAxisRaw("Horizontal" + _Platform) < 0)
                    {
                        if (!xAxis)
                        {
                            xAxis = true;
                            x = 0;
                            d = 0;
                            ChangeValueBase(10 * Mathf.RoundToInt(Input.GetAxisRaw("Horizontal" + _Platform) /
                                                                  Mathf.Abs(Input.GetAxisRaw("Horizontal" + _Platform))));
                        }
                        else
                        {
                            ChangeValue(10 * Mathf.RoundToInt(Input.GetAxisRaw("Horizontal" + _Platform) /
                                                              Mathf.Abs(Input.GetAxisRaw("Horizontal" + _Platform))));
                        }
                    }
                    else if (Input.GetAxisRaw("Vertical" + _Platform) > 0)
                    {
                        if (!yAxis)
                        {
                            yAxis = true;
                            x = 0;
                            d = 0;
                            // Vertical uses a step of 1 instead of 10; the latch and acceleration
                            // work the same as for horizontal.
                            ChangeValueBase(Mathf.RoundToInt(Input.GetAxisRaw("Vertical" + _Platform) /
                                                                  Mathf.Abs(Input.GetAxisRaw("Vertical" + _Platform))));
                        }
                        else
                        {
                            ChangeValue(Mathf.RoundToInt(Input.GetAxisRaw("Vertical" + _Platform) /
                                                              Mathf.Abs(Input.GetAxisRaw("Vertical" + _Platform))));
                        }
                    }
                    else if (Input.GetAxisRaw("Vertical" + _Platform) < 0)
                    {
                        if (!yAxis)
                        {
                            yAxis = true;
                            x = 0;
                            d = 0;
                            ChangeValueBase(Mathf.RoundToInt(Input.GetAxisRaw("Vertical" + _Platform) /
                                                                  Mathf.Abs(Input.GetAxisRaw("Vertical" + _Platform))));
                        }
                        else
                        {
                            ChangeValue(Mathf.RoundToInt(Input.GetAxisRaw("Vertical" + _Platform) /
                                                              Mathf.Abs(Input.GetAxisRaw("Vertical" + _Platform))));
                        }
                    }
                    else if (Input.GetButtonDown("Enter" + _Platform))
                    {
                        Accept();
                    }
                    else if (Input.GetButtonDown("CancelTrade" + _Platform))
                    {
                        Back();
                    }

                    break;
                case PlayState.Advisor:
                    // Releasing Enter cancels the portrait selection and pressing it selects one.
                    // The direct buttons and directions below are read only while Enter is not
                    // held.
                    if (Input.GetButtonUp("Enter" + _Platform))
                    {
                        CancelAdvisor();
                    }
                    else if (Input.GetButtonDown("Enter" + _Platform))
                    {
                        SelectAdvisor();
                    }

                    if (!Input.GetButton("Enter" + _Platform))
                    {
                        // Direct advisor buttons, portrait browsing and back are read only while
                        // no advisor number is held.
                        if (_advisorSelected <= 0)
                        {
                            if (Input.GetButtonDown("Advisor1"))
                            {
                                if (_advisorSelected == 0 || _advisorSelected == 1)
                                {
                                    SelectAdvisorExt(1);
                                }
                            }
                            else if (Input.GetButtonDown("Advisor2"))
                            {
                                if (_advisorSelected == 0 || _advisorSelected == 2)
                                {
                                    SelectAdvisorExt(2);
                                }
                            }
                            else if (Input.GetButtonDown("Advisor3"))
                            {
                                if (_advisorSelected == 0 || _advisorSelected == 3)
                                {
                                    SelectAdvisorExt(3);
                                }
                            }
                            else if (Input.GetButtonDown("Advisor4"))
                            {
                                if (_advisorSelected == 0 || _advisorSelected == 4)
                                {
                                    SelectAdvisorExt(4);
                                }
                            }
                            else if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) < 0)
                            {
                                xAxis = true;
                                LeftMovement();
                            }
                            else if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) > 0)
                            {
                                xAxis = true;
                                RightMovement();
                            }
                            else if (Input.GetButtonDown("CancelTrade" + _Platform))
                            {
                                Back();
                            }
                        }
                        else
                        {
                            // The button name is rebuilt from the stored number without the
                            // platform suffix, so with advisor 3 held this waits for Advisor3 to
                            // be released.
                            if (Input.GetButtonUp("Advisor" + _advisorSelected))
                            {
                                CancelAdvisor();
                            }
                        }
                    }
                    break;
                case PlayState.Destiny:
                    // Directions are latched and the first match in the chain wins.
                    if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) < 0)
                    {
                        xAxis = true;
                        LeftMovement();
                    }
                    else if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) > 0)
                    {
                        xAxis = true;
                        RightMovement();
                    }
                    else if (!yAxis && Input.GetAxisRaw("Vertical" + _Platform) < 0)
                    {
                        yAxis = true;
                        BackwardMovement();
                    }
                    else if (!yAxis && Input.GetAxisRaw("Vertical" + _Platform) > 0)
                    {
                        yAxis = true;
                        ForwardMovement();
                    }
                    else if (Input.GetButtonDown("OpenRoster" + _Platform))
                    {
                        OpenRoster();
                    }
                    else if (Input.GetButtonDown("Enter" + _Platform))
                    {
                        Accept();
                    }
                    else if (Input.GetButtonDown("CancelTrade" + _Platform))
                    {
                        Back();
                    }
                    else if (Input.GetButtonDown("Map" + _Platform))
                    {
                        Map();
                    }
                    // Checked outside the chain above, so a pause or FPS press still counts in the
                    // same frame as another input.
                    if (Input.GetButtonDown("Pause" + _Platform))
                    {
                        PauseGame();
                    }
                    else if (Input.GetButtonDown("FPS"))
                    {
                        ToggleFPS();
                    }
                    break;
                default:
                    // Every state without its own block lands here: Game, Roster, Pause, GameOver,
                    // Tutorial and WinScreen. The handlers filter by state. In Pause, vertical
                    // moves the menu, and in Tutorial only the roster and FPS buttons act.
                    if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) < 0)
                    {
                        xAxis = true;
                        LeftMovement();
                    }
                    else if (!xAxis && Input.GetAxisRaw("Horizontal" + _Platform) > 0)
                    {
                        xAxis = true;
                        RightMovement();
                    }
                    else if (!yAxis && Input.GetAxisRaw("Vertical" + _Platform) < 0)
                    {
                        yAxis = true;
                        BackwardMovement();
                    }
                    else if (!yAxis && Input.GetAxisRaw("Vertical" + _Platform) > 0)
                    {
                        yAxis = true;
                        ForwardMovement();
                    }
                    else if (Input.GetButtonDown("OpenRoster" + _Platform))
                    {
                        OpenRoster();
                    }
                    else if (Input.GetButtonDown("Enter" + _Platform))
                    {
                        Accept();
                    }
                    else if (Input.GetButtonDown("CancelTrade" + _Platform))
                    {
                        Back();
                    }
                    else if (Input.GetButtonDown("Map" + _Platform))
                    {
                        Map();
                    }
                    if (Input.GetButtonDown("Pause" + _Platform))
                    {
                        PauseGame();
                    }
                    else if (Input.GetButtonDown("FPS"))
                    {
                        ToggleFPS();
                    }
                    break;
            }
        }
    } // End of Update

    /// <summary>
    /// LeftMovement determines what happens when the player presses the move left button. In gameplay
    /// contexts, this causes a rotation, not translation, of the PC.
    /// </summary>
    protected void LeftMovement()
    {
        // Game and Roster both turn the player left at _SideSpeed, and Advisor steps the portrait
        // index back by one.
        switch (currentState)
        {
            case PlayState.Game:
                _Player.GetComponent<FreeMovement>().TurnLeft(_SideSpeed);
                break;
            case PlayState.Roster:
                _Player.GetComponent<FreeMovement>().TurnLeft(_SideSpeed);
                break;
            case PlayState.Advisor:
                AdvisorUI.Instance().Portrait--;
                break;
            case PlayState.Map:
                MapScreenManager.Instance().MoveMap(new Vector2(Input.GetAxisRaw("Horizontal" + _Platform), Input.GetAxisRaw("Vertical" + _Platform)));
                break;
        }
    } // End of LeftMovement

    /// <summary>
    /// RightMovement determines what happens when the player presses the move right button. In gameplay
    /// contexts, this causes a rotation, not translation, of the PC.
    /// </summary>
    protected void RightMovement()
    {
        switch (currentState)
        {
            case PlayState.Game:
                _Player.GetComponent<FreeMovement>().TurnRight(_SideSpeed);
                break;
            case PlayState.Roster:
                _Player.GetComponent<FreeMovement>().TurnRight(_SideSpeed);
                break;
            case PlayState.Advisor:
                AdvisorUI.Instance().Portrait++;
                break;
            case PlayState.Map:
                MapScreenManager.Instance().MoveMap(new Vector2(Input.GetAxisRaw("Horizontal" + _Platform), Input.GetAxisRaw("Vertical" + _Platform)));
                break;
        }
    } // End of RightMovement

    protected void ForwardMovement()
    {
        // In Game this asks FreeMovement for one step, which it refuses while busy or blocked.
        // Roster has no case, so stepping in Roster goes through Accept instead.
        switch (currentState)
        {
            case PlayState.Game:
                _Player.GetComponent<FreeMovement>().MoveForwards();
                break;
            case PlayState.Pause:
                PauseManager.Instance().MoveMenuUp();
                break;
            case PlayState.WinScreen:
                WinState.Instance().Move();
                break;
            case PlayState.Map:
                MapScreenManager.Instance().MoveMap(new Vector2(Input.GetAxisRaw("Horizontal" + _Platform), Input.GetAxisRaw("Vertical" + _Platform)));
                break;
        }
    } // End of ForwardMovement

    protected void BackwardMovement()
    {
        switch (currentState)
        {
            case PlayState.Game:
                // In Game, backward turns the player around, while in Roster it turns them to face
                // north absolutely.
                _Player.GetComponent<FreeMovement>().TurnAround(_BackSpeed);
                break;
            case PlayState.Roster:
                _Player.GetComponent<FreeMovement>().TurnToNorth(_BackSpeed);
                break;
            case PlayState.Pause:
                PauseManager.Instance().MoveMenuDown();
                break;
            case PlayState.WinScreen:
                // WinScreen calls Move for both forward and backward input.
                WinState.Instance().Move();
                break;
            case PlayState.Map:
                MapScreenManager.Instance().MoveMap(new Vector2(Input.GetAxisRaw("Horizontal" + _Platform), Input.GetAxisRaw("Vertical" + _Platform)));
                break;
        }
    } // End of BackwardMovement

    protected void MoveMap()
    {
        switch (currentState)
        {
            case PlayState.Map:
                MapScreenManager.Instance().MoveMap(new Vector2(Input.GetAxisRaw("Horizontal" + _Platform), Input.GetAxisRaw("Vertical" + _Platform)));
                break;
        }
    } // End of MoveMap

    protected void ZoomMap()
    {
        // Passes the raw zoom axis, so its sign gives the direction.
        MapScreenManager.Instance().ZoomMap(Input.GetAxisRaw("Zoom" + _Platform));
    } // End of ZoomMap

    /// <summary>
    /// OpenRoster will call the roster menu and populate the roster.
    /// </summary>
    protected void OpenRoster()
    {
        switch (currentState)
        {
            case PlayState.Game:
                // The RosterMenu component on the player toggles the same way for Game, Roster and
                // Tutorial; currentState is not changed here.
                _Player.GetComponent<RosterMenu>().ToggleRoster();
                break;
            case PlayState.Roster:
                _Player.GetComponent<RosterMenu>().ToggleRoster();
                break;
            case PlayState.Tutorial:
                _Player.GetComponent<RosterMenu>().ToggleRoster();
                break;
        }
    } // End of OpenRoster

    /// <summary>
    /// Accept is a method which deals with the input on attempting to move forward or accept a trade.
    /// </summary>
    protected void Accept()
    {
        switch (currentState)
        {
            case PlayState.Roster:
                // Enter steps only when the roster is on and not in transition. If FreeMovement
                // has been told the roster is open, it calls TriggerRoster instead of moving.
                if (RosterMenu.Instance()._RosterOn && !RosterMenu.Instance()._RosterTrans)
                {
                    _Player.GetComponent<FreeMovement>().MoveForwards();
                }
                break;
            case PlayState.Menu:
                TradeUIManager.Instance().AcceptTrade();
                break;
            case PlayState.Pause:
                PauseManager.Instance().SelectChoice();
                break;
            case PlayState.GameOver:
                LoseState.Instance().Quit();
                break;
            case PlayState.WinScreen:
                WinState.Instance().Trigger();
                break;
            case PlayState.Map:
                MapScreenManager.Instance().ToggleMute();
                break;
        }
    } // End of Accept

    protected void ToggleFPS()
    {
        // Flips the active state of the assigned fps object; it is reached from Destiny and from
        // every default-block state.
        fps.SetActive(!fps.activeSelf);
    } // End of ToggleFPS

    /// <summary>
    /// SelectAdvisor interfaces with AdvisorsUI to select an advisor when the joystick input is in
    /// the "down" position.
    /// </summary>
    protected void SelectAdvisor()
    {
        switch (currentState)
        {
            case PlayState.Advisor:
                AdvisorUI.Instance().SelectPortrait();
                break;
        }
    } // End of SelectAdvisor

    protected void SelectAdvisorExt(int i)
    {
        // CheckCount decides whether advisor i can be chosen. If not, nothing changes and the
        // direct buttons stay live.
        if (!AdvisorUI.Instance().CheckCount(i))
        {
            return;
        }
        _advisorSelected = i;
        // Portrait is zero-based, so button 3 selects index 2.
        AdvisorUI.Instance().Portrait = i - 1;
        AdvisorUI.Instance().SelectPortrait();
    } // End of SelectAdvisorExt

    /// <summary>
    /// CancelAdvisor is the method which occurs when the player releases the advisor selection
    /// button, so long as the player has not yet chosen an advisor. It has advisor set to 0
    /// because it doesn't matter which advisor is being let go of - there are no advisors.
    /// </summary>
    protected void CancelAdvisor()
    {
        switch(currentState)
        {
            case PlayState.Advisor:
                // Resetting to 0 re-enables the direct advisor buttons in Update.
                _advisorSelected = 0;
                AdvisorUI.Instance().CancelPortrait();
                break;
        }
    } // End of Cancel advisor

    /// <summary>
    /// AdvisorSelected resets the selected advisor once the advisor has been chosen.
    /// </summary>
    public void AdvisorSelected()
    {
        // Public so a caller can clear the held advisor after a choice, letting the next Advisor
        // session start with none.
        _advisorSelected = 0;
    } // End of AdvisorSelected

    /// <summary>
    /// Back is a method which interfaces with input on cancelling a trade offer.
    /// </summary>
    protected void Back()
    {
        switch (currentState)
        {
            case PlayState.Menu:
                TradeUIManager.Instance().CancelTrade();
                break;
            case PlayState.Advisor:
                // In Advisor, the back input goes to DestinyManager.BackUp rather than to a trade
                // cancel.
                DestinyManager.Instance().BackUp();
                break;
        }
    } // End of Back

    /// <summary>
    /// PauseGame is a method to trigger the pause menu and to close it.
    /// </summary>
    protected void PauseGame()
    {
        // Toggles the pause menu only; unlike Map it leaves currentState unchanged.
        switch (currentState)
        {
            case PlayState.Game:
                PauseManager.Instance().TogglePause();
                break;
            case PlayState.Pause:
                PauseManager.Instance().TogglePause();
                break;
        }
    } // End of PauseGame

    /// <summary>
    /// Map is a method to trigger the map screen.
    /// </summary>
    protected void Map()
    {
        // The only place in this class that changes currentState: toggling the map switches
        // between Game and Map, and any other state does nothing.
        switch (currentState)
        {
            case PlayState.Game:
                MapScreenManager.Instance().ToggleMap();
                currentState = PlayState.Map;
                break;
            case PlayState.Map:
                MapScreenManager.Instance().ToggleMap();
                currentState = PlayState.Game;
                break;
        }
    } // End of Map

    /// <summary>
    /// Runs on each frame a Menu direction stays held after its first frame. x grows with real time
    /// for the curve, and d reaches 1 after about 0.2 seconds, so a change fires about five times a
    /// second. Each change applies amount times ceil(y); held right for 2 seconds, y is 5, so each
    /// tick adds 50.
    /// </summary>
    protected void ChangeValue(int amount)
    {
        x += Time.deltaTime;
        d += Time.deltaTime * 5;
        if (d >= 1)
        {
            TradeUIManager.Instance().ChangeValue(amount * Mathf.CeilToInt(y));
            // Reset to 0 rather than reduced by 1, so overshoot is dropped and each interval is at
            // least 0.2 seconds.
            d = 0;
        }
    } // End of ChangeValue

    protected void ChangeValueBase(int amount)
    {
        // The first-frame step is applied unscaled: 10 or 1 with its sign.
        TradeUIManager.Instance().ChangeValue(amount);
    } // End of ChangeValueBase
} // End of InputManager
