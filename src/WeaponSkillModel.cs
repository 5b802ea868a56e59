using System;

/// <summary>
/// A skill that fires its own weapon: units of the chosen side within targetRadius of the target
/// point (and within the weapon's radius) are shot. A MineSetterWeaponModel scatters mines at the point
/// instead.
/// </summary>
[Serializable]
public class WeaponSkillModel : ActionSkillModel
{
    public SimpleWeaponModel weaponModel;
    /// <summary>
    /// True for a heal: its bullets (negative healthDmg) go to the skill's own side.
    /// </summary>
    public bool targetsFriends;
    public float targetRadius = 1.5f;
}
