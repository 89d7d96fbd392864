/*
 * In-game HUD model. It registers as the static instance, forwards Game's score and round-status
 * events and BallManager's static ball-count event, and exposes game-start and game-active signals
 * for HUDView. Start pushes zeros so the HUD begins blank, then waits one frame before the base
 * screen startup. OnDestroy undoes every subscription and clears its own events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUDModel : ScreenBaseModel {
	private static HUDModel _instance;
	[SerializeField] private BallIndicator _ballIndicator;
	public System.Action<int> onUpdateScoreEvent;
	public System.Action<float> onUpdateRoundStatusEvent;
	public System.Action onShowGameStartEvent;
	public System.Action onShowGameActiveEvent;

	public static HUDModel instance {
		get { return _instance; }
	}
	protected override void Awake() {
		_instance = this;
	} 
	protected override IEnumerator Start() {
		Game.instance.onUpdateScoreEvent += UpdateScore;
		Game.instance.onUpdateRoundStatusEvent += UpdateRoundStatus;
		// Views subscribe in their Awake, which runs before this Start, so these zeros reach them.
		UpdateScore(0);
		UpdateRoundStatus(0);
		// The static event is unhooked in OnDestroy, or it would keep calling this destroyed
		// model.
		BallManager.updateAvailableBallsEvent += UpdateAvailableBalls;
		yield return null;
		yield return StartCoroutine(base.Start());
	}

	protected override void OnDestroy() {
		Game.instance.onUpdateScoreEvent -= UpdateScore;
		Game.instance.onUpdateRoundStatusEvent -= UpdateRoundStatus;
		BallManager.updateAvailableBallsEvent -= UpdateAvailableBalls;
		// Clearing these drops any view handlers still attached.
		onUpdateScoreEvent = null;
		onUpdateRoundStatusEvent = null;
		onShowGameStartEvent = null;
		onShowGameActiveEvent = null;
		base.OnDestroy();
	}
	public void ShowGameStart() {
		if(onShowGameStartEvent != null) {
			onShowGameStartEvent();
		}
	}
	public void ShowGameActive() {
		if(onShowGameActiveEvent != null) {
			onShowGameActiveEvent();
		}
	}

	/// <summary>
	/// Shows the pause screen, then freezes time and input through MainModel.
	/// </summary>
	public void PauseGame() {
		PauseModel.instance.ShowScreen();
		MainModel.instance.PauseGame(true);
	}
	/// <summary>
	/// Must run before UpdateAvailableBalls, because BallIndicator colors icons only up to this
	/// total.
	/// </summary>
	public void SetMaxBalls(int maxBalls) {
		_ballIndicator.SetTotalBalls(maxBalls);
	}
	public void UpdateAvailableBalls(int ballsAvailable) {
		_ballIndicator.SetAvailableBalls(ballsAvailable);
	}
	public void UpdateScore(int score) {
		if(onUpdateScoreEvent != null) {
	        onUpdateScoreEvent(score);
	    }
	}
	public void UpdateRoundStatus(float roundStatus) {
		if(onUpdateRoundStatusEvent != null) {
			onUpdateRoundStatusEvent(roundStatus);
		}
	}

	/// <summary>
	/// The back button pauses rather than leaving the screen.
	/// </summary>
	public override void OnOverrideBackButton() {
		PauseGame();
	}
}
