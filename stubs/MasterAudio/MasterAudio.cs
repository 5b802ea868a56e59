// Stand-in for Master Audio (DarkTonic): no sound here; custom events are recorded, mute and language settings kept.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        /// <summary>
        /// Names of the custom events fired, in order.
        /// </summary>
        public static List<string> FiredEvents = new List<string>();

        public static SystemLanguage DynamicLanguage { get; set; }

        public static bool MixerMuted { get; set; }

        public static bool PlaylistsMuted { get; set; }

        /// <summary>
        /// Plays the sounds of the custom event: here records its name; an empty name is ignored.
        /// </summary>
        public static void FireCustomEvent(string customEventName, Vector3 originPosition, bool logDupe = true)
        {
            if (string.IsNullOrEmpty(customEventName))
                return;
            FiredEvents.Add(customEventName);
        }
    }
}
