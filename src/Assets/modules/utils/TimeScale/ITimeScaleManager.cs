/*
 * Contract exposing a settable target time scale with a change event, the current time scale and a
 * fading flag.
 */
using System;

namespace Assets.modules.utils.TimeScale
{
    public interface ITimeScaleManager
    {
        event Action onTargetTimeScaleChangeEvent;
        float targetTimeScale { get; set; }
        bool isFading { get; }
        float timeScale { get; }
    }
}
