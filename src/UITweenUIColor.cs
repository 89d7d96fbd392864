/*
 * Tweens a target's colour to a serialized colour over the given duration.
 */
using UnityEngine;

public class UITweenUIColor : UITweenable
{
	[SerializeField] private Color _targetColor;

	public override void Tween(MoveableUIItem tweenObject, float duration)
	{
		tweenObject.gameObject.SetActive(true);
		var useUnscaledTime = tweenObject.useUnscaledTime;
		LeanTween.color(tweenObject.gameObject.transform as RectTransform, _targetColor, duration).setUseEstimatedTime(useUnscaledTime);
	}

	/// <summary>
	/// The body is empty, so instant requests leave the colour unchanged.
	/// </summary>
	public override void TweenInstant(MoveableUIItem tweenObject)
	{
	}
}
