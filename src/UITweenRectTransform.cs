/*
 * Animates or snaps a target RectTransform to this object's anchored position, scale and z
 * rotation.
 */
using UnityEngine;

public class UITweenRectTransform : UITweenable
{
    private RectTransform _transform;

    protected override void Awake()
    {
        _transform = transform as RectTransform;
        base.Awake();
    }

    public override void Tween(MoveableUIItem tweenObject, float duration)
    {
        // A duration of exactly 0 snaps through TweenInstant instead of starting zero-length
        // tweens.
        if(duration == 0f)
        {
            TweenInstant(tweenObject);
            return;
        }
        tweenObject.gameObject.SetActive(true);
        var useUnscaledTime = tweenObject.useUnscaledTime;
        var rectTransform = tweenObject.gameObject.transform as RectTransform;
        // With useUnscaledTime true, setUseEstimatedTime makes LeanTween run on real time, so the
        // motion still plays when Time.timeScale is 0.
        LeanTween.move(rectTransform, _transform.anchoredPosition3D, duration).setUseEstimatedTime(useUnscaledTime);
        LeanTween.scale(rectTransform, _transform.localScale, duration).setUseEstimatedTime(useUnscaledTime);
        LeanTween.rotate(rectTransform, _transform.localEulerAngles.z, duration).setUseEstimatedTime(useUnscaledTime);
    }

    public override void TweenInstant(MoveableUIItem tweenObject)
    {
        var rectTransform = tweenObject.gameObject.transform as RectTransform;
        rectTransform.anchoredPosition3D = _transform.anchoredPosition3D;
        rectTransform.localScale = _transform.localScale;
        // Only the z angle is copied; the x and y of the target's rotation are kept.
        var eulerAngles = rectTransform.localEulerAngles;
        eulerAngles.z = _transform.localEulerAngles.z;
        rectTransform.localEulerAngles = eulerAngles;
    }
}
