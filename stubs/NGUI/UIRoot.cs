// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; every live root is in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private void Awake()
    {
        Register();
    }

    private void OnEnable()
    {
        Register();
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void OnDestroy()
    {
        list.Remove(this);
    }

    private void Register()
    {
        if (!list.Contains(this))
            list.Add(this);
    }
}
