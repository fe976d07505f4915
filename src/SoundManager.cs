/*
 * Holds the music and sound-effect switches in memory. They are read from PlayerPrefs on wake and
 * written back on disable, and the setters change only the in-memory value.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private bool musicState;
    private bool sfxState;

    public bool MusicState
    {
        get
        {
            return musicState;
        }
    }

    public bool SFXState
    {
        get
        {
            return sfxState;
        }
    }


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // Init runs for every instance, not only the first.
        Init();
    }

    private void Init()
    {
        // A stored 0 means on and 1 means off, so a missing key (default 0) starts with sound on.
        musicState = (PlayerPrefs.GetInt("Music", 0) == 0) ? true : false;
        sfxState = (PlayerPrefs.GetInt("SFX", 0) == 0) ? true : false;
    }    

    public void SetMusicState(bool value)
    {
        musicState = value;
    }

    public void SetSFXState(bool value)
    {
        sfxState = value;
    }

    private void OnDisable()
    {
        PlayerPrefs.SetInt("Music", GetMusicPrefs());
        PlayerPrefs.SetInt("SFX", GetSFXPrefs());
    }

    private int GetMusicPrefs()
    {
        return (musicState) ? 0 : 1;
    }

    private int GetSFXPrefs()
    {
        return (sfxState) ? 0 : 1;
    }
}
