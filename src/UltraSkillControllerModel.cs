using System;

/// <summary>
/// The ultra skill charges with the health enemy units lose; at targetSumDmg it is ready and
/// strikes every enemy unit (bases excepted) with damage, which grows with power.
/// </summary>
[Serializable]
public class UltraSkillControllerModel : SkillModel
{
    public float targetSumDmg = 300f;
    public float damage = 100f;
    public float damageOnPowerLinearK = 0.1f;
}
