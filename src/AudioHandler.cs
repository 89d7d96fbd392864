/*
 * Wraps one AudioSource, scaling every play by the saved sound-volume preference and raising a
 * callback once a clip stops. It is not a MonoBehaviour, so its owner must call Update each frame.
 */
using System;
using UnityEngine;

public class AudioHandler
{
    private AudioSource _audioSource;

    public Action onAudioFinishedEvent;

    public AudioHandler(AudioSource source)
    {
        _audioSource = source;
        // The preference falls back to 1 (full volume) when no value has been saved.
        baseNormalizedVolume = PlayerPrefs.GetFloat(Globals.SOUND_VOLUME_KEY, 1f);
        _audioSource.volume = baseNormalizedVolume;
    }

    public bool isPlaying{
        get{
            return _audioSource.isPlaying;
        }
    }

    public float baseNormalizedVolume{
        get; set;
    }

    public void Play(AudioClip clip, bool loop, Action audioFinisedEvent, float volume = 1)
    {
        _audioSource.clip = clip;
        _audioSource.loop = loop;
        // The per-call volume scales the base; for example, 0.5 with a base of 0.8 plays at 0.4.
        _audioSource.volume = volume * baseNormalizedVolume;
        onAudioFinishedEvent = audioFinisedEvent;
        _audioSource.Play();
    }

    public void Update()
    {
        // Clearing the clip makes the callback fire once per play. A looping clip never stops on
        // its own, so the callback never fires for it.
        if (_audioSource.clip != null && !_audioSource.isPlaying)
        {
            _audioSource.clip = null;
            if (onAudioFinishedEvent != null)
            {
                onAudioFinishedEvent();
            }
        }
    }
}
