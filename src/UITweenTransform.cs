/*
 * Moves, rotates and scales a target GameObject toward this object's world position, world
 * rotation and local scale.
 */
using UnityEngine;

public class UITweenTransform : UITweenable
{
    private Transform _transform;

	protected override void Awake ()
    {
        _transform = transform;
        base.Awake();
	}

    public override void Tween(MoveableUIItem tweenObject, float duration)
    {
        // Zero duration snaps instead of tweening.
        if (duration == 0f)
        {
            TweenInstant(tweenObject);
            return;
        }

        var useUnscaledTime = tweenObject.useUnscaledTime;
        var gob = tweenObject.gameObject;
        gob.SetActive(true);
        LeanTween.move(gob, _transform.position, duration).setUseEstimatedTime(useUnscaledTime);
        LeanTween.rotate(gob, _transform.eulerAngles, duration).setUseEstimatedTime(useUnscaledTime);
        // The scale target is this object's local scale, as in TweenInstant.
        LeanTween.scale(gob, _transform.localScale, duration).setUseEstimatedTime(useUnscaledTime);
    }

    public override void TweenInstant(MoveableUIItem tweenObject)
    {
        var targetTransform = tweenObject.gameObject.transform;
        targetTransform.position = _transform.position;
        targetTransform.rotation = _transform.rotation;
        // Instant mode copies world position and rotation, but local scale.
        targetTransform.localScale = _transform.localScale;
    }
}
