/*
 * Registry mapping a GameObject name to its tween component, so tweens can be looked up by name
 * with FindTween.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TweenManager
{
    private static Dictionary<string, UITweenable> _tweenMap = new Dictionary<string, UITweenable>();

    public static void AddTween(UITweenable tween)
    {
        // Keyed by name: when two tweens share a name, the first registered stays and the later
        // one is ignored.
        if (!_tweenMap.ContainsKey(tween.name))
        {
            _tweenMap.Add(tween.name, tween);
        }
    }

    public static void RemoveTween(UITweenable tween)
    {
        if (_tweenMap.ContainsKey(tween.name))
        {
            _tweenMap.Remove(tween.name);
        }
    }

    public static UITweenable FindTween(string tweenName)
    {
        return _tweenMap.ContainsKey(tweenName) ? _tweenMap[tweenName] : null;
    }

    public static void Destroy()
    {
        if (_tweenMap != null)
        {
            _tweenMap.Clear();
        }
        _tweenMap = null;
    }
}
