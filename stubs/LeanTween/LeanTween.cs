// Stand-in for LeanTween: tweens run by a hidden updater object, one step a frame.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenUpdater updater;

    /// <summary>
    /// Moves the world position of go to 'to' over time seconds.
    /// </summary>
    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        LTDescr d = Add(go, time);
        d.isMove = true;
        d.moveTo = to;
        return d;
    }

    /// <summary>
    /// Calls onUpdate each frame with a value going from 'from' to 'to' over time seconds.
    /// </summary>
    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = Add(go, time);
        d.valueFrom = from;
        d.valueTo = to;
        return d;
    }

    /// <summary>
    /// Drops the tween with that id (no onComplete).
    /// </summary>
    public static void cancel(GameObject go, int uniqueId)
    {
        tweens.RemoveAll(d => d.uniqueId == uniqueId);
    }

    private static LTDescr Add(GameObject go, float time)
    {
        if (updater == null)
        {
            var host = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(host);
            updater = host.AddComponent<LeanTweenUpdater>();
        }
        var d = new LTDescr(go, time);
        tweens.Add(d);
        return d;
    }

    internal static void Update()
    {
        // A copy: onComplete/onUpdate may start or cancel tweens.
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
                continue;
            if (d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            if (d.Advance(d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime))
                tweens.Remove(d);
        }
    }
}

/// <summary>
/// The hidden object that runs LeanTween every frame.
/// </summary>
public class LeanTweenUpdater : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Update();
    }
}
