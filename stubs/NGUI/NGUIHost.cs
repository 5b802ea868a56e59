// stand-in only: the player's UI input for host/ and tests (NGUI's UICamera would raise these from touches).
using UnityEngine;

public static class NGUIHost
{
    /// <summary>
    /// Sends "OnClick" to an active object (a UIButton on it runs its onClick list).
    /// </summary>
    public static void Click(GameObject go)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Sends "OnPress" with pressed (true: down, false: up) to an active object.
    /// </summary>
    public static void Press(GameObject go, bool pressed)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Drops item on target if item is active with an enabled UIDragDropItem: target gets "OnDrop" with item.
    /// </summary>
    public static bool Drag(GameObject item, GameObject target)
    {
        if (item == null || target == null || !item.activeInHierarchy)
            return false;
        UIDragDropItem drag = item.GetComponent<UIDragDropItem>();
        if (drag == null || !drag.enabled)
            return false;
        target.SendMessage("OnDrop", item, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
