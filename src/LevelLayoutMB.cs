/*
 * Holds a level's per-player layouts and field transforms. On Awake it instantiates the GUI layout
 * prefab under the first NGUI root, so the timer and buttons can be forwarded through
 * ILevelGUILayout.
 */
using UnityEngine;

public class LevelLayoutMB : MonoBehaviour, ILevelGUILayout, ILevelLayout
{
    #region Inspector variables

    public PlayerLevelLayoutMB[] _playerLevelLayout;
    public Transform _visibleField;
    public Transform _unvisibleField;
    public LevelGUILayoutMB _levelGUILayoutPrefab;

    #endregion

    #region Fields

    private LevelGUILayoutMB levelGUILayout;

    #endregion

    #region Properties

    public IPlayerLevelLayout[] playerLevelLayout { get { return _playerLevelLayout; } }
    public Transform visibleField { get { return _visibleField; } }
    public Transform unvisibleField { get { return _unvisibleField; } }

    /// <summary>
    /// These forwarders throw NullReferenceException when no GUI prefab was assigned, because
    /// levelGUILayout then stays null.
    /// </summary>
    public InGameTimeWidget timerLabel { get { return levelGUILayout.timerLabel; } }
    public UIButton pauseBtn { get { return levelGUILayout.pauseBtn; } }
    public UIButton nextBtn { get { return levelGUILayout.nextBtn; } }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        if (_levelGUILayoutPrefab != null)
        {
            levelGUILayout = NGUITools.AddChild(UIRoot.list[0].gameObject, _levelGUILayoutPrefab.gameObject).GetComponent<LevelGUILayoutMB>();
        }
    }

    #endregion
}
