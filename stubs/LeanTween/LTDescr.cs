// Stand-in for LeanTween's LTDescr: one running tween; its setters return it so calls chain.
using System;
using UnityEngine;

public class LTDescr
{
    private static int sNextId;

    public readonly int uniqueId;

    internal GameObject target;
    internal bool isMove;
    internal Vector3 moveTo;
    internal Vector3 moveFrom;
    internal float valueFrom;
    internal float valueTo;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool useEstimatedTime;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    internal LTDescr(GameObject target, float time)
    {
        uniqueId = sNextId++;
        this.target = target;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>
    /// True: the tween runs on unscaled time (it keeps moving at timeScale 0).
    /// </summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>
    /// Moves the tween on by dt seconds; true once it has ended (onComplete called).
    /// </summary>
    internal bool Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
                return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            // The start point is taken when the tween starts moving, after its delay.
            started = true;
            if (isMove)
                moveFrom = target.transform.position;
        }
        passed += dt;
        float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        float k = ease == LeanTweenType.easeInOutSine ? -0.5f * (Mathf.Cos(Mathf.PI * ratio) - 1f) : ratio;
        if (isMove)
            target.transform.position = moveFrom + (moveTo - moveFrom) * k;
        else if (onUpdate != null)
            onUpdate(valueFrom + (valueTo - valueFrom) * k);
        if (ratio < 1f)
            return false;
        if (onComplete != null)
            onComplete();
        return true;
    }
}
