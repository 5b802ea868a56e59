using System;

/// <summary>
/// Settings of a PercentArmor: the percent (0..100) of each typed damage it stops at power 1.
/// </summary>
[Serializable]
public class PercentArmorModel : ArmorModel
{
	public float defDmg1;
	public float defDmg2;
	public float defDmg3;
	public float defDmg4;

	public float defOnPowerLinearK = 0.5f; // how strong defence depends on the armor's power
}
