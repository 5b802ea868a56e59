/*
 * Exposes the timer widget, pause button and next button set in the inspector through
 * ILevelGUILayout.
 */
using UnityEngine;

public class LevelGUILayoutMB : MonoBehaviour, ILevelGUILayout
{
    public InGameTimeWidget _timerLabel;
    public UIButton _pauseBtn;
    public UIButton _nextBtn;

    public InGameTimeWidget timerLabel { get { return _timerLabel; } }
    public UIButton pauseBtn { get { return _pauseBtn; } }
    public UIButton nextBtn { get { return _nextBtn; } }
}
