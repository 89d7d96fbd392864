/*
 * Opens and closes a popup by scaling its transform between 0 and 1 with one coroutine. The
 * coroutine is timed with Time.realtimeSinceStartup, so it keeps running when timeScale changes.
 * Showing activates the object at once, while hiding deactivates it only after the shrink
 * finishes. Calling ShowPopup during an animation only changes the direction and target that the
 * running coroutine reads.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupButton : MonoBehaviour 
{
	public bool isShown {
		get {
			// Stays true while a hide animation runs, until HideObject deactivates the object.
			return _popupTransform.gameObject.activeSelf;
		}
	}

	[SerializeField]
	private RectTransform _popupTransform;
	[SerializeField]
	private float _animSpeed = 2f;

	private Action _onAnimateCompleteEvent;
	private IEnumerator _animCoroutine;

	private float _realTimePrevious;
	private int _direction = 1;

	private float _targetScale;

	public void SetIntialState( bool show ) {
		_popupTransform.localScale = show ? Vector3.one : new Vector3( 0f, 0f, 1f );
		_popupTransform.gameObject.SetActive( show );
	}

	public void TogglePopup() {
		// Toggles made while an animation is running are ignored.
		if( _animCoroutine == null ) {
			ShowPopup( !_popupTransform.gameObject.activeSelf );
		}
	}

	public void ShowPopup( bool show ) {
		if( show ) {
			// Clears any pending hide, so an open request that arrives during a close does not
			// deactivate the popup at the end.
			_onAnimateCompleteEvent = null;
			_popupTransform.gameObject.SetActive( true );

			_direction = 1;
			_targetScale = 1f;
		}
		else {
			_onAnimateCompleteEvent = HideObject;

			_direction = -1;
			_targetScale = 0f;
		}

		// If a coroutine is already running it picks up the new direction and target on its next
		// frame.
		if( _animCoroutine == null ) {
			_animCoroutine = AnimatePopup();
			StartCoroutine( _animCoroutine );
		}
	}

	private void HideObject() {
		_popupTransform.gameObject.SetActive( false );
	}

	private IEnumerator AnimatePopup() {
		_realTimePrevious = Time.realtimeSinceStartup;

		bool complete = false;

		while( !complete ) {
			float currentRealTime = Time.realtimeSinceStartup;

			// With _animSpeed 2 and 0.1 s between frames the scale moves by 0.2, so a full open
			// from 0 takes 0.5 s.
			float currentScale = _popupTransform.localScale.x + ( _direction * _animSpeed * ( currentRealTime - _realTimePrevious ) );

			if( _direction > 0 ) {
				if( currentScale >= _targetScale ) {
					currentScale = _targetScale;
					complete = true;
				}
			}
			else {
				if( currentScale <= _targetScale ) {
					currentScale = _targetScale;
					complete = true;
				}
			}

			_popupTransform.localScale = new Vector3( currentScale, currentScale, 1f );

			_realTimePrevious = currentRealTime;

			yield return null;
		}

		if( _onAnimateCompleteEvent != null ) {
			_onAnimateCompleteEvent();
		}

		// Cleared last, after the completion action, so the next call can start a fresh coroutine.
		_animCoroutine = null;
	}
}
