/*
 * Fires a MasterAudio custom event at this object's position, using the serialized default name
 * when the caller passes null or an empty string.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class CustomSoundEventSender : MonoBehaviour
{
    [SerializeField]
    private string defEventName;

    public void SendEvent(string eventName = null)
    {
        MasterAudio.FireCustomEvent(
                               string.IsNullOrEmpty(eventName) ? defEventName : eventName,
                               transform.position);
    }
}
