using UnityEngine;

public static partial class Scenes
{
    /// <summary>The Task objects of "MainGame".</summary>
    static void TaskObjects(Transform canvas)
    {
        Kit.Obj("TaskManager").AddComponent<TaskManager>();
    }
}
