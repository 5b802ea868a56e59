/*
 * In-game GUI references: the timer widget and the pause and next buttons.
 */
using UnityEngine;

public interface ILevelGUILayout {
    InGameTimeWidget timerLabel   { get; }
    UIButton                    pauseBtn    { get; }
    UIButton                    nextBtn     { get; }
}
