/*
 * Base class for touch input: each frame, Update walks Input.touches and passes each touch to the
 * abstract handler for its phase, which subclasses implement. _currentTouch is static, so it is
 * shared by every instance and holds the finger id of the last touch dispatched.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TouchInputBase : MonoBehaviour
{
    protected static int _currentTouch;
	
	public abstract void OnTouchBegan(Touch touch);
	public abstract void OnTouchEnded(Touch touch);
	public abstract void OnTouchStayed(Touch touch);
	public abstract void OnTouchMoved(Touch touch);
	public abstract void OnTouchCancelled(Touch touch);
		
    protected Dictionary<int, Vector3> _touchesDict = new Dictionary<int, Vector3>();

    // Use this for initialization
    void Start()
    {
        // Each instance's Start resets the shared value to -1.
        _currentTouch = -1;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // Set before dispatch, so handlers can read which finger the current call is for.
                _currentTouch = touch.fingerId;

                switch (touch.phase)
                {
                    case TouchPhase.Began:
						OnTouchBegan(touch);
                        break;

					case TouchPhase.Ended:
						OnTouchEnded(touch);
						break;
						
					case TouchPhase.Stationary:
						OnTouchStayed(touch);
						break;
						
					case TouchPhase.Moved:
						OnTouchMoved(touch);
						break;
						
					case TouchPhase.Canceled:
						OnTouchCancelled(touch);
						break;
						

                    // Unity's five touch phases all have cases above, so this branch only logs.
                    default:
                        Debug.LogError("Touch phase not recognised!!");
                        break;
                }
            }
        }
    }
}
