/*
 * HUD view that turns HUDModel events into text and panel changes on a separate HUD3DView. Awake
 * runs base setup and then subscribes. Every update is dropped until HUD3DView registers, and
 * registering pushes zero score and status so the 3D HUD starts in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDView : ScreenBaseView {
	private static HUDView _instance;
	[SerializeField] private Button _btnPause;
	private HUD3DView _hud3DView;

	public static HUDView instance {
		get { return _instance; }
	}
	protected override void Awake() {
		_instance = this;
		// Base Awake runs before the subscriptions below.
		base.Awake();
		(_observedModel as HUDModel).onUpdateScoreEvent += UpdateScore;
		(_observedModel as HUDModel).onUpdateRoundStatusEvent += UpdateRoundStatus;
		(_observedModel as HUDModel).onShowGameStartEvent += ShowGameStart;
		(_observedModel as HUDModel).onShowGameActiveEvent += ShowGameActive;
	}

	protected override void OnDestroy() {
		(_observedModel as HUDModel).onUpdateScoreEvent -= UpdateScore;
		(_observedModel as HUDModel).onUpdateRoundStatusEvent -= UpdateRoundStatus;
		(_observedModel as HUDModel).onShowGameStartEvent -= ShowGameStart;
		(_observedModel as HUDModel).onShowGameActiveEvent -= ShowGameActive;
		base.OnDestroy();
	}

	public void Register3DHud(HUD3DView hud) {
		_hud3DView = hud;
		UpdateScore(0);
		UpdateRoundStatus(0);
		// UpdateActiveScreen runs last so the 3D HUD gets its values before the screen state is
		// applied.
		UpdateActiveScreen();
	}

	private void UpdateScore(int score) {
		if(_hud3DView == null) {
			return;
		}
		_hud3DView.UpdateScore(score.ToString());
	}

	private void UpdateRoundStatus(float roundStatus) {
		if(_hud3DView == null) {
			return;
		}
		string text = roundStatus.ToString();
		// Any positive value takes this branch: 3 gives "3.00", 2.5 gives "2.50", 0.5 divides by
		// an int of 0 to +Infinity and gives "0.50", and 12.7 gives "13". Zero stays "0", and -0.5
		// gives -Infinity and stays "-0.5".
		if(roundStatus != 0 && (roundStatus / ((int) roundStatus)) > 0) {
			text = (roundStatus < 10.0f) ? string.Format("{0:f2}", roundStatus) : string.Format("{0:f0}", roundStatus);
		}
		_hud3DView.UpdateProgress(text);
	}

	public void ShowGameStart() {
		if(_hud3DView == null) {
			return;
		}
		_hud3DView.ShowGameStart();
	}
	public void ShowGameActive() {
		if(_hud3DView == null) {
			return;
		}
		_hud3DView.ShowGameActive();
	}
}
