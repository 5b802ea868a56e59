using UnityEngine;

/// <summary>
/// HUD button of an ultra skill; the button object carries the UIEventTrigger the skill listens to.
/// </summary>
public class SkillButtonLayout : MonoBehaviour
{
    public UIButton button;
}
