// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; every enabled root is in UIRoot.list (from its
// OnEnable, which follows its Awake at once, so it is there for other objects' Awake).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private void OnEnable()
    {
        if (!list.Contains(this))
            list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
