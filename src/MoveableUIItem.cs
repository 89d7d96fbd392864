/*
 * Serializable record pairing a UI object with its tween target, duration and time mode.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MoveableUIItem {
	public GameObject gameObject;
	public UITweenable tweenTarget;
	private List<object> _tweenableObjectList;
	public float tweenDuration = 0.2f;
	public bool useUnscaledTime = true;

	public MoveableUIItem(GameObject tweenedObject, UITweenable target, float duration, bool unscaledTime) {
		gameObject = tweenedObject;
		tweenTarget = target;
		tweenDuration = duration;
		useUnscaledTime = unscaledTime;
	}
}
