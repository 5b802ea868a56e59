// Stand-in for NGUI's UIEventTrigger: runs its lists on the "OnPress" and "OnClick" messages.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnPress(bool pressed)
    {
        Run(pressed ? onPress : onRelease);
    }

    private void OnClick()
    {
        Run(onClick);
    }

    private void Run(List<EventDelegate> list)
    {
        if (!isActiveAndEnabled)
            return;
        UIEventTrigger previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = previous;
        }
    }
}
