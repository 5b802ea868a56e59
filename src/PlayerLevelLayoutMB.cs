/*
 * Supplies one player's world positions from inspector transforms and forwards the HUD arrays of a
 * player GUI prefab that Awake instantiates under the first NGUI root. The position properties
 * read the transforms each time they are called, so moving a transform changes later results.
 */
using System.Linq;
using UnityEngine;

public class PlayerLevelLayoutMB : MonoBehaviour, IPlayerGUILayout, IPlayerLevelLayout
{
    #region Inspector variables

    public Transform _baseUnitStartPos;
    public Transform _assistantStartPos;
    public Transform[] _unitSpawningPos;
    public Transform[] _additionalUnitPos;
    public PlayerGUILayoutMB _playerGUILayoutPrefab;

    #endregion

    #region Fields

    private PlayerGUILayoutMB playerGUILayout;

    /// <summary>
    /// Built on first access: four rows that all refer to the same inspector spawn array.
    /// </summary>
    private Transform[][] __unitSpawningPos;

    #endregion

    #region Properties

    public Vector3 baseUnitStartPos { get { return _baseUnitStartPos.position; } }
    public Vector3 assistantStartPos { get { return _assistantStartPos.position; } }

    public Transform[][] unitSpawningPos 
    { 
        get 
        {
            if (__unitSpawningPos == null)
            {
                __unitSpawningPos = new Transform[4][];
                // All four rows share one array, so each row returns the same spawn points and a
                // change made through one row shows in all of them.
                __unitSpawningPos[0] = __unitSpawningPos[1] = __unitSpawningPos[2] = __unitSpawningPos[3] = _unitSpawningPos;
            }
            return __unitSpawningPos;
        } 
    }

    /// <summary>
    /// Builds a new array on each access from the transforms' current world positions.
    /// </summary>
    public Vector3[] additionalUnitPos { get { return _additionalUnitPos.Select(tr=>tr.position).ToArray(); } }

    /// <summary>
    /// When no GUI prefab was assigned, these return null instead of throwing.
    /// </summary>
    public Transform uiRoot { get { return playerGUILayout != null ? playerGUILayout.uiRoot : null; } }
    public Transform[] skillSlotPos { get { return playerGUILayout != null ? playerGUILayout.skillSlotPos : null; } }
    public UIProgressBar[] ultraSkillBar { get { return playerGUILayout != null ? playerGUILayout.ultraSkillBar : null; } }
    public SkillButtonLayout[] ultraSkillBtn { get { return playerGUILayout != null ? playerGUILayout.ultraSkillBtn : null; } }
    public UIButton[] unitCreatorBtn { get { return playerGUILayout != null ? playerGUILayout.unitCreatorBtn : null; } }
    public UIProgressBar[] unitCreatorBar { get { return playerGUILayout != null ? playerGUILayout.unitCreatorBar : null; } }
    public Animator[] unitAvailableAnim { get { return playerGUILayout != null ? playerGUILayout.unitAvailableAnim : null; } }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        if (_playerGUILayoutPrefab != null)
        {
            playerGUILayout = NGUITools.AddChild(UIRoot.list[0].gameObject, _playerGUILayoutPrefab.gameObject).GetComponent<PlayerGUILayoutMB>();
        }
    }

    #endregion
}
