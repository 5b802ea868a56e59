// Stand-in for NGUI's UIEventTrigger: runs its lists on the "OnPress" (pressed down) and "OnClick" messages.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnPress(bool pressed)
    {
        if (pressed && isActiveAndEnabled)
            EventDelegate.Execute(onPress);
    }

    private void OnClick()
    {
        if (isActiveAndEnabled)
            EventDelegate.Execute(onClick);
    }
}
