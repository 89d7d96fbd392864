/*
 * Pause screen model. Activating the screen pauses or unpauses the game through its own activation
 * event. Start pushes saved music and sound volumes to the view's sliders. Restart, resume,
 * quit-to-title and volume changes are routed to ScreenManager, Game, MainModel, AudioManager and
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseModel : ScreenBaseModel {
	public System.Action<float> onSetMusicSliderEvent;
	public System.Action<float> onSetSoundSliderEvent;

	private static PauseModel _instance;
	public System.Action<bool> onPauseEvent;
	public System.Action onResumeGameEvent;

	public static PauseModel instance {
		get { return _instance; }
	}
	protected override void Awake() {
		_instance = this;
		// The activation flag goes straight to PauseGame.
		onActivateScreenEvent += PauseGame;
	}
	protected virtual IEnumerator Start() {
		if(onSetMusicSliderEvent != null) {
			// The defaults 0.6 and 1.0 apply until a volume is saved; the view subscribes in
			// Awake, so these values reach it.
			onSetMusicSliderEvent(PlayerPrefs.GetFloat(Globals.MUSIC_VOLUME_KEY, 0.6f));
		}
		if(onSetSoundSliderEvent != null) {
			onSetSoundSliderEvent(PlayerPrefs.GetFloat(Globals.SOUND_VOLUME_KEY, 1.0f));
		}
		yield return StartCoroutine(base.Start());
	}

	protected override void OnDestroy() {
		onPauseEvent = null;
		onResumeGameEvent = null;
		base.OnDestroy();
	}

	public void QuitToTitle() {
		// Confirming calls LoadTitle, which unpauses before changing scene.
		MainModel.instance.ShowConfirmDialog(
			LocalizationManager.GetLocalizedString("str_quit_title"),
			LocalizationManager.GetLocalizedString("str_quit_title_desc"),
			MainModel.instance.LoadTitle
		);
	}

	public void Restart() {
		ScreenManager.instance.PreviousScreen();
		Game.instance.StartGame();
	}

	public void Resume() {
		// Leaves the pause screen before unpausing.
		ScreenManager.instance.PreviousScreen();
		PauseGame(false);
	}

	private void PauseGame(bool active) {
		MainModel.instance.PauseGame(active);
	}

	public void SetMusicVolume(float normalizedVolume) {
		AudioManager.instance.SetMusicVolume(normalizedVolume);
		// Saving here is what the next Start reads back.
		PlayerPrefs.SetFloat(Globals.MUSIC_VOLUME_KEY, normalizedVolume);
	}
	public void SetSoundVolume(float normalizedVolume) {
		AudioManager.instance.SetSoundVolume(normalizedVolume);
		PlayerPrefs.SetFloat(Globals.SOUND_VOLUME_KEY, normalizedVolume);
	}
}
