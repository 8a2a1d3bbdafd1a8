/*
 * Moves the player around a grid in response to swipes and to calls from other input code. A
 * public method starts each step or turn, and a coroutine then animates it over frames. The flags
 * _canMove and _isMoving gate every entry point, so only one step or turn runs at a time. A
 * finished step leaves _canMove false until an event handler such as OnNpcInaction or
 * OnFreeMovement sets it again, while a finished turn restores it itself. After each turn the
 * facing is snapped to a multiple of 45 degrees and reduced to an octant in angle, which also
 * picks the step length and the time cost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeMovement : TouchInputBase
{

    /// <summary>
    /// _canMove is the permission that events and turn ends grant, and _isMoving is true while a
    /// coroutine animates. Both must allow an action before it starts.
    /// </summary>
    protected bool _canMove;
    protected bool _isMoving;
    /// <summary>
    /// True when the last CheckOrthogonal found a cardinal facing. It picks _orthogonalMovement
    /// over _diagonalMovement and which caravan speed is charged.
    /// </summary>
    protected bool _isOrthogonal;
    protected bool _advisorsActive;
    [SerializeField] protected Transform _playerTransform;
    /// <summary>
    /// Distances covered along the normalized heading for a cardinal step and for a diagonal step.
    /// </summary>
    [SerializeField] protected float _orthogonalMovement;
    [SerializeField] protected float _diagonalMovement;
    [SerializeField] protected float _moveSpeed;
    /// <summary>
    /// Euler offsets multiplied onto the current rotation by TurnLeft, TurnRight and TurnAround, so
    /// each of those turns is relative to the present facing.
    /// </summary>
    [SerializeField] protected Vector3 _leftRotation;
    [SerializeField] protected Vector3 _rightRotation;
    [SerializeField] protected float _turnSpeed;
    [SerializeField] protected Vector3 _turnAroundRotation;
    [SerializeField] protected float _turnAroundSpeed;

    /// <summary>
    /// rotation about the y axis measured in octants, with 0 being north.
    /// </summary>
    protected int angle;

    protected Vector3 _touchStartPosition;
    protected Vector3 _touchEndPosition;
    /// <summary>
    /// Minimum absolute screen movement per axis for a touch to count as a swipe; shorter touches
    /// do nothing.
    /// </summary>
    protected float _swipeDistanceX, _swipeDistanceY;
    protected bool _RosterOpen;

    // Use this for initialization
    private void Start ()
    {
        EventManager.Instance().onSilkSpeakEvent += OnSilkSpeakEvent;
        EventManager.Instance().onDeactivateAdvisors += OnDeactivateAdvisors;
        EventManager.Instance().onFreeMovement += OnFreeMovement;
        EventManager.Instance().onNpcInaction += OnNpcInaction;
        EventManager.Instance().onRosterOpen += OnRosterOpen;

        angle = 0;
        _canMove = true;
        _isMoving = false;
        // Recomputes angle and _isOrthogonal from the transform's real rotation and broadcasts the
        // octant, so a player placed facing a diagonal starts with the right step length.
        CheckOrthogonal();
    } // End of Start

    public void MoveForwards()
    {
        if (_canMove && !_isMoving)
        {
            // Claimed before the roster check so another call is refused. Each branch below that
            // starts no coroutine clears it again.
            _isMoving = true;
            if (!_RosterOpen)
            {
                // we will now attempt to move forwards unless there's something in the way.
                _playerTransform.position =
                    new Vector3(Mathf.Round(_playerTransform.position.x),
                                _playerTransform.position.y,
                                Mathf.Round(_playerTransform.position.z));
                CheckOrthogonal();
                _isMoving = true;
                Vector3 heading = Vector3.Normalize(_playerTransform.forward);
                // The lookup key is the rounded x and the absolute value of the rounded z one
                // heading ahead. From (2, 0, -4) facing 45 degrees the heading is about (0.707, 0,
                // 0.707), so RoundToInt(2.707) = 3 and |RoundToInt(-3.293)| = 3, giving cell (3,
                // 3).
                Location nextLocation = MapHolder.Instance().FindLocation(
                                        new Vector2(Mathf.RoundToInt(_playerTransform.position.x + heading.x),
                                        Mathf.Abs(Mathf.RoundToInt(_playerTransform.position.z + heading.z))));
                // The step goes ahead only when all three comparisons return 0; any other result
                // for Mountain, Water or Wall cancels it without advancing time.
                if (nextLocation.CompareLocationType("Mountain") == 0 &&
                    nextLocation.CompareLocationType("Water") == 0 &&
                    nextLocation.CompareLocationType("Wall") == 0)
                {
                    // we're not attempting to move into something solid
                    Vector3 destination;
                    if (_isOrthogonal)
                    {
                        destination = _playerTransform.position + heading * _orthogonalMovement;
                        // Time advances as soon as the step is accepted, before the animation
                        // starts. This branch charges the cardinal caravan speed, and the diagonal
                        // branch below passes false instead.
                        EventManager.Instance().NotifyAdvanceTime(CaravanInventoryManager.Instance()
                                                                              .GetCaravanSpeed(true));
                    }
                    else
                    {
                        destination = _playerTransform.position + heading * _diagonalMovement;
                        EventManager.Instance().NotifyAdvanceTime(CaravanInventoryManager.Instance()
                                                                              .GetCaravanSpeed(false));
                    }

                    StartCoroutine(MovePlayer(destination));
                }
                else
                {
                    _isMoving = false;
                }
            }
            else
            {
                // With the roster open, a forward input does not move the player; it hands the
                // current octant to the roster instead.
                RosterMenu.Instance().TriggerRoster(angle);
                _isMoving = false;
            }
        }
    }

    /// <summary>
    /// Lerps from the start position to target over about 1/_moveSpeed seconds. Vector3.Lerp clamps
    /// progress above 1, so the position then equals target and the arrival check fires. On arrival
    /// x and z are rounded, movement-end and NPC-action events are raised and the map is
    /// rearranged. _canMove is left false.
    /// </summary>
    protected IEnumerator MovePlayer(Vector3 target)
    {
        EventManager.Instance().NotifyMovementStart();
        float progress = 0;
        _isMoving = true;
        _canMove = false;
        Vector3 pos = _playerTransform.position;
        while (_isMoving)
        {
            progress += Time.deltaTime * _moveSpeed;
            _playerTransform.position = Vector3.Lerp(pos, target, progress);

            if ((Mathf.Approximately(_playerTransform.position.x, target.x)) &&
                (Mathf.Approximately(_playerTransform.position.z, target.z)))
            {
                _playerTransform.position = new Vector3(Mathf.Round(target.x), target.y, Mathf.Round(target.z));
                EventManager.Instance().NotifyMovementEnd();
                EventManager.Instance().NotifyNpcAction();
                MapHolder.Instance().ArrangeMap();
                _isMoving = false;
            }
            yield return null;
        }
    } // End of MovePlayer

    protected void OnNpcInaction()
    {
        // Movement is re-enabled only while the current time is before the end time, so at or past
        // it steps stay locked. The rebellion check runs either way.
        if (TimeOfDay.Instance().GetCurrentTime < TimeOfDay.Instance().GetEndTime)
        {
            _canMove = true;
        }

        MapHolder.Instance().CheckRebellions();
    }

    public void TurnLeft(float speed)
    {
        if (_canMove && !_isMoving)
        {
            // Each turn method clears _canMove itself so input is refused from the first frame;
            // TurnPlayer sets it back when the rotation finishes.
            _canMove = false;
            Quaternion current = _playerTransform.rotation;
            Quaternion target = current * Quaternion.Euler(_leftRotation);
            StartCoroutine(TurnPlayer(target, speed));
        }
    } // End of TurnLeft

    public void TurnRight(float speed)
    {
        if (_canMove && !_isMoving)
        {
            _canMove = false;
            Quaternion current = _playerTransform.rotation;
            Quaternion target = current * Quaternion.Euler(_rightRotation);
            StartCoroutine(TurnPlayer(target, speed));
        }
    } // End of TurnRight

    public void TurnAround(float speed)
    {
        if (_canMove && !_isMoving)
        {
            _canMove = false;
            Quaternion current = _playerTransform.rotation;
            Quaternion target = current * Quaternion.Euler(_turnAroundRotation);
            StartCoroutine(TurnPlayer(target, speed));
        }
    } // End of TurnAround

    public void TurnToNorth(float speed)
    {
        if (_canMove && !_isMoving)
        {
            _canMove = false;
            // This target is absolute: the player ends facing north whatever the current heading,
            // by the shorter way round.
            Quaternion target = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            StartCoroutine(TurnPlayer(target, speed));
        }
    } // End of TurnToNorth

    /// <summary>
    /// Interpolates only the y angle with Mathf.LerpAngle, which clamps progress and takes the
    /// shorter way round. From 350 to 10 degrees it passes through 0 rather than back through 180.
    /// The x and z angles are forced to 0 every frame.
    /// </summary>
    protected IEnumerator TurnPlayer(Quaternion target, float speed)
    {
        float progress = 0.0f;
        _isMoving = true;
        EventManager.Instance().NotifyRotate();
        float py = _playerTransform.eulerAngles.y;
        while (_isMoving)
        {
            progress += Time.deltaTime * speed;
            _playerTransform.eulerAngles = new Vector3(0, Mathf.LerpAngle(py, target.eulerAngles.y, progress), 0);
            // eulerAngles are read back from a quaternion, so the exact check can miss. The
            // branches below also stop when the gap on either side is under 0.001 degrees.
            if (Mathf.Approximately(_playerTransform.eulerAngles.y, target.eulerAngles.y))
            {
                // Snaps to the nearest multiple of 45: 89.9996 / 45 rounds to 2 and gives 90, so
                // CheckOrthogonal sees an exact octant.
                _playerTransform.eulerAngles = new Vector3(0, Mathf.Round(_playerTransform.eulerAngles.y / 45) * 45,
                    0);
                CheckOrthogonal();
                _isMoving = false;
            }
            else
            {
                if (target.eulerAngles.y < _playerTransform.eulerAngles.y)
                {
                    if (_playerTransform.eulerAngles.y - target.eulerAngles.y < 0.001f)
                    {
                        _playerTransform.eulerAngles = new Vector3(0,
                            Mathf.Round(_playerTransform.eulerAngles.y / 45) * 45, 0);
                        CheckOrthogonal();
                        _isMoving = false;
                    }
                }
                else if (target.eulerAngles.y > _playerTransform.eulerAngles.y)
                {
                    if (target.eulerAngles.y - _playerTransform.eulerAngles.y < 0.001f)
                    {
                        _playerTransform.eulerAngles = new Vector3(0,
                            Mathf.Round(_playerTransform.eulerAngles.y / 45) * 45, 0);
                        CheckOrthogonal();
                        _isMoving = false;
                    }
                }
            }
            yield return null;
        }
        // RotateThenMove waits for exactly this reset of _canMove after the loop.
        _canMove = true;
    } // End of TurnPlayer

    /// <summary>
    /// Checks if the heading is orthogonal to the bounding box. This affects how much the player
    /// will move if FreeMovement is called. Movement is longer if the player is facing a diagonal
    /// direction.
    /// </summary>
    protected void CheckOrthogonal()
    {
        // Rounding and the 360 wrap map tiny float errors such as 359.9999 or 90.0001 to the right
        // angle. Integer division then gives the octant, so 135 becomes 3.
        int a = Mathf.RoundToInt(_playerTransform.rotation.eulerAngles.y);
        if (a == 360)
        {
            a = 0;
        }
        angle = a / 45;

        // Only the four cardinal values count as orthogonal; 45, 135, 225 and 315 give a diagonal
        // step.
        if (a == 0 || a == 90 || a == 180 || a == 270)
        {
            _isOrthogonal = true;
        }
        else
        {
            _isOrthogonal = false;
        }
        EventManager.Instance().NotifyRotated(angle);
    } // End of CheckOrthogonal

    /// <summary>
    /// OnSilkSpeakEvent will switch off the player's controls when the silk speak event starts.
    /// </summary>
    /// <param name="_event">the event string which led to the silk speak event.</param>
    protected void OnSilkSpeakEvent(string _event)
    {
        _advisorsActive = true;
        _canMove = false;
    } // End of OnSilkSpeakEvent

    /// <summary>
    /// OnDeactivateAdvisors will reactivate the player's controls.
    /// </summary>
    protected void OnDeactivateAdvisors()
    {
        _advisorsActive = false;
        _canMove = true;
    } // End of OnDeactivateAdvisors

    /// <summary>
    /// OnFreeMovement is a method tied to the EventManager which listens to the onFreeMovement
    /// method. It allows for external methods to speify that the player can or cannot
    /// freely move.
    /// </summary>
    /// <param name="active">Specifies whether the player can freely move.</param>
    protected void OnFreeMovement(bool active)
    {
        // Overwrites _canMove directly, so a true here unlocks movement whatever cleared it,
        // including a finished step still waiting on OnNpcInaction.
        _canMove = active;
    } // End of OnFreeMovement

    void OnDestroy()
    {
        // Removes the same five handlers Start added, so the EventManager no longer calls into
        // this destroyed component.
        EventManager.Instance().onSilkSpeakEvent -= OnSilkSpeakEvent;
        EventManager.Instance().onDeactivateAdvisors -= OnDeactivateAdvisors;
        EventManager.Instance().onFreeMovement -= OnFreeMovement;
        EventManager.Instance().onNpcInaction -= OnNpcInaction;
        EventManager.Instance().onRosterOpen -= OnRosterOpen;
    }

    public override void OnTouchBegan(Touch touch)
    {
        // Stores where the touch began under the current touch key. An existing entry is kept, so
        // the earliest start wins.
        if (!_touchesDict.ContainsKey(_currentTouch))
        {
            _touchesDict.Add(_currentTouch, touch.position);
        }
    }

    public override void OnTouchEnded(Touch touch)
    {
        if (_touchesDict.ContainsKey(touch.fingerId))
        {
            _touchStartPosition = _touchesDict[touch.fingerId];
            _touchEndPosition = touch.position;

            // The larger of the two distances decides the swipe type, and it must also exceed its
            // own threshold. Start (100, 100) and end (300, 150) give dx 200 and dy 50, a
            // rightward horizontal swipe, so TurnRight. Equal dx and dy match neither branch.
            float dx = Mathf.Abs(_touchEndPosition.x - _touchStartPosition.x);
            float dy = Mathf.Abs(_touchEndPosition.y - _touchStartPosition.y);
            if (dx > _swipeDistanceX && dx > dy)
            {
                if (_touchEndPosition.x > _touchStartPosition.x)
                {
                    TurnRight(_turnSpeed);
                }
                else
                {
                    TurnLeft(_turnSpeed);
                }
            }
            else if (dy > _swipeDistanceY && dy > dx)
            {
                if (_touchEndPosition.y > _touchStartPosition.y)
                {
                    MoveForwards();
                }
                else
                {
                    TurnAround(_turnAroundSpeed);
                }
            }
            // The start entry is removed whether or not the touch was a swipe, so the next touch
            // begins fresh.
            _touchesDict.Remove(touch.fingerId);
        }
    }

    /// <summary>
    /// Only the start and end points are used, so the other touch phases need no handling.
    /// </summary>
    public override void OnTouchStayed(Touch touch)
    {
    }

    public override void OnTouchMoved(Touch touch)
    {
    }

    public override void OnTouchCancelled(Touch touch)
    {
    }

    protected void OnRosterOpen(bool b)
    {
        // While true, MoveForwards calls TriggerRoster instead of stepping.
        _RosterOpen = b;
    }

    public bool IsMoving()
    {
        return _isMoving;
    }

    public int GetAngle()
    {
        return angle;
    }

    public void MoveToPoint(Vector3 point)
    {
        StartCoroutine(RotateThenMove(point));
    }

    /// <summary>
    /// Turns by the signed angle, rounded to whole degrees, between the current forward and the
    /// direction to target, then moves straight to target. Facing north with target due east gives
    /// 90. The local angle is in degrees and hides the octant field. Unlike MoveForwards, there is
    /// no location check and no time advance.
    /// </summary>
    protected IEnumerator RotateThenMove(Vector3 target)
    {
        float angle = Vector3.SignedAngle(_playerTransform.forward, target - _playerTransform.position, Vector3.up);
        Debug.Log(angle + " to " + target);
        // Cleared before the turn starts so the wait loop below cannot see a true left over from
        // earlier.
        _canMove = false;
        StartCoroutine(TurnPlayer(_playerTransform.rotation * Quaternion.Euler(0f, Mathf.Round(angle), 0f), 5f));

        // TurnPlayer sets _canMove true only when the turn ends, so this loop holds the move until
        // the rotation is done.
        while (!_canMove)
        {
            yield return null;
        }

        StartCoroutine(MovePlayer(target));

        yield return null;
    }
} // End of FreeMovement
