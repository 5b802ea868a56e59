/*
 * Holds one player's HUD references set in the inspector and exposes them through
 * IPlayerGUILayout; the arrays themselves are returned, so a caller that changes an element
 * changes the inspector data.
 */
using UnityEngine;

public class PlayerGUILayoutMB : MonoBehaviour, IPlayerGUILayout
{
    public Transform _uiRoot;
    public Transform[] _skillSlotPos;
    public UIProgressBar[] _ultraSkillBar;
    public SkillButtonLayout[] _ultraSkillBtn;
    public UIButton[] _unitCreatorBtn;
    public UIProgressBar[] _unitCreatorBar;
    public Animator[] _unitAvailableAnim;

    public Transform uiRoot { get { return _uiRoot; } }
    public Transform[] skillSlotPos { get { return _skillSlotPos; } }
    public UIProgressBar[] ultraSkillBar { get { return _ultraSkillBar; } }
    public SkillButtonLayout[] ultraSkillBtn { get { return _ultraSkillBtn; } }
    public UIButton[] unitCreatorBtn { get { return _unitCreatorBtn; } }
    public UIProgressBar[] unitCreatorBar { get { return _unitCreatorBar; } }
    public Animator[] unitAvailableAnim { get { return _unitAvailableAnim; } }
}
