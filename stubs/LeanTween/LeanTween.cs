// Stands in for the LeanTween tweening library: move, rotate, scale, color and alpha tweens that a
// hidden runner object advances each frame, with easing and onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This stub knows only linear and easeOutQuad; LeanTween itself offers many more ease types, such
/// as easeInQuad or easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad }

/// <summary>
/// This stub has only setEase and setUseEstimatedTime and takes a callback only through the
/// onComplete field; LeanTween's LTDescr also has setters such as setDelay and setOnComplete.
/// </summary>
public class LTDescr
{
    public Action onComplete;
    internal UnityEngine.Object target;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal float time, passed;
    internal bool useEstimatedTime;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }

    // Start values are read on the first step; returns true once the end value is set.
    internal bool Step(float dt)
    {
        if (apply == null) apply = begin();
        passed += dt;
        float r = time > 0f ? Mathf.Min(passed / time, 1f) : 1f;
        apply(ease == LeanTweenType.easeOutQuad ? r * (2f - r) : r);
        return r >= 1f;
    }
}

public static class LeanTween
{
    static LeanTweenRunner _runner;

    /// <summary>
    /// LeanTween.init can also take a maximum number of simultaneous tweens; this stub takes none
    /// and sets no limit.
    /// </summary>
    public static void init()
    {
        if (_runner != null) return;
        var go = new GameObject("LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        _runner = go.AddComponent<LeanTweenRunner>();
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Push(gameObject, time, () => { Vector3 from = t.position; return r => t.position = L(from, to, r); });
    }

    // A RectTransform moves its anchoredPosition3D, another Transform its world position.
    public static LTDescr move(Transform transform, Vector3 to, float time)
    {
        var rect = transform as RectTransform;
        if (rect == null) return move(transform.gameObject, to, time);
        return Push(rect.gameObject, time, () => { Vector3 from = rect.anchoredPosition3D; return r => rect.anchoredPosition3D = L(from, to, r); });
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Push(gameObject, time, () => { Vector3 from = t.eulerAngles; return r => t.rotation = Quaternion.Euler(A(from.x, to.x, r), A(from.y, to.y, r), A(from.z, to.z, r)); });
    }

    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        return Push(rectTrans.gameObject, time, () =>
        {
            float from = rectTrans.localEulerAngles.z;
            return r => { Vector3 e = rectTrans.localEulerAngles; e.z = A(from, to, r); rectTrans.localEulerAngles = e; };
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return scale(gameObject.transform, to, time); }

    public static LTDescr scale(Transform transform, Vector3 to, float time)
    {
        return Push(transform.gameObject, time, () => { Vector3 from = transform.localScale; return r => transform.localScale = L(from, to, r); });
    }

    // The Graphic on the RectTransform; without one the tween is dropped.
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic g = rectTrans.GetComponent<Graphic>();
        return Push(g, time, () =>
        {
            Color from = g.color;
            return r => g.color = new Color(L(from.r, to.r, r), L(from.g, to.g, r), L(from.b, to.b, r), L(from.a, to.a, r));
        });
    }

    // Every Graphic in the object and its children.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return Push(rectTrans.gameObject, time, () =>
        {
            Graphic[] graphics = rectTrans.GetComponentsInChildren<Graphic>(true);
            var from = new float[graphics.Length];
            for (int i = 0; i < graphics.Length; i++) from[i] = graphics[i].color.a;
            return r =>
            {
                for (int i = 0; i < graphics.Length; i++) { Color c = graphics[i].color; c.a = L(from[i], to, r); graphics[i].color = c; }
            };
        });
    }

    static LTDescr Push(UnityEngine.Object target, float time, Func<Action<float>> begin)
    {
        init();
        var d = new LTDescr { target = target, time = time, begin = begin };
        _runner.tweens.Add(d);
        return d;
    }

    static float L(float a, float b, float r) { return r >= 1f ? b : a + (b - a) * r; }
    static Vector3 L(Vector3 a, Vector3 b, float r) { return new Vector3(L(a.x, b.x, r), L(a.y, b.y, r), L(a.z, b.z, r)); }
    // Angles turn the shorter way round.
    static float A(float a, float b, float r) { return r >= 1f ? b : a + (((b - a) % 360f + 540f) % 360f - 180f) * r; }
}

// Advances every tween once a frame; a tween whose target was destroyed is dropped.
internal class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();
    float _lastRealTime;

    void Awake() { _lastRealTime = Time.realtimeSinceStartup; }

    void Update()
    {
        float now = Time.realtimeSinceStartup, real = now - _lastRealTime;
        _lastRealTime = now;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.target == null) tweens.Remove(d);
            else if (d.Step(d.useEstimatedTime ? real : Time.deltaTime))
            {
                tweens.Remove(d);
                if (d.onComplete != null) d.onComplete();
            }
        }
    }
}
