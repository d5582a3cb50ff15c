// Stand-in for the LeanTween tweening library: tweens of position, scale and z rotation, and
// delayed calls, advanced by the engine stand-in each frame. Ease types are accepted and run
// linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine, easeInOutBack }

public class LTDescr
{
    internal enum Kind { Move, MoveX, MoveY, MoveLocalX, MoveLocalY, Scale, Rotate, Call }

    internal GameObject target;
    internal Kind kind;
    internal Vector3 to;
    internal Vector3 from;
    internal float angle;
    internal float time;
    internal float delay;
    internal float elapsed;
    internal float lastProgress;
    internal int loops = 1;
    internal bool pingPong;
    internal bool started;
    internal bool paused;
    internal bool done;
    internal bool destroyOnComplete;
    internal bool onCompleteOnStart;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { return this; }
    public LTDescr setEaseLinear() { return this; }
    public LTDescr setEaseSpring() { return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; loops = -1; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnCompleteOnStart(bool isOn) { onCompleteOnStart = isOn; return this; }
    public LTDescr setDestroyOnComplete(bool doesDestroy) { destroyOnComplete = doesDestroy; return this; }

    private Vector3 Current()
    {
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.Move: case Kind.MoveX: case Kind.MoveY: return t.position;
            case Kind.Scale: return t.localScale;
            default: return t.localPosition;
        }
    }

    private void Apply(float p)
    {
        Transform t = target.transform;
        Vector3 v = from + (to - from) * p;
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveX: t.position = new Vector3(v.x, t.position.y, t.position.z); break;
            case Kind.MoveY: t.position = new Vector3(t.position.x, v.y, t.position.z); break;
            case Kind.MoveLocalX: t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z); break;
            case Kind.MoveLocalY: t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z); break;
            case Kind.Scale: t.localScale = v; break;
            case Kind.Rotate:
                Vector3 e = t.localEulerAngles;
                t.localEulerAngles = new Vector3(e.x, e.y, e.z + angle * (p - lastProgress));
                lastProgress = p;
                break;
        }
    }

    private void Complete()
    {
        if (onComplete != null)
            Engine.Guard(onComplete);
    }

    /// <summary>
    /// Waits out the delay, then plays; each finished loop calls onComplete, and the last one ends
    /// the tween and destroys the object when asked.
    /// </summary>
    internal void Step(float dt)
    {
        if (target == null)
        {
            done = true;
            return;
        }
        if (paused)
            return;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
                return;
            dt = -delay;
            delay = 0;
        }
        if (!started)
        {
            started = true;
            from = Current();
            if (kind == Kind.MoveX || kind == Kind.MoveLocalX)
                to = new Vector3(to.x, from.y, from.z);
            else if (kind == Kind.MoveY || kind == Kind.MoveLocalY)
                to = new Vector3(from.x, to.y, from.z);
            if (onCompleteOnStart)
                Complete();
            if (target == null || done)
                return;
        }
        elapsed += dt;
        float progress = time <= 0 ? 1 : Math.Min(1, elapsed / time);
        Apply(progress);
        if (progress < 1)
            return;
        if (loops > 0)
            loops--;
        if (loops == 0)
        {
            done = true;
            Complete();
            if (destroyOnComplete && target != null)
                UnityEngine.Object.Destroy(target);
            return;
        }
        // This runs after every finished loop, ping-pong halves and infinite loops included;
        // LeanTween itself calls onComplete on a repeat only when setOnCompleteOnRepeat(true) is
        // set, and otherwise only when the tween ends.
        Complete();
        elapsed = 0;
        lastProgress = 0;
        if (pingPong)
        {
            Vector3 swap = from;
            from = to;
            to = swap;
            angle = -angle;
        }
        else if (kind != Kind.Rotate && target != null)
            Apply(0);
    }
}

public static class LeanTween
{
    private static List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        LTDescr d = new LTDescr { target = gameObject, kind = kind, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Move, to, time); }
    public static LTDescr moveX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0, 0), time); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveY, new Vector3(0, to, 0), time); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0, 0), time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0, to, 0), time); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }

    /// <summary>
    /// Turns about the z axis by the angle, forward (counter-clockwise) or back by the axis' sign.
    /// </summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.Rotate, Vector3.zero, time);
        // Only the sign of axis.z is read, so an x or y axis still gives a z turn here; LeanTween
        // itself turns the object about the whole axis it is given.
        d.angle = axis.z < 0 ? -add : add;
        return d;
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) { return rotateAround(gameObject, axis, add, time); }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, LTDescr.Kind.Call, Vector3.zero, delayTime).setOnComplete(callback);
    }

    public static void pause(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.Where(d => d.target == gameObject))
            d.paused = true;
    }

    public static void resumeAll()
    {
        foreach (LTDescr d in tweens)
            d.paused = false;
    }

    internal static void Step(float dt)
    {
        foreach (LTDescr d in tweens.ToList())
        {
            if (!d.done)
                d.Step(dt);
        }
        tweens.RemoveAll(d => d.done);
    }
}
