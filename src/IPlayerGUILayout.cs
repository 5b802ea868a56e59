/*
 * Per-player GUI references: a UI root, skill slot positions, and arrays of ultra-skill bars and
 * buttons, unit-creator buttons and bars, and unit-available animators.
 */
using UnityEngine;

public interface IPlayerGUILayout
{
    Transform uiRoot { get; }
    Transform[] skillSlotPos               { get; }

    UIProgressBar[]             ultraSkillBar               { get; }
    SkillButtonLayout[]         ultraSkillBtn               { get; }
    UIButton[]                  unitCreatorBtn              { get; }
    UIProgressBar[]             unitCreatorBar              { get; }

    Animator[]                  unitAvailableAnim           { get; }
}
