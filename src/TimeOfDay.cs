/*
 * Drives the day cycle by fading the camera background through a table of colours, one per whole
 * unit of time, and starts a new day when the night event arrives. Time advances and night resets
 * are ignored while a colour fade coroutine is running. When a fade ends, CheckTime looks for the
 * end of day. Once per night it then rolls for a storm, picks sand or rain effects or a night
 * ambience by nearby terrain, and fires the camping script. The night event clears the storm and
 * night flags, runs the survival and task checks, counts the day and starts a save cleanup.
 */
using System.Collections;
using UnityEngine;

public class TimeOfDay : MonoBehaviour
{
    /// <summary>
    /// There is one colour per time unit, so a table of 13 gives times 0 to 12.
    /// </summary>
    [SerializeField] protected Color[] _colours = new Color[13];
    [SerializeField] protected Camera _camera;
    protected float _currentTime, _endOfDayTime;
    protected int _colourIndex;
    /// <summary>
    /// Stays true while ChangeColour fades and blocks both time handlers.
    /// </summary>
    protected bool _isTimeAdvancing;
    /// <summary>
    /// This speed must be positive, or the fade never finishes and time stops advancing.
    /// </summary>
    [SerializeField] protected float _colourChangeSpeed;
    protected bool _Storm;
    [SerializeField] protected int _StormChance;
    public int _DaysElapsed;
    protected static TimeOfDay _timeOfDay;
    protected bool _Night;

    public static TimeOfDay Instance()
    {
        return (_timeOfDay);
    }

    private void Awake()
    {
        if (_timeOfDay == null)
        {
            _timeOfDay = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        EventManager.Instance().onAdvanceTime += OnAdvanceTime;
        EventManager.Instance().onAdvanceNight += OnAdvanceNight;
        _currentTime = 0f;
        // The last colour index marks the end of day.
        _endOfDayTime = _colours.Length - 1;
        _colourIndex = 0;
        _camera.backgroundColor = _colours[_colourIndex];
        _isTimeAdvancing = false;
        _Storm = false;
    }

    void OnAdvanceTime(float timeAdvanced)
    {
        // An advance that arrives mid-fade is dropped, not queued.
        if (_isTimeAdvancing == false)
        {
            int _prevColour = _colourIndex;
            // For example, 3.4 plus 0.3 gives 3.7, which rounds to colour 4; the clamp stops time
            // at the end of day.
            _currentTime = Mathf.Clamp(_currentTime + timeAdvanced, 0f, _endOfDayTime);
            _colourIndex = Mathf.RoundToInt(_currentTime);
            StartCoroutine(ChangeColour(_colours[_prevColour], _colours[_colourIndex]));
        }
    }

    void OnAdvanceNight()
    {
        if(_isTimeAdvancing == false)
        {
            int _prevColour = _colourIndex;
            // Night jumps straight back to the first colour, whatever the current time.
            _currentTime = 0f;
            _colourIndex = 0;
            StartCoroutine(ChangeColour(_colours[_prevColour], _colours[_colourIndex]));
            StormManager.Instance().Deactivate();
            CaravanInventoryManager.Instance().CheckSurvival();
            AudioManager.Instance().StopStorm();
            _Storm = false;
            _Night = false;
            TaskManager.Instance().CheckTask();
            _DaysElapsed++;
            StartCoroutine(SaveLoad.Instance().CleanUp());
        }
    }

    protected IEnumerator ChangeColour(Color current, Color target)
    {
        float _progress = 0f;
        _isTimeAdvancing = true;
        while(_progress < 1f)
        {
            // Color.Lerp clamps progress above 1, so an overshoot on the last frame shows exactly
            // the target colour.
            _progress += Time.deltaTime * _colourChangeSpeed;
            _camera.backgroundColor = Color.Lerp(current, target, _progress);
            yield return null;
        }
        // The flag is cleared before CheckTime so that the next advance is accepted.
        _isTimeAdvancing = false;
        CheckTime();
    }

    protected void CheckTime()
    {
        AudioManager.Instance().CheckStorm();
        // _Night limits the storm roll to once per night, and OnAdvanceNight clears it.
        if(_currentTime >= _endOfDayTime && _Night == false)
        {
            _Night = true;
            // The range is 0 to 99, so _StormChance works as a percentage: 30 gives a storm on
            // about 30 of 100 nights.
            int _randomNight = Random.Range(0, 100);
            if(_randomNight < _StormChance)
            {
                _Storm = true;
                Vector3 _playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
                // A sand storm needs desert nearby; any other storm is rain.
                if(IDManager.Instance().IDCheck("NearTerrain(Desert)") == 1)
                {
                    StormManager.Instance().Activate("Sand");
                    AudioManager.Instance().PlayStorm("SandStorm");
                }
                else
                {
                    StormManager.Instance().Activate("Rain");
                    AudioManager.Instance().PlayStorm("ThunderStorm");
                }
            }
            else
            {
                _Storm = false;
                if(IDManager.Instance().IDCheck("NearTerrain(Mountain)") == 1)
                {
                    AudioManager.Instance().PlayStorm("NightMountain");
                }
                else if(IDManager.Instance().IDCheck("Terrain(Desert)") == 1)
                {
                    AudioManager.Instance().PlayStorm("NightDesert");
                }
                else
                {
                    AudioManager.Instance().PlayStorm("Night");
                }
            }
            EventManager.Instance().NotifySilkSpeakEvent("CampingScript");
        }
    }

    /// <summary>
    /// Returns the storm state as 1 or 0.
    /// </summary>
    public int CheckStorm
    {
        get
        {
            if(_Storm == true)
            {
                return (1);
            }
            return (0);
        }
    }

    public float GetCurrentTime
    {
        get { return (_currentTime); }
    }

    public float GetEndTime
    {
        get { return (_endOfDayTime); }
    }

    void OnDestroy()
    {
        EventManager.Instance().onAdvanceTime -= OnAdvanceTime;
        EventManager.Instance().onAdvanceNight -= OnAdvanceNight;
    }
}
