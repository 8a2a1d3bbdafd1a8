using System.Linq;
using UnityEngine;

/// <summary>
/// The destiny's task: its progress, the days left, and the win or loss that ends it.
/// A goal reads Kind|Target|Amount|Days|Message, Kind being the event that makes progress
/// (Visit, Collect, Defeat, Capture, Befriend, Ally, Sacrifice) and Days 0 for no time limit.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class Task
    {
        public string kind;
        public string target;
        public int amount;
        public string message;
        public int timeLimit;
    }

    protected static TaskManager _taskManager;
    public Task _CurrentTask = new Task();
    public string _Goal;
    public int _DaysLeft;
    public int _TotalPoints;
    public bool _Done;
    protected bool _Listening;

    public static TaskManager Instance()
    {
        return _taskManager;
    }

    private void Awake()
    {
        if (_taskManager == null)
        {
            _taskManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void AssignTask(string goal)
    {
        string[] g = goal.Split('|');
        int amount, days;
        int.TryParse(g[2], out amount);
        int.TryParse(g[3], out days);
        _Goal = goal;
        _CurrentTask = new Task { kind = g[0], target = g[1], amount = Mathf.Max(1, amount), timeLimit = days, message = g[4] };
    }

    /// <summary>
    /// Called on a new game and on a load, maybe more than once; a load keeps the saved days.
    /// </summary>
    public void Setup()
    {
        if (!_Listening)
        {
            _Listening = true;
            EventManager.Instance().onVisit += OnVisit;
            EventManager.Instance().onCollect += OnCollect;
            EventManager.Instance().onDefeat += OnDefeat;
            EventManager.Instance().onCapture += OnCapture;
            EventManager.Instance().onBefriend += OnBefriend;
            EventManager.Instance().onAlly += OnAlly;
            EventManager.Instance().onSacrifice += OnSacrifice;
        }
        if (!DestinyManager.Instance()._Load)
            _DaysLeft = _CurrentTask.timeLimit;
    }

    private void OnDestroy()
    {
        if (_Listening)
        {
            EventManager.Instance().onVisit -= OnVisit;
            EventManager.Instance().onCollect -= OnCollect;
            EventManager.Instance().onDefeat -= OnDefeat;
            EventManager.Instance().onCapture -= OnCapture;
            EventManager.Instance().onBefriend -= OnBefriend;
            EventManager.Instance().onAlly -= OnAlly;
            EventManager.Instance().onSacrifice -= OnSacrifice;
        }
    }

    /// <summary>
    /// Nightly: a day off the limit, then the win once the task is done, else the loss once the
    /// days run out. After the win the journey goes on with no task.
    /// </summary>
    public void CheckTask()
    {
        if (_Done)
            return;
        _DaysLeft--;
        if (_TotalPoints >= _CurrentTask.amount)
        {
            _Done = true;
            WinState.Instance().Win(DestinyManager.Instance()._Destiny);
        }
        else if (_CurrentTask.timeLimit > 0 && _DaysLeft <= 0)
        {
            LoseState.Instance().LoseGame();
        }
    }

    protected void OnVisit(string id)
    {
        if (_CurrentTask.kind == "Visit" && id == _CurrentTask.target)
            _TotalPoints = 1;
    }

    protected void OnCollect()
    {
        if (_CurrentTask.kind == "Collect")
            _TotalPoints = CaravanInventoryManager.Instance().GetInventorySize(_CurrentTask.target);
    }

    protected void OnDefeat(string type)
    {
        if (_CurrentTask.kind == "Defeat" && type == _CurrentTask.target)
            _TotalPoints++;
    }

    protected void OnCapture()
    {
        if (_CurrentTask.kind == "Capture")
            _TotalPoints = MapHolder.Instance().GetCaptured("0+", string.Empty);
    }

    protected void OnBefriend()
    {
        if (_CurrentTask.kind == "Befriend")
            _TotalPoints = Friends(100);
    }

    protected void OnAlly()
    {
        if (_CurrentTask.kind == "Ally")
            _TotalPoints = Friends(1000);
    }

    /// <summary>
    /// Towns at friendly (100) or allied (1000) standing, as the pause menu counts them; of the
    /// target culture only, unless it is "Any".
    /// </summary>
    protected int Friends(int limit)
    {
        if (_CurrentTask.target == "Any")
            return MapHolder.Instance().GetFriends(limit);
        int rep = CaravanInventoryManager.Instance().GetRep(_CurrentTask.target);
        return MapHolder.Instance()._VisitedSettlements.Values.Count(s => s.culture == _CurrentTask.target && s.rep + rep >= limit);
    }

    protected void OnSacrifice(string good)
    {
        if (_CurrentTask.kind == "Sacrifice" && good == _CurrentTask.target)
            _TotalPoints++;
    }
}
