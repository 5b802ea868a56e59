using System;
using System.Collections.Generic;
using UnityEngine;
using Utils.SingletonComponentProvider;

/// <summary>
/// Opens popups from Resources prefabs under the NGUI root and keeps them in a stack: the popup
/// below the top one is paused until the top one closes.
/// </summary>
public class PopupManager : MonoBehaviour
{
    private class OpenedPopup
    {
        public string name;
        public Popup popup;
        public Action<Popup> onClose;
    }

    private readonly List<OpenedPopup> popups = new List<OpenedPopup>();

    public static PopupManager getInstance()
    {
        return ComponentProvider.GetProviderComponent<PopupManager>();
    }

    /// <summary>
    /// onOpen runs at once, before the popup's Start, so it can init the popup; onClose runs when
    /// the popup closes, before it is destroyed. Both may be null.
    /// </summary>
    public Popup OpenPopup(string popupName, Action<Popup> onOpen, Action<Popup> onClose)
    {
        var prefab = Resources.Load(popupName) as GameObject;
        if (prefab == null)
        {
            Debug.LogWarning(string.Format("can not load {0} popup!", popupName));
            return null;
        }

        var parent = UIRoot.list.Count > 0 ? UIRoot.list[0].gameObject : null;
        var go = parent != null ? NGUITools.AddChild(parent, prefab) : Instantiate(prefab);
        var popup = go.GetComponent<Popup>();
        if (popup == null)
        {
            Debug.LogWarning(string.Format("{0} popup has not Popup component!", popupName));
            Destroy(go);
            return null;
        }

        // Popups destroyed by a plain scene load are dropped from the stack.
        popups.RemoveAll(p => p.popup == null);
        if (popups.Count > 0)
            popups[popups.Count - 1].popup.pause();

        popups.Add(new OpenedPopup { name = popupName, popup = popup, onClose = onClose });
        Debug.Log("Popup opened: " + popupName);

        if (onOpen != null)
            onOpen(popup);
        return popup;
    }

    public void ClosePopup(Popup popup)
    {
        var opened = popups.Find(p => p.popup == popup);
        // A popup closes once; a second close request is ignored.
        if (opened == null)
            return;

        popups.Remove(opened);
        Debug.Log("Popup closed: " + opened.name);

        if (opened.onClose != null)
            opened.onClose(popup);
        Destroy(popup.gameObject);

        // The callback may have opened the next popup; only a paused top is resumed.
        popups.RemoveAll(p => p.popup == null);
        if (popups.Count > 0 && popups[popups.Count - 1].popup.IsPaused)
            popups[popups.Count - 1].popup.resume();
    }

    /// <summary>
    /// Destroys every open popup without their close callbacks (used before a scene load).
    /// </summary>
    public void CloseAllPopups()
    {
        foreach (var opened in popups)
        {
            if (opened.popup == null)
                continue;
            Debug.Log("Popup closed: " + opened.name);
            Destroy(opened.popup.gameObject);
        }
        popups.Clear();
    }
}
