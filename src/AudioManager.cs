/*
 * Plays all game audio through one object that persists across scene loads: a fixed pool of
 * AudioHandler-wrapped AudioSources for effects, plus a separate music source that cycles through
 * a track list. The lazy instance property creates the object, and Init must run before its first
 * Update to build the pool and the music source. LoadAudio swaps the UI and game clip sets. Each
 * frame Update ticks every handler and, once MainModel.instance exists, loads the next track
 * whenever the music goes silent.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public enum Audio_Type
    {
        Type_UI,
        Type_Game,
    }

    private static AudioManager _instance;
    private AudioHandler[] _sfxHandlers;
    private AudioSource _musicSource;

    /// <summary>
    /// This is the music volume ceiling: the music source plays at this value times a 0–1 setting,
    /// e.g. the default stored setting of 0.6 gives 0.5 × 0.6 = 0.3.
    /// </summary>
    private float _baseMusicVolume = 0.5f;

	private AudioClip _uiWhoosh;
    private AudioClip _uiBack;
    private AudioClip _uiLevelIncreased;
    private AudioClip _uiItemsFused;
    private AudioClip _uiSelectItem;

    private int _currentMusicIndex;
    /// <summary>
    /// InitCommonAudio adds this many AudioSources. Every loop over _sfxHandlers uses this value as
    /// its bound, so it must match the array length.
    /// </summary>
    private int _sfxAudioSourcePoolSize = 40;
    private string[] _musicFiles = {
        "MachinimaSound.com_-_Dustsucker",
        "Machinimasound.com_-_Infected_Euphoria",
        "MachinimaSound.com_-_Lock_&_Load"
    };

    public static AudioManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// This must run before the first Update, SetMusicVolume or SetSoundVolume, because those read
    /// the pool and music source that InitCommonAudio creates.
    /// </summary>
    public static void Init()
    {
        instance.InitCommonAudio();
    }

    /// <summary>
    /// Only one clip set is held at a time: the other set is released before the requested one is
    /// loaded.
    /// </summary>
    public static void LoadAudio(AudioManager.Audio_Type type)
    {
        if (type == Audio_Type.Type_UI)
        {
            instance.UnloadGameAudio();
            instance.LoadUIAudio();
        }
        else
        {
            instance.UnloadUIAudio();
            instance.LoadGameAudio();
        }
    }

    private void LoadUIAudio()
    {
        _uiLevelIncreased = Resources.Load<
            AudioClip>("Audio/LevelUp_SFX");

        _uiItemsFused = Resources.Load<AudioClip>("Audio/Upgrade_SFX");

        // Randomize the next music index
        _currentMusicIndex = UnityEngine.Random.Range(0, _musicFiles.Length);
    }

    private void UnloadUIAudio()
    {
        if (_uiLevelIncreased != null)
        {
            Resources.UnloadAsset(_uiLevelIncreased);
            _uiLevelIncreased = null;
        }

        if (_uiItemsFused != null)
        {
            Resources.UnloadAsset(_uiItemsFused);
            _uiItemsFused = null;
        }
    }

    private void LoadGameAudio()
    {

    }

    private void UnloadGameAudio()
    {

    }

    private void InitCommonAudio()
    {
        // Pool
        _sfxHandlers = new AudioHandler[_sfxAudioSourcePoolSize];
        for (int i = 0; i < _sfxAudioSourcePoolSize; ++i)
        {
            _sfxHandlers[i] = new AudioHandler(gameObject.AddComponent<AudioSource>());
        }

        // Music
        _musicSource = gameObject.AddComponent<AudioSource>();
        // If nothing has been saved under Globals.MUSIC_VOLUME_KEY, the setting falls back to 0.6.
        _musicSource.volume = (_baseMusicVolume * PlayerPrefs.GetFloat(Globals.MUSIC_VOLUME_KEY, 0.6f));

        // Sound Clips
        _uiWhoosh = Resources.Load<AudioClip>("Audio/Menu_Advance");
        _uiBack = Resources.Load<AudioClip>("Audio/Menu_Back");
        _uiSelectItem = Resources.Load<AudioClip>("");

        DontDestroyOnLoad(gameObject);
    }

    private void UnloadCommonAudio()
    {
        if (_uiWhoosh != null)
        {
            Resources.UnloadAsset(_uiWhoosh);
            _uiWhoosh = null;
        }

        if (_uiBack != null)
        {
            Resources.UnloadAsset(_uiBack);
            _uiBack = null;
        }

        if (_uiSelectItem != null)
        {
            Resources.UnloadAsset(_uiSelectItem);
            _uiSelectItem = null;
        }
    }

    #region Public

    /// <summary>
    /// Expects a value from 0 to 1, e.g. 1.0 gives 0.5. It changes only the live source, not
    /// PlayerPrefs.
    /// </summary>
    public void SetMusicVolume(float normalizedVolume)
    {
        _musicSource.volume = (normalizedVolume * _baseMusicVolume);
    }

    public void SetSoundVolume(float normalizedVolume)
    {
        for (int i = 0; i < _sfxAudioSourcePoolSize; ++i)
        {
            _sfxHandlers[i].baseNormalizedVolume = normalizedVolume;
        }
    }

    public void Destroy()
    {
        UnloadCommonAudio();
        UnloadGameAudio();
        UnloadUIAudio();
    }
    #endregion

    private void Update()
    {
        for (int i = 0; i < _sfxAudioSourcePoolSize; ++i)
        {
            _sfxHandlers[i].Update();
        }

        // Music will play once main model starts
        if (MainModel.instance != null && !_musicSource.isPlaying)
        {
            // A non-null clip here means a track has stopped, so its data is unloaded and the
            // index advances, e.g. with three tracks index 2 wraps to 0. On the first pass the
            // clip is null, so the current index plays unchanged.
            if (_musicSource.clip != null)
            {
                _musicSource.clip.UnloadAudioData();
                _musicSource.clip = null;

                // Iterate through index
                _currentMusicIndex = _currentMusicIndex < _musicFiles.Length - 1 ?
                    _currentMusicIndex + 1 : 0;
            }

            AudioClip music = Resources.Load<
                AudioClip>(string.Format("Audio/Music/{0}", _musicFiles[_currentMusicIndex]));

            _musicSource.clip = music;
            _musicSource.Play();
        }
    }

    #region Sound Effects Functions

    public void PlayUISelectItem()
    {
        PlaySingle(_uiSelectItem);
    }

    public void PlayUIWhoosh()
    {
        PlaySingle(_uiWhoosh);
    }

    public void PlayUIBack()
    {
        PlaySingle(_uiBack);
    }

    public void PlayLevelIncreasedSound()
    {
        PlaySingle(_uiLevelIncreased);
    }

    public void PlayItemsFusedSound()
    {
        PlaySingle(_uiItemsFused);
    }
    #endregion

    #region Logic Functions
    public void PlaySingle(AudioClip clip)
    {
        PlaySingle(clip, false, null, 1.0f);
    }

    public void PlaySingle(AudioClip clip, float volume)
    {
        PlaySingle(clip, false, null, volume);
    }

    public void PlaySingle(AudioClip clip, bool loop)
    {
        PlaySingle(clip, loop, null, 1.0f);
    }

    public void PlaySingle(AudioClip clip, bool loop, Action soundFinishedEvent)
    {
        PlaySingle(clip, loop, soundFinishedEvent, 1.0f);
    }

    /// <summary>
    /// Scans from index 0 and starts the clip on the first idle handler only. When all handlers are
    /// busy, the sound and its callback are dropped without notice.
    /// </summary>
    public void PlaySingle(AudioClip clip, bool loop, Action soundFinishedEvent, float volume)
    {
        if (clip == null)
        {
            return;
        }

        for (int i = 0; i < _sfxAudioSourcePoolSize; ++i)
        {
            if (!_sfxHandlers[i].isPlaying)
            {
                // A sound that ended since the last Update still reports its finish first.
                _sfxHandlers[i].Update();
                _sfxHandlers[i].Play(clip, loop, soundFinishedEvent, volume);

                // No need to loop more
                break;
            }
        }
    }

    /// <summary>
    /// This bypasses the track list. Once this clip stops, Update treats it like a finished track:
    /// it unloads the clip and loads the next listed track.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        _musicSource.clip = clip;
        _musicSource.Play();
    }
    #endregion
}
