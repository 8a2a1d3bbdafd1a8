/*
 * Shows a game-over screen once and then lets the player return to the main menu. Awake keeps the
 * first instance as the static one that Instance returns, and hides the canvas with all three
 * graphics fully transparent. LoseGame, guarded by hasLost, switches input to the game-over state,
 * spawns a music object that survives scene loads and starts FadeIn, which fades in the backdrop,
 * then the lost image, then the quit text, one after another. Quit does nothing until that
 * sequence has set canExit; it then destroys the advisor and map holders and loads the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoseState : MonoBehaviour
{
    [SerializeField]
    protected Canvas _LoseCanvas;
    [SerializeField]
    protected Image _Fade;
    [SerializeField]
    protected Image _Lost;
    [SerializeField]
    protected Text _Quit;

    protected bool hasLost = false;
    protected bool canExit = false;

    [SerializeField]
    protected GameObject _MusicPrefab;

    protected static LoseState _loseState;

    protected float _FadeSpeed = 1.0f;
    protected Color _NoAlpha = new Color(1, 1, 1, 0);

    private void Awake()
    {
        // Any later instance destroys its game object, so the singleton always refers to the first
        // one that woke.
        if (_loseState != null)
        {
            Destroy(this.gameObject);
        }

        else
        {
            _loseState = this;
        }

        _LoseCanvas.enabled = false;
        _Fade.color = _NoAlpha;
        _Lost.color = _NoAlpha;
        _Quit.color = _NoAlpha;
    }

    public static LoseState Instance()
    {
        return _loseState;
    }

    /// <summary>
    /// Called to set the player game state to dead.
    /// </summary>
    public void LoseGame()
    {
        // hasLost makes repeated death triggers harmless, so the music and fade start only once.
        if (hasLost == true)
        {
            return;
        }

        Debug.Log("TriggeredDeath");

        InputManager.Instance().currentState = InputManager.PlayState.GameOver;
        hasLost = true;

        GameObject go = Instantiate(_MusicPrefab, transform.position, Quaternion.identity);
        DontDestroyOnLoad(go);
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Coroutine for lose text fade.
    /// </summary>
    protected IEnumerator FadeIn()
    {
        float t = 0.0f;

        _LoseCanvas.enabled = true;

        while (t < 1.0f)
        {
            // With _FadeSpeed at 1, each of the three fades takes about one second, so Quit starts
            // working about three seconds after LoseGame.
            t += Time.deltaTime * _FadeSpeed;
            _Fade.color = Color.Lerp(Color.clear, Color.black, t);
            yield return null;
        }

        t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime * _FadeSpeed;
            _Lost.color = Color.Lerp(_NoAlpha, Color.white, t);

            yield return null;
        }

        t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime * _FadeSpeed;
            _Quit.color = Color.Lerp(_NoAlpha, Color.white, t);

            yield return null;
        }

        canExit = true;
    }

    /// <summary>
    /// Destroys active advisor elements and triggers scene load.
    /// </summary>
    public void Quit()
    {
        if (canExit == false)
        {
            return;
        }

        Destroy(AdvisorReader.Instance().gameObject);
        Destroy(MapHolder.Instance().gameObject);
        StartCoroutine(SaveLoad.Instance().LoadScene("MainMenu"));
    }
}
