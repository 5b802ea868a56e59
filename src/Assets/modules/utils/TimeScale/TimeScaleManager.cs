/*
 * Awake applies the current target to Time.timeScale, Update then steps the scale toward
 * targetTimeScale each frame until the two are equal, and the setter raises
 * onTargetTimeScaleChangeEvent only when the value really changes.
 */
using System;
using UnityEngine;

namespace Assets.modules.utils.TimeScale
{
    /// <summary>
    /// Owns Time.timeScale in the battle scene: moves it toward targetTimeScale at _fadeSpeed per
    /// real second. Starts at normal speed and leaves normal speed behind when destroyed.
    /// </summary>
    public class TimeScaleManager : MonoBehaviour, ITimeScaleManager
    {
        public float _fadeSpeed = 2f;

        private float _targetTimeScale = 1f;

        public event Action onTargetTimeScaleChangeEvent;

        public float targetTimeScale
        {
            get { return _targetTimeScale; }
            set
            {
                if (_targetTimeScale == value)
                    return;
                _targetTimeScale = value;
                if (onTargetTimeScaleChangeEvent != null)
                    onTargetTimeScaleChangeEvent();
            }
        }

        public bool isFading { get { return Time.timeScale != _targetTimeScale; } }

        public float timeScale { get { return Time.timeScale; } }

        private void Awake()
        {
            Time.timeScale = _targetTimeScale;
        }

        private void Update()
        {
            if (!isFading)
                return;
            // Unscaled time keeps the fade at the same speed whatever the current scale; with
            // scaled time, a fade toward 0 would shrink its own steps and never arrive.
            float step = _fadeSpeed * Time.unscaledDeltaTime;
            float current = Time.timeScale;
            // Snapping once the gap fits in one step lets isFading use exact equality: from 0 to 1
            // with a step of 0.3 the scale goes 0.3, 0.6, 0.9, then 1.
            Time.timeScale = Math.Abs(_targetTimeScale - current) <= step ? _targetTimeScale
                           : current + Math.Sign(_targetTimeScale - current) * step;
        }

        private void OnDestroy()
        {
            Time.timeScale = 1f;
        }
    }
}
