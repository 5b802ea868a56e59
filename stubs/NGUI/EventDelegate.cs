// Stand-in for NGUI's EventDelegate: a callback kept in UI event lists (onClick, onFinished...). As in NGUI, a
// callback on a MonoBehaviour is also kept as target + method name, so Instantiate points a clone's copy at the
// clone's own component.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField]
    private MonoBehaviour mTarget;
    [SerializeField]
    private string mMethodName;

    // Not copied by Instantiate; a copy rebuilds it from mTarget and mMethodName.
    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        if (mTarget != null)
            mMethodName = call.Method.Name;
    }

    /// <summary>
    /// Calls target's no-argument method of that name, as an EventDelegate set in the inspector does.
    /// </summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    private void Execute()
    {
        if (mCallback == null && mTarget != null)
        {
            MethodInfo method = null;
            for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null)
                mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
        }
        if (mCallback != null)
            mCallback();
    }

    /// <summary>
    /// Runs every delegate of the list by index: a handler may clear, shorten or replace the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
                del.Execute();
            // A handler that removed itself (or an earlier entry) leaves the next one at index i.
            if (i < list.Count && list[i] == del)
                i++;
        }
    }
}
