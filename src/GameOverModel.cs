/*
 * Game-over screen model. It registers itself as the static instance, relays Game's score and
 * currency events to its own events for the view, and queues activation tweens for the panel and
 * main camera before the base screen startup runs. It also wires the play-again and main-menu
 * buttons handed over by the view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverModel : ScreenBaseModel {
	public System.Action<int> onUpdateScoreEvent;
	public System.Action<int> onUpdateCurrencyEvent;
	private static GameOverModel _instance;

	public static GameOverModel instance {
		get { return _instance; }
	}
	protected override void Awake() {
		_instance = this;
	}
	protected override IEnumerator Start() {
		Game.instance.onUpdateScoreEvent += UpdateScore;
		Game.instance.onUpdateCurrencyEvent += UpdateCurrency;

		#region Animation
		AddActivateItem(gameObject, TweenManager.FindTween("UI_Panel_Active_Trans"), 0.2f, true);
		AddActivateItem(Camera.main.gameObject, TweenManager.FindTween("CameraPos_Screen"), 0.2f, true);
		#endregion
		yield return StartCoroutine(base.Start());
	}
	
	/// <summary>
	/// Restarts play through Game and brings the HUD screen back up.
	/// </summary>
	public void PlayAgain() {
		Game.instance.StartGame();
		HUDModel.instance.ShowScreen(true);
	}

	public void MainMenu() {
		MainModel.instance.LoadTitle();
	}

	public void RegisterButtons(Button playAgainButton, Button mainMenuButton) {
		// Each call adds a new pair of listeners, so calling this twice fires each action twice
		// per click.
		playAgainButton.onClick.AddListener(() => { PlayAgain(); });
		mainMenuButton.onClick.AddListener(() => { MainMenu(); });
	}

	/// <summary>
	/// Relays only when a listener is attached, so a score change with no view present is dropped.
	/// </summary>
	private void UpdateScore(int score) {
		if(onUpdateScoreEvent != null) {
			onUpdateScoreEvent(score);
		}
	}
	private void UpdateCurrency(int currency) {
		if(onUpdateCurrencyEvent != null) {
			onUpdateCurrencyEvent(currency);
		}
	}
}
