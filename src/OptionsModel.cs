/*
 * Holds the music and sound volume settings. On start, it pushes the stored values, or defaults of
 * 0.6 for music and 1.0 for sound, to listeners such as the slider view. The setters apply a
 * volume through AudioManager and store it in PlayerPrefs, so it is used as the start value next
 * time.
 */
using UnityEngine;
using System.Collections;
using System;

public class OptionsModel : ScreenBaseModel
{
    static private OptionsModel _instance;
    static public OptionsModel instance { get { return _instance; } }

    public System.Action<float> onSetMusicSliderEvent;
    public System.Action<float> onSetSoundSliderEvent;

    protected override void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    protected virtual IEnumerator Start()
    {
        // Listeners subscribe in OptionsView.Awake, which for objects loaded together runs before
        // any Start, so the sliders receive these values.
        if (onSetMusicSliderEvent != null)
            onSetMusicSliderEvent(PlayerPrefs.GetFloat(Globals.MUSIC_VOLUME_KEY, 0.6f));
        if (onSetSoundSliderEvent != null)
            onSetSoundSliderEvent(PlayerPrefs.GetFloat(Globals.SOUND_VOLUME_KEY, 1.0f));

        yield return StartCoroutine(base.Start());
    }

    public void SetMusicVolume(float normalizedVolume)
    {
        AudioManager.instance.SetMusicVolume(normalizedVolume);
        // The volume is applied first and then stored under the same key that Start reads.
        PlayerPrefs.SetFloat(Globals.MUSIC_VOLUME_KEY, normalizedVolume);
    }

    public void SetSoundVolume(float normalizedVolume)
    {
        AudioManager.instance.SetSoundVolume(normalizedVolume);
        PlayerPrefs.SetFloat(Globals.SOUND_VOLUME_KEY, normalizedVolume);
    }
}
