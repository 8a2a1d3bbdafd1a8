using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win screen, shown when the destiny's task is done: the fulfilled destiny fades in, then
/// the player continues the journey or quits to the main menu.
/// </summary>
public class WinState : MonoBehaviour
{
    [SerializeField]
    protected Canvas _WinCanvas;
    [SerializeField]
    protected Image _Fade;
    [SerializeField]
    protected Text _Destiny;
    [SerializeField]
    protected Text _Continue;
    [SerializeField]
    protected Text _Quit;
    [SerializeField]
    protected Image _Highlight;

    protected static WinState _winState;

    protected bool canExit;
    protected bool quitChosen;
    protected Color _NoAlpha = new Color(1, 1, 1, 0);

    public static WinState Instance()
    {
        return _winState;
    }

    private void Awake()
    {
        if (_winState != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _winState = this;
        }
        _WinCanvas.enabled = false;
    }

    public void Win(string destiny)
    {
        InputManager.Instance().currentState = InputManager.PlayState.WinScreen;
        _Destiny.text = destiny;
        quitChosen = true;
        Move();
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Fades the dark cover, then the destiny and the choices, in over a second each.
    /// </summary>
    protected IEnumerator FadeIn()
    {
        float t = 0.0f;
        canExit = false;
        _WinCanvas.enabled = true;
        _Fade.color = Color.clear;
        _Destiny.color = _Continue.color = _Quit.color = _Highlight.color = _NoAlpha;

        while (t < 2.0f)
        {
            t += Time.deltaTime;
            _Fade.color = Color.Lerp(Color.clear, new Color(0, 0, 0, 0.8f), t);
            _Destiny.color = _Continue.color = _Quit.color = _Highlight.color = Color.Lerp(_NoAlpha, Color.white, t - 1);
            yield return null;
        }

        canExit = true;
    }

    /// <summary>
    /// Switches the highlight between Continue and Quit.
    /// </summary>
    public void Move()
    {
        quitChosen = !quitChosen;
        _Highlight.rectTransform.position = (quitChosen ? _Quit : _Continue).rectTransform.position;
    }

    public void Trigger()
    {
        if (canExit == false)
        {
            return;
        }

        if (!quitChosen)
        {
            _WinCanvas.enabled = false;
            InputManager.Instance().currentState = InputManager.PlayState.Game;
            return;
        }

        // As LoseState.Quit: the main menu reads the advisors and the map again.
        Destroy(AdvisorReader.Instance().gameObject);
        Destroy(MapHolder.Instance().gameObject);
        StartCoroutine(SaveLoad.Instance().LoadScene("MainMenu"));
    }
}
