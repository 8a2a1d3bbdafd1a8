/*
 * Turns off vsync, caps the frame rate at _TargetFps, hides and locks the cursor, and reapplies
 * the cap whenever it changes.
 */
using UnityEngine;

public class FPSTarget : MonoBehaviour {

    public int _TargetFps;

    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = _TargetFps;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        if(Application.targetFrameRate != _TargetFps)
        {
            Application.targetFrameRate = _TargetFps;
        }
    }
}
