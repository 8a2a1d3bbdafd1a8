using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// <summary>
// Controls the portrait animations
// Also activates the advisor effects
// </summary>
public class PortraitStatus : MonoBehaviour
{
    [SerializeField]
    protected Transform _portraitTransform;

    [SerializeField]
    protected Sprite _GoldBack;
    [SerializeField]
    protected Sprite _BlackBack;

    [HideInInspector]
    public Vector2 _startPosition;
    [HideInInspector]
    public bool _isSelected;
    [HideInInspector]
    public bool _isDragging;

    [SerializeField]
    protected Image[] _fadeImages = new Image[3];
    protected float[] _imageAlphas = new float[3];
    [SerializeField]
    protected float _fadeDuration;
    protected float _startFadeTime;
    protected float _endFadeTime;

    [HideInInspector]
    public int advisor;
    protected float _scale;
    public bool _isActive;
    private bool isTriggered;

    Color _Clear = new Color(1, 1, 1, 0);
    protected List<IEnumerator> coroutines = new List<IEnumerator>();
    // Use this for initialization
    void Start ()
	{
        _startPosition = _portraitTransform.localPosition;	
        _isSelected = false;
        _isDragging = false;
	}

    public void ActivateImage()
    {
        _scale = 1.0f;
        SetImageScale();
        // Only the fade-outs started by DeactivateImage are tracked in this list. They are stopped
        // here so a fade-out cannot run against the new fade-in.
        foreach (IEnumerator c in coroutines)
        {
            StopCoroutine(c);
        }
        coroutines.Clear();

        for (int i = 0; i < _fadeImages.Length; i++)
        {
            _fadeImages[i].enabled = true;
            // The saved alpha is not read anywhere in this class.
            _imageAlphas[i] = _fadeImages[i].color.a;
            StartCoroutine(FadeInImage(i));
        }
    }

    public void DeactivateImage()
    {
        _portraitTransform.localPosition = _startPosition;
        _isSelected = false;

        for (int i = 0; i < _fadeImages.Length; i++)
        {
            _imageAlphas[i] = _fadeImages[i].color.a;
            IEnumerator c = FadeOutImage(i);
            StartCoroutine(c);
            coroutines.Add(c);
        }
    }
    /// <summary>
    /// Fades the image array to fully white
    /// </summary>
    /// <param name="index"> where in the array is </param>
    /// <returns></returns>
    protected IEnumerator FadeInImage(int index)
    {
        float t = 0;
        // t rises by the frame time, so the fade lasts about one second whatever _fadeDuration is
        // set to.
        while(t < 1)
        {
            t += Time.deltaTime;
            _fadeImages[index].enabled = true;
            _fadeImages[index].color = Color.Lerp(_Clear, Color.white, t);
            yield return null;
        }
    }

    /// <summary>
    /// Fades the image array to fully transparent
    /// </summary>
    /// <param name="index"> where in the array is </param>
    /// <returns></returns>
    protected IEnumerator FadeOutImage(int index)
    {
        // Every fade-out coroutine resets the back sprite of slot 0, whichever index it fades.
        _fadeImages[0].sprite = _BlackBack;
        
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            _fadeImages[index].color = Color.Lerp(Color.white, _Clear, t);
            yield return null;
        }

        _fadeImages[index].enabled = false;

        // isTriggered is set only by ActivateEffect. The first fade-out to finish after that
        // clears it, so NotifyEventEnd fires once.
        if (isTriggered)
        {
            isTriggered = false;
            EventManager.Instance().NotifyEventEnd();
        }

    }

    /// <summary>
    /// Increases the size of the portrait, then deactivates the advisors and activates the effect
    /// </summary>
    /// <returns></returns>
    protected IEnumerator PortraitSelect()
    {
        float t = 0.0f;
        while (t < 1.0f)
        {
            // The growth takes about 1/_fadeDuration seconds. A value of zero means the loop never
            // finishes.
            t += Time.deltaTime * _fadeDuration;
            transform.parent.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1.5f), t);
            yield return null;
        }

        // Advisors are deactivated before the effect is applied. This order matches the drop path
        // in SpeechChoice.
        EventManager.Instance().NotifyDeactivateAdvisors();
        ActivateEffect();
    }

    private void SetImageScale()
    {
        transform.parent.localScale = new Vector3(_scale, _scale, 1);
    }

    /// <summary>
    /// Moves the cursor, used for the drag event for the advisors
    /// </summary>
    public void Move()
    {
        _portraitTransform.position = Input.mousePosition;
    }

    /// <summary>
    /// Resets the cursor position back to the start
    /// </summary>
    public void ReturnToStart()
    {
        _portraitTransform.localPosition = _startPosition;
    }

    /// <summary>
    /// Activates the value needed to start randomizing, then dumps the effect check on the manager
    /// </summary>
    public void ActivateEffect()
    {
        isTriggered = true;
        var effects = AdvisorManager.Instance().advisors[advisor].effects;
        for (int i = 0; i < effects.Length; i++)
        {
            IDManager.Instance().EffectCheck(effects[i], advisor);
            // Any effect whose text contains "Night" also ends the day, after that effect has been
            // checked.
            if (effects[i].Contains("Night"))
            {
                DialogueManager.Instance().DayEnd();
            }
        }
        // DealExp runs once, after all of this advisor's effects.
        IDManager.Instance().DealExp();
    }

    /// <summary>
    /// Increases the size of the entire portrait
    /// </summary>
    /// <returns></returns>
    public void SelectingAdvisor()
    {
        if (_isSelected)
        {
            _fadeImages[0].sprite = _GoldBack;
            StartCoroutine(PortraitSelect());
        }
        else
        {
            DeactivateImage();
            
        }
    }

    public void OnSelect()
    {
        _fadeImages[0].sprite = _GoldBack;
    }

    public void OnDeselect()
    {
        _fadeImages[0].sprite = _BlackBack;
    }
    /// <summary>
    /// When Cancel button is hit, undo all currently selected advisors
    /// </summary>
    protected void ResetPortrait()
    {
        // The scale is reset once per fade image, and the result is the same each time.
        foreach(var i in _fadeImages)
        {
            i.color = Color.white;
            _scale = 1.0f;
            SetImageScale();
        }
    }

    public void DeselectAdvisor()
    {
        StopAllCoroutines();
        ResetPortrait();
    }
}
