using UnityEngine;

/// <summary>
/// Plays sound effects once on one source, and one loop at a time on another until StopLoop.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip buttonClick;

    [HideInInspector]
    public AudioSource effectSource;
    [HideInInspector]
    public AudioSource loopSource;

    private void Awake()
    {
        instance = this;
        effectSource = gameObject.AddComponent<AudioSource>();
        effectSource.playOnAwake = false;
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.playOnAwake = false;
        loopSource.loop = true;
    }

    public void PlayEffect(AudioClip clip)
    {
        effectSource.clip = clip;
        effectSource.Play();
    }

    /// <summary>
    /// A new loop replaces the one playing.
    /// </summary>
    public void PlayLoop(AudioClip clip)
    {
        loopSource.clip = clip;
        loopSource.Play();
    }

    public void StopLoop()
    {
        loopSource.Stop();
        loopSource.clip = null;
    }
}
