/*
 * Keeps a sprite, and an optional banner, turned toward the object tagged Player while fading and
 * draw-ordering it by distance, driven by EventManager events subscribed in Start and removed in
 * OnDestroy. Each movement event first scores the object's place in the player's view with
 * CheckPosition, then picks one-off work or per-frame coroutines. The coroutines run until their
 * isMoving or isClose flag is cleared by the end-of-movement handlers. FadeIn reads the renderer
 * and colour cached in Start, so Start must run before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {

    [SerializeField] protected Transform _spriteTransform;
    protected Transform _playerTransform;   

    public bool mountain;

    public float order;
    public int orderOverride;

    public float area;
    public float fadeInSpeed;
    protected Color col;
    protected SpriteRenderer spriteRenderer;
    protected float fadeProgress;

    protected float alpha;

    public int rotateRadius;
    public bool isMoving;
    public bool isClose;

    [SerializeField] protected Transform _Banner;
    protected string _BannerType;
    public int size = 4;

    // Use this for initialization
    void Start () {
        EventManager.Instance().onMovementStart += OnMovementStart;
        EventManager.Instance().onMovementEnd += OnMovementEnd;
        EventManager.Instance().onRotate += OnRotate;
        // Only NPC-tagged objects subscribe here; OnDestroy still removes all four handlers, and
        // removing a handler that was never added does nothing.
        if (tag == "NPC")
        {
            EventManager.Instance().onNpcInaction += OnNpcInaction;
        }

        // Start throws if no object is tagged Player, because FindGameObjectWithTag then returns
        // null.
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        RotateToPlayer();
        SetOrder();
        spriteRenderer = GetComponent<SpriteRenderer>();
        col = spriteRenderer.color;
    }
    
    protected void OnMovementStart()
    {
        CheckPosition();
        // A positive area means the object is ahead of the player and inside both diagonals that
        // CheckPosition tests.
        if (area > 0)
        {   
            if (area <= rotateRadius)
            {
                isMoving = true;
                // Each call starts another CloseRotate; every copy stops once isMoving is false.
                StartCoroutine(CloseRotate());
            }

            // Within this smaller score the object also fades while the player moves.
            if (area <= 3f)
            {
                isClose = true;
                StartCoroutine(FadeOut());
            }
        } 

    }

    protected void OnMovementEnd()
    {
        CheckPosition();
        if (area > 0)
        {
            SetOrder();

            if (area > rotateRadius)
            {
                RotateToPlayer();
            }
            else
            {
                // Clearing both flags ends CloseRotate and FadeOut on their next frame; a faded
                // sprite stays transparent until FadeIn runs.
                isMoving = false;
                isClose = false;
            }
        }

        else
        {
            if (isMoving)
            {
                isMoving = false;
                isClose = false;
            }
        }
    }

    protected void OnNpcInaction()
    {
        CheckPosition();
        if (area > 0)
        {
            SetOrder();

            if (area > rotateRadius)
            {
                RotateToPlayer();
            }
            else
            {
                isMoving = false;
                isClose = false;
            }
        }

        else
        {
            if (isMoving)
            {
                isMoving = false;
                isClose = false;
            }
        }
    }

    /// <summary>
    /// Rotates once per frame, so the sprite keeps facing the player during movement.
    /// </summary>
    protected IEnumerator CloseRotate()
    {
        while (isMoving)
        {
            RotateToPlayer();
            yield return null;
        }
    }

    protected void OnRotate()
    {
        SetOrder();
        RotateToPlayer();
    }

    protected void RotateToPlayer()
    {
        _spriteTransform.LookAt(_playerTransform);
        if (_Bannered)
        {
            _Banner.LookAt(_playerTransform);
        }
    }

    public void SetSize()
    {
        _spriteTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        if (_Bannered)
        {
            _Banner.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
    }

    protected void SetOrder()
    {
        // Full opacity from half a unit away; at 0.25 units the alpha is 0.5.
        alpha = Mathf.Clamp(Vector3.Distance(_playerTransform.position, _spriteTransform.position) / 0.5f, 0, 1);
        _spriteTransform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);

        // At distance 3.456 order is 345.6, which rounds to 346; with orderOverride 10 the
        // sortingOrder is -356, so nearer objects draw on top.
        order = Vector3.Distance(_playerTransform.position, _spriteTransform.position) * 100;
        GetComponent<SpriteRenderer>().sortingOrder = -(Mathf.RoundToInt(order) + orderOverride);

        if (_Bannered)
        {
            // Keeps the banner one step above its own sprite.
            _Banner.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder + 1;
        }
    }

    protected IEnumerator FadeOut()
    {
        while (isClose)
        {
            // The curve sits lower than SetOrder's: alpha is 0 at 0.25 units, 0.5 at 0.5 units and
            // 1 from 0.75 units.
            alpha = Mathf.Clamp(Vector3.Distance(_playerTransform.position, _spriteTransform.position) / 0.5f - 0.5f, 0, 1);
            _spriteTransform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);

            if (_Bannered)
            {
                _Banner.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            }

            // Once fully transparent the loop ends and leaves the sprite hidden.
            if (alpha == 0)
            {
                _spriteTransform.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                break;
            }

            yield return null;
        }
    }

    protected void CheckPosition()
    {
        // a is the distance ahead of the player plus 2, and it is not clamped.
        float a = Vector3.Dot(_playerTransform.forward, transform.position - _playerTransform.position) + 2;
        // b and c are 1 when the object lies inside both forward diagonals and 0 well outside
        // either, so area is about a minus 1 in front. With unit axes, an object 2 units straight
        // ahead gives 4*1*1-1 = 3, while one 2 units to the right gives b = 0 and area -1.
        float b = Mathf.Clamp01(Vector3.Dot(_playerTransform.forward - _playerTransform.right, transform.position - _playerTransform.position) + 1);
        float c = Mathf.Clamp01(Vector3.Dot(_playerTransform.forward + _playerTransform.right, transform.position - _playerTransform.position) + 1);

        area = a * b * c - 1;
    }

    public void CheckColour()
    {
        // Fades in only when the renderer is partly transparent and the player is more than 0.1
        // units away.
        if (GetComponent<SpriteRenderer>().color.a < 1 && GetDistance() > 0.1f)
        {
            StartCoroutine(FadeIn());
        }
    }

    public IEnumerator FadeIn()
    {
        SetOrder();
        RotateToPlayer();
        fadeProgress = 0f;
        while (fadeProgress < 1)
        {
            // fadeProgress grows by frame time, so the fade lasts about one second; the final
            // assignment below sets alpha to exactly 1 after fadeProgress overshoots.
            fadeProgress += Time.deltaTime;
            spriteRenderer.color = new Color(col.r, col.g, col.b, fadeProgress);
            if (_Bannered)
            {
                _Banner.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(col.r, col.g, col.b, fadeProgress);
            }
            yield return null;
        }
        spriteRenderer.color = new Color(col.r, col.g, col.b, 1);
    }

    protected void OnScreen()
    {
        // Both screen handlers need an Animator on this object.
        if (GetComponent<Animator>().enabled)
        {
            GetComponent<Animator>().SetBool("OnScreen", true);
        }

        if (_Bannered)
        {
            // The trigger name is the banner type stored by SetBanner.
            _Banner.GetChild(0).GetComponent<Animator>().SetTrigger(_BannerType);
        }
    }

    protected void OffScreen()
    {
        if (GetComponent<Animator>().enabled)
        {
            GetComponent<Animator>().SetBool("OnScreen", false);
        }

        if (_Bannered)
        {
            _Banner.GetChild(0).GetComponent<Animator>().SetTrigger("OffScreen");
        }
    }

    public float GetDistance()
    {
        return Vector3.Distance(_playerTransform.position, transform.position);
    }

    /// <summary>
    /// True only when a banner is assigned and active in the hierarchy; the setter does nothing
    /// without a banner.
    /// </summary>
    public bool _Bannered
    {
        get
        {
            if (_Banner != null)
            { 
                return _Banner.gameObject.activeInHierarchy;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (_Banner != null)
            {
                _Banner.gameObject.SetActive(value);
            }
        }
    }

    public void SetBanner(string type)
    {
        _BannerType = type;
        // A type of "Red" loads Sprites/WorldSprites/Banners/RedFlag; _Banner must be assigned, as
        // nothing here checks it.
        _Banner.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/WorldSprites/Banners/" + type + "Flag");
        _Banner.GetChild(0).GetComponent<Animator>().SetTrigger(_BannerType);
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the event source from calling into a destroyed object.
        EventManager.Instance().onMovementStart -= OnMovementStart;
        EventManager.Instance().onMovementEnd -= OnMovementEnd;
        EventManager.Instance().onRotate -= OnRotate;
        EventManager.Instance().onNpcInaction -= OnNpcInaction;
    }
}
