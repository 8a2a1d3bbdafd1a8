using UnityEngine;

/// <summary>
/// The destiny's task: its progress, the days left, and the win or loss that ends it.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class Task
    {
        public string message;
        public int timeLimit;
    }

    protected static TaskManager _taskManager;
    public Task _CurrentTask = new Task();
    public int _DaysLeft;
    public int _TotalPoints;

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
    }

    public void Setup()
    {
    }

    public void CheckTask()
    {
    }
}
