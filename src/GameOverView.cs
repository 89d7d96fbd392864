/*
 * View half of the game-over screen. In Awake it subscribes to its model's activation, score and
 * currency events and hands its buttons to the model, so clicks run model logic. Score and
 * currency arrive as ints and are shown as plain text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverView : ScreenBaseView {
	[SerializeField] private Text _txtScore;
	[SerializeField] private Text _txtCurrency;
	[SerializeField] private Button _btnMainMenu;
	[SerializeField] private Button _btnPlayAgain;

	protected override void Awake() {
		_observedModel.onActivateScreenEvent += OnActivateScreen;
		(_observedModel as GameOverModel).onUpdateCurrencyEvent += UpdateCurrencyDisplay;
		(_observedModel as GameOverModel).onUpdateScoreEvent += UpdateScoreDisplay;
		(_observedModel as GameOverModel).RegisterButtons(_btnPlayAgain, _btnMainMenu);
		// Runs only once every handler above is attached.
		_observedModel.RefreshScreen();
	}

	/// <summary>
	/// Detaches the score and currency handlers before base teardown.
	/// </summary>
	protected override void OnDestroy() {
		(_observedModel as GameOverModel).onUpdateCurrencyEvent -= UpdateCurrencyDisplay;
		(_observedModel as GameOverModel).onUpdateScoreEvent -= UpdateScoreDisplay;
		base.OnDestroy();
	}

	private void UpdateCurrencyDisplay(int currency) {
		_txtCurrency.text = currency.ToString();
	}
	private void UpdateScoreDisplay(int score) {
		_txtScore.text = score.ToString();
	}
}
