using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for plain classes on one object that survives scene loads; made on first use.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    private static CoroutineRunner _instance;

    public static CoroutineRunner instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("CoroutineRunner");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CoroutineRunner>();
            }
            return _instance;
        }
    }

    public Coroutine runCoroutine(Func<IEnumerator> coroutine)
    {
        return StartCoroutine(coroutine());
    }
}
