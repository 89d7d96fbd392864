/*
 * Keeps the options sliders in step with the model. In Awake it subscribes to the model's slider
 * events, so the stored volumes the model pushes in Start move the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsView : ScreenBaseView
{
    [SerializeField]
    private Slider _musicSlider;
    [SerializeField]
    private Slider _soundSlider;

    protected override void Awake()
    {
        // This casts _observedModel to OptionsModel, so it expects the observed model to be an
        // OptionsModel.
        _observedModel.onActivateScreenEvent += OnActivateScreen;
        (_observedModel as OptionsModel).onSetMusicSliderEvent += SetMusicVolumeSlider;
        (_observedModel as OptionsModel).onSetSoundSliderEvent += SetSoundVolumeSlider;
    }

    private void SetMusicVolumeSlider(float normalizedVolume)
    {
        // Only the slider's value is set; the volume itself is applied by the model's setters.
        _musicSlider.value = normalizedVolume;
    }

    private void SetSoundVolumeSlider(float normalizedVolume)
    {
        _soundSlider.value = normalizedVolume;
    }
}
