/*
 * World-space HUD that toggles between a game-start panel and an in-game panel and shows score and
 * round text. On Start it registers with HUDView, which from then on pushes text into it, and then
 * forces the start panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD3DView : MonoBehaviour {
	[SerializeField] private GameObject _gameStartRoot;
	[SerializeField] private GameObject _gameActiveRoot;
	[SerializeField] private Text _txtScore;
	[SerializeField] private Text _txtRoundStatus;
	
	private void Start() {
		HUDView.instance.Register3DHud(this);
		HUDView.instance.RegisterSupplementalViewObject(gameObject);
		// Runs after Register3DHud, so the start panel is what shows whatever that registration
		// set.
		ShowGameStart();
	}

	public void ShowGameStart() {
		// Exactly one of the two roots is active after either call.
		_gameActiveRoot.SetActive(false);
		_gameStartRoot.SetActive(true);
	}
	public void ShowGameActive() {
		_gameStartRoot.SetActive(false);
		_gameActiveRoot.SetActive(true);
	}

	public void UpdateScore(string text) {
		_txtScore.text = text;
	}
	public void UpdateProgress(string text) {
		_txtRoundStatus.text = text;
	}
}
