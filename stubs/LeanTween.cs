// Stand-in for the LeanTween tween library, written from its callers: move and scale tweens
// with a delay, sine easing and a completion callback, stepped once a frame by UnityEngine.Player.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three easings exist here; LeanTween's own type has many more.
/// </summary>
public enum LeanTweenType { linear, easeInSine, easeOutSine }

public class LTDescr
{
    public float delay;
    internal GameObject target;
    internal bool scale, begun;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType value) { ease = value; return this; }

    public LTDescr setOnComplete(Action value) { onComplete = value; return this; }

    internal Vector3 value
    {
        get { return scale ? target.transform.localScale : target.transform.position; }
        set { if (scale) target.transform.localScale = value; else target.transform.position = value; }
    }

    // Returns true once the tween has arrived or its object is gone.
    internal bool step(float dt)
    {
        if (target.destroyed) return true;
        if (delay > 0) { delay -= dt; return false; }
        if (!begun) { from = value; begun = true; }
        elapsed += dt;
        float p = time > 0 ? Math.Min(1, elapsed / time) : 1;
        float e = ease == LeanTweenType.easeInSine ? 1 - (float)Math.Cos(p * Math.PI / 2)
                : ease == LeanTweenType.easeOutSine ? (float)Math.Sin(p * Math.PI / 2) : p;
        value = p < 1 ? from + (to - from) * e : to;
        return p >= 1;
    }
}

public static class LeanTween
{
    internal static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject target, Vector3 to, float time) { return add(target, to, time, false); }

    public static LTDescr scale(GameObject target, Vector3 to, float time) { return add(target, to, time, true); }

    static LTDescr add(GameObject target, Vector3 to, float time, bool scale)
    {
        var d = new LTDescr { target = target, to = to, time = time, scale = scale };
        tweens.Add(d);
        return d;
    }

    internal static void update(float dt)
    {
        foreach (var d in tweens.ToArray())
            if (d.step(dt))
            {
                tweens.Remove(d);
                if (!d.target.destroyed && d.onComplete != null) Player.Guard(d.onComplete);
            }
    }
}
