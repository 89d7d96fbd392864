/*
 * Base for UI tweens: each instance registers with TweenManager on Awake and unregisters on
 * OnDestroy, so overrides must call base.
 */
using UnityEngine;

public abstract class UITweenable : MonoBehaviour
{
    public abstract void Tween(MoveableUIItem tweenObject, float duration);
    public abstract void TweenInstant(MoveableUIItem tweenObject);

    protected virtual void Awake()
    {
        TweenManager.AddTween(this);
    }

    protected virtual void OnDestroy()
    {
        TweenManager.RemoveTween(this);
    }
}
