/*
 * Plays game audio from Resources clips through one manager object. It runs four kinds of sound: a
 * single narrator source that refuses new lines while one is playing, one-shot sounds spawned from
 * a prefab, a looping storm track, and a looping threat track shared by a count of enemies.
 * One-shot sounds are faded out when their clip length runs out or when StopSound is called. Every
 * spawned copy of the _AudioSource prefab ends in FadeOutAudio, which lowers the volume by one
 * unit per second, unloads the clip data and destroys the copy. Timers and fades are coroutines on
 * this component and count scaled Time.deltaTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Set by the first instance to wake, and Instance() returns null until then.
    /// </summary>
    protected static AudioManager _audioManager;

    [SerializeField] protected AudioSource _NarratorSource;
    /// <summary>
    /// True only while CountDown runs, that is from the start of playback for the clip's length; it
    /// stays false during the delay before playback.
    /// </summary>
    protected bool _NarratorIsPlaying;
    protected float _VoiceVolume;

    protected GameObject _StormObject;

    [SerializeField] protected GameObject _AudioSource;
    /// <summary>
    /// The one shared looping threat object, created by a start call only while it is null.
    /// </summary>
    protected GameObject _ThreatAudio;
    /// <summary>
    /// Number of ThreatLoopStart calls not yet matched by a ThreatLoopStop, kept at zero or above.
    /// </summary>
    protected int _Enemies;

    /// <summary>
    /// A pending stop request for one-shot sounds, taken by the first running AudioTimer that sees
    /// it.
    /// </summary>
    protected bool _SoundOff;
    /// <summary>
    /// Number of AudioTimer coroutines currently counting down their clip.
    /// </summary>
    protected int _Timers;

    /// <summary>
    /// Resources paths, relative to a Resources folder and loaded without a file extension.
    /// </summary>
    protected string _Narrator = "Audio/Narrator/";
    protected string _Storm = "Audio/Storm/";
    protected string _Music = "Audio/Music/";

    protected string _Format = ".wav";

    public static AudioManager Instance()
    {
        return _audioManager;
    }

    void Awake() 
    {
        // A later copy destroys its own GameObject, so the first one stays the instance.
        if(_audioManager != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _audioManager = this;
        }
    }

    public void SetVoiceVolume(float amount)
    {
        _VoiceVolume = amount;
    }

    #region Narrator

    public void PlayNarrator(string file, float delay)
    {
        // Only the playing flag guards this, and it stays false during the delay. A second call in
        // that window puts its clip on the same shared source before either one plays.
        if(!_NarratorIsPlaying)
        {
            try
            {
                AudioClip clip = Resources.Load<AudioClip>(_Narrator + file);

                _NarratorSource.clip = clip;

                StartCoroutine(Delay(delay, _NarratorSource));

                Debug.Log("Playing File: " + file);
            }
            catch
            {
                Debug.LogError("Cannot find audio file: " + file + " at " + _Narrator);
            }
        }
    }

    protected IEnumerator Delay(float delay, AudioSource g)
    {
        float t = 0;

        // Counts scaled frame time, so with Time.timeScale at zero the wait never ends.
        while(t < delay)
        {
            t += Time.deltaTime;

            yield return null;
        }

        // Checked again after the wait because another narrator line may have started in the
        // meantime.
        if(!_NarratorIsPlaying)
        {
            if(g.clip != null)
            {
                g.Play();

                // Blocks further narrator lines for the length of the clip.
                StartCoroutine(CountDown(g.clip.length));
            }
        }
    }

    #endregion

    public void PlaySound(string file, string type)
    {
        GameObject audio = null;
        try
        {
            // Spawned as a child of this manager, so destroying the manager also destroys it.
            audio = Instantiate(_AudioSource, transform);
            // A missing clip leaves clip null, so clip.length throws after the object was already
            // spawned and started; the catch destroys it.
            AudioClip clip = Resources.Load<AudioClip>("Audio/" + type + "/" + file);

            audio.GetComponent<AudioSource>().clip = clip;
            audio.GetComponent<AudioSource>().Play();
            // The timer, not the AudioSource, decides when this copy is faded and destroyed.
            StartCoroutine(AudioTimer(clip.length, audio));
        }
        catch
        {
            Debug.LogError("Cannot find audio file at Audio/" + type + "/" + file);
            Destroy(audio);
        }
    }

    public void StopSound()
    {
        // Only a running timer takes the request, so with none running there is nothing to stop.
        _SoundOff = _Timers > 0;
    }

    protected IEnumerator AudioTimer(float t, GameObject g)
    {
        float current = 0;

        // A timer started while a request is pending waits it out, so the request goes to a sound
        // that was already running.
        if(_SoundOff)
        {
            while(_SoundOff)
            {
                yield return null;
            }
        }

        _Timers++;
        while(current < t)
        {
            // Taking the request ends this timer's wait at once and clears the flag, so one
            // StopSound stops one running sound. Example: a 3 s clip stopped at 1 s sets current
            // to 3, the loop exits at the next check, and the fade starts.
            if(_SoundOff)
            {
                current = t;
                _SoundOff = false;
            }

            current += Time.deltaTime;
            yield return null;
        }
        // The last running timer drops a request that none took.
        if (--_Timers == 0)
        {
            _SoundOff = false;
        }

        StartCoroutine(FadeOutAudio(g));
    }

    protected IEnumerator CountDown(float t)
    {
        _NarratorIsPlaying = true;
        float current = 0;
        while(current < t)
        {
            current += Time.deltaTime;

            yield return null;
        }

        _NarratorIsPlaying = false;
        Debug.Log("End audio");
    }

    public void PlayStorm(string file)
    {
        _StormObject = Instantiate(_AudioSource, transform);
        _StormObject.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(_Storm + file);
        _StormObject.GetComponent<AudioSource>().loop = true;
        _StormObject.GetComponent<AudioSource>().Play();
    }

    public void StopStorm()
    {
        StartCoroutine(FadeOutAudio(_StormObject));
    }

    protected IEnumerator FadeOutAudio(GameObject audio)
    {
        if(audio != null)
        {
            // Volume falls by one unit per second from its current value; for example, 0.5 reaches
            // zero in about half a second.
            float n = audio.GetComponent<AudioSource>().volume;

            while(n > 0)
            {
                n -= Time.deltaTime;

                // The object may be destroyed elsewhere during the fade, and Unity's overloaded
                // null check detects that.
                if (audio == null)
                {
                    break;
                }

                audio.GetComponent<AudioSource>().volume = n;
                yield return null;
            }

            if (audio != null)
            {
                // Frees the clip's sample data before the copy is destroyed.
                audio.GetComponent<AudioSource>().clip.UnloadAudioData();
                Destroy(audio);
            }
        }
    }

    public void CheckStorm()
    {
        // Does nothing when no storm object exists or it has already been destroyed.
        if(_StormObject != null)
        {
            StopStorm();
        }
    }

    #region ThreatLoop

    public void ThreatLoopStart(string file)
    {
        // Each call counts one enemy, but only a call made while no loop exists creates one.
        _Enemies++;

        if (_ThreatAudio == null)
        {
            _ThreatAudio = Instantiate(_AudioSource, transform);
            _ThreatAudio.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(_Music + file);
            _ThreatAudio.GetComponent<AudioSource>().loop = true;
            _ThreatAudio.GetComponent<AudioSource>().Play();
        }
    }

    public void ThreatLoopStop()
    {
        _Enemies--;
        // Clamped so that extra stop calls cannot push the count below zero and delay the next
        // fade.
        if(_Enemies < 0)
        {
            _Enemies = 0;
        }

        // Fades only once the last counted enemy is gone.
        if(_ThreatAudio != null && _Enemies < 1)
        {
            StartCoroutine(FadeOutAudio(_ThreatAudio));
        }
    }

    public void ThreatLoopVolume(float f)
    {
        // Ignored when no loop is active.
        if (_ThreatAudio != null && _Enemies >= 1)
        {
            StartCoroutine(ChangeVolume(_ThreatAudio.GetComponent<AudioSource>(), f));
        }
    }

    protected IEnumerator ChangeVolume(AudioSource g, float target)
    {
        float n = g.volume;

        // Moves volume toward the target at one unit per second and stops on the first frame at or
        // past it. For example, going from 0.2 to 0.5 takes about 0.3 s.
        if(n < target)
        {
            while(n < target)
            {
                n += Time.deltaTime;

                if (g == null)
                {
                    break;
                }

                g.volume = n;
                yield return null;
            }
        }
        else
        {
            while (n > target)
            {
                n -= Time.deltaTime;

                if(g == null)
                {
                    break;
                }

                g.volume = n;
                yield return null;
            }
        }
    }

    #endregion
}
