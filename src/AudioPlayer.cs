using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. The sources are muted from SoundManager's saved
/// settings at start; SettingPanel mutes them directly afterwards.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer instance;

    public AudioSource musicSource;
    public AudioSource sfxSource;

    public AudioClip billClip;
    public AudioClip crowdLaughClip;
    public AudioClip chiChingClip;
    public AudioClip heartBeatClip;
    public AudioClip powerupClip;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        musicSource.mute = !SoundManager.instance.MusicState;
        sfxSource.mute = !SoundManager.instance.SFXState;
        // The music source holds the music clip; muted, it plays silently.
        musicSource.Play();
    }

    /// <summary>
    /// Plays nothing while SoundManager's SFX state is off, which the pause panel's toggle sets
    /// without muting the source.
    /// </summary>
    public void PlaySFXSound(AudioClip clip)
    {
        if (!SoundManager.instance.SFXState)
        {
            return;
        }

        sfxSource.PlayOneShot(clip);
    }
}
