// Stand-in for NGUI's UIButton: runs its onClick list when the "OnClick" message reaches it.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// The button whose onClick list is running.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// False: clicks are ignored.
    /// </summary>
    public bool isEnabled = true;

    private void OnClick()
    {
        if (!isEnabled || !isActiveAndEnabled)
            return;
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}
