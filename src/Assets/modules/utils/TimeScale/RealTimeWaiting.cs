using System.Collections;
using UnityEngine;

namespace Assets.modules.utils.TimeScale
{
    /// <summary>
    /// Waits that ignore the time scale, for UI that runs while the battle is paused.
    /// </summary>
    public static class RealTimeWaiting
    {
        public static IEnumerator WaitForRealSeconds(this MonoBehaviour behaviour, float seconds)
        {
            float endTime = Time.unscaledTime + seconds;
            while (Time.unscaledTime < endTime)
                yield return null;
        }
    }
}
