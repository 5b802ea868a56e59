// Stand-in for NGUI's UITweener: the base of the UI tweens. Enabled means playing: a tween moves its
// factor on unscaled time after its delay, sets the end value, disables itself, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait after Play before the tween moves.
    /// </summary>
    public float delay;

    /// <summary>
    /// Seconds from start to end (unscaled time).
    /// </summary>
    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private float mDirection = 1f;
    private bool mStarted;
    private float mDelayLeft;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    private void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mStarted = false;
        enabled = true;
    }

    /// <summary>
    /// Back to the start of the current direction, shown at once; the delay counts again on the next play.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void AddOnFinished(EventDelegate del)
    {
        if (!onFinished.Contains(del))
            onFinished.Add(del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        onFinished.Add(new EventDelegate(del));
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    protected virtual void Update()
    {
        float delta = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            // The frame the tween starts in only starts the delay.
            mStarted = true;
            mDelayLeft = delay;
            delta = 0f;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
                return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (!finished)
            return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>
    /// Shows the tween at factor (0 = from, 1 = to).
    /// </summary>
    protected abstract void OnUpdate(float factor);
}
