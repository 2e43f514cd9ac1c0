// Stands in for the LeanTween tweening library (global namespace: LeanTween, LTDescr, LTSeq, LeanTweenType).
// A plain stand-in: tweens advance once per frame (EngineLoop.Step) to their end value with the ease applied, and a
// sequence runs its tweens and actions one after another. Not the library's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart,
    easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine,
    easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce,
    easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
    easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    internal GameObject gameObject;
    internal bool hasGameObject, started, done;
    internal float time, passed;
    internal int tickedFrame = -1;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action begin;              // captures the "from" value
    internal Action<float> apply;       // eased ratio (may leave 0..1 for bounce/back)
    Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Vector3> onUpdateVector3;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }

    internal bool Dead => hasGameObject && gameObject == null;

    // One frame; returns true when finished.
    internal bool Tick()
    {
        if (done) return true;
        if (tickedFrame == EngineLoop.frameCount) return false;
        tickedFrame = EngineLoop.frameCount;
        if (Dead) { done = true; return true; }
        // A throwing begin, apply or onComplete is logged here and ends only this tween;
        // LeanTween's own update loop has no such catch, so there the exception leaves the loop.
        try
        {
            if (!started) { started = true; begin?.Invoke(); }
            passed += Time.deltaTime;
            float ratio = time <= 0 || passed >= time - 1e-4f ? 1f : passed / time;
            apply?.Invoke(LeanTween.Ease(ease, ratio));
            if (ratio >= 1f)
            {
                done = true;
                onComplete?.Invoke();
            }
        }
        catch (Exception e) { Debug.LogException(e); done = true; }
        return done;
    }
}

public class LTSeq
{
    readonly List<object> items = new List<object>();
    int index;

    public LTSeq append(Action callback)
    {
        if (callback != null) items.Add(callback);
        return this;
    }

    public LTSeq append(LTDescr tween)
    {
        if (tween == null) return this;
        LeanTween.running.Remove(tween);
        items.Add(tween);
        return this;
    }

    // Runs actions at once and the current tween one frame; returns true when finished.
    internal bool Tick()
    {
        while (index < items.Count)
        {
            if (items[index] is Action a)
            {
                index++;
                try { a(); } catch (Exception e) { Debug.LogException(e); }
                continue;
            }
            var t = (LTDescr)items[index];
            if (t.Dead) return true; // its object is gone: the rest is dropped
            if (t.tickedFrame == EngineLoop.frameCount) return false;
            if (!t.Tick()) return false;
            index++;
        }
        return true;
    }
}

public static class LeanTween
{
    internal static readonly List<object> running = new List<object>();

    /// <summary>
    /// A sequence counts as one entry here, and tweens appended to it have been taken out of this
    /// list, so they are not counted one by one as LeanTween counts each tween.
    /// </summary>
    public static int tweensRunning => running.Count;

    public static void cancelAll() => running.Clear();

    /// <summary>
    /// Only entries still in this list are matched, so a tween appended to a sequence is not
    /// cancelled by its object here, unlike LeanTween, which cancels every tween on that object.
    /// </summary>
    public static void cancel(GameObject gameObject) =>
        running.RemoveAll(r => r is LTDescr d && ReferenceEquals(d.gameObject, gameObject));

    internal static void Tick()
    {
        foreach (var r in running.ToArray())
        {
            bool finished = r is LTDescr d ? d.Tick() : ((LTSeq)r).Tick();
            if (finished) running.Remove(r);
        }
    }

    static LTDescr Add(GameObject go, float time, Action<LTDescr> setup)
    {
        var d = new LTDescr { gameObject = go, hasGameObject = !ReferenceEquals(go, null), time = time };
        setup(d);
        running.Add(d);
        return d;
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        var s = new LTSeq();
        running.Add(s);
        return s;
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time) => Add(gameObject, time, d =>
    {
        float from = 0;
        d.begin = () =>
        {
            var sr = gameObject.GetComponent<SpriteRenderer>();
            from = sr != null ? sr.color.a : gameObject.GetComponent<Renderer>()?.material.color.a ?? 0;
        };
        d.apply = r =>
        {
            float a = from + (to - from) * r;
            var sr = gameObject.GetComponent<SpriteRenderer>();
            if (sr != null) { var c = sr.color; c.a = a; sr.color = c; }
            else if (gameObject.GetComponent<Renderer>() is Renderer ren) { var c = ren.material.color; c.a = a; ren.material.color = c; }
        };
    });

    public static LTDescr color(GameObject gameObject, Color to, float time) => Add(gameObject, time, d =>
    {
        Color from = default;
        d.begin = () => from = gameObject.GetComponent<Renderer>()?.material.color ?? Color.white;
        d.apply = r => { var ren = gameObject.GetComponent<Renderer>(); if (ren != null) ren.material.color = Color.LerpUnclamped(from, to, r); };
    });

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => MoveLocal(gameObject, 1, to, time);
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) => MoveLocal(gameObject, 2, to, time);

    static LTDescr MoveLocal(GameObject gameObject, int axis, float to, float time) => Add(gameObject, time, d =>
    {
        float from = 0;
        d.begin = () => { var p = gameObject.transform.localPosition; from = axis == 0 ? p.x : axis == 1 ? p.y : p.z; };
        d.apply = r =>
        {
            var p = gameObject.transform.localPosition;
            float v = from + (to - from) * r;
            if (axis == 0) p.x = v; else if (axis == 1) p.y = v; else p.z = v;
            gameObject.transform.localPosition = p;
        };
    });

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, d =>
    {
        Vector3 from = default;
        d.begin = () => from = gameObject.transform.localScale;
        d.apply = r => gameObject.transform.localScale = Vector3.LerpUnclamped(from, to, r);
    });

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) => Add(gameObject, time, d =>
    {
        Quaternion from = Quaternion.identity;
        d.begin = () => from = gameObject.transform.localRotation;
        d.apply = r => gameObject.transform.localRotation = from * Quaternion.AngleAxis(add * r, axis);
    });

    public static LTDescr value(float from, float to, float time) => Add(null, time, d =>
        d.apply = r => d.onUpdateFloat?.Invoke(from + (to - from) * r));

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, time, d =>
        d.apply = r => d.onUpdateFloat?.Invoke(from + (to - from) * r));

    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time) => Add(gameObject, time, d =>
        d.apply = r => d.onUpdateVector3?.Invoke(Vector3.LerpUnclamped(from, to, r)));

    internal static float Ease(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2 - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = t - 1; return u * u * u + 1; }
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
            case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1 - Bounce(1 - t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
            case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
            case LeanTweenType.easeOutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case LeanTweenType.easeInOutBack:
            {
                const float s2 = s * 1.525f;
                return t < 0.5f ? (2 * t) * (2 * t) * ((s2 + 1) * 2 * t - s2) / 2 : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
            }
            default: return t; // linear, and the eases nothing here uses
        }
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1 / d) return n * t * t;
        if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
