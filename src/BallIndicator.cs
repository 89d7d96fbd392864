/*
 * Shows the ball supply as a row of icons. SetTotalBalls first shows one icon per ball and hides
 * the rest. SetAvailableBalls then colors the first numAvailable icons as available and the rest,
 * up to that total, as unavailable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallIndicator : MonoBehaviour {
	[SerializeField] Graphic[] _indicatorIcons;
	[SerializeField] Color _availableColor;
	[SerializeField] Color _unavailableColor;
	private int _maxBalls;

	public void SetTotalBalls(int maxBalls) {
		_maxBalls = maxBalls;
		if(_indicatorIcons == null) {
			return;
		}
		int i = 0;
		// maxBalls must not exceed _indicatorIcons.Length, or indexing throws; with 3 balls and 5
		// icons, icons 0 to 2 are shown and 3 and 4 hidden.
		for(; i < maxBalls; i++) {
			_indicatorIcons[i].gameObject.SetActive(true);
		}
		for(int length = _indicatorIcons.Length; i < length; i++) {
			_indicatorIcons[i].gameObject.SetActive(false);
		}
	}

	public void SetAvailableBalls(int numAvailable) {
		if(_indicatorIcons == null) {
			return;
		}
		int i = 0;
		for(; i < numAvailable; i++) {
			_indicatorIcons[i].color = _availableColor;
		}
		// The loop stops at the _maxBalls stored by SetTotalBalls, so hidden icons keep their
		// color; before SetTotalBalls runs that total is 0.
		for(; i < _maxBalls; i++) {
			_indicatorIcons[i].color = _unavailableColor;
		}
	}
}
