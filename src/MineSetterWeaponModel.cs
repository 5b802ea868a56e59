/*
 * Serializable settings for the mine weapon: spread radius, base mine count, and how the count
 * scales with power.
 */
using System;

[Serializable]
public class MineSetterWeaponModel : SimpleWeaponModel
{
	#region exportFields

	public float radiusSetting  = 1.0f;
    public int mineCount = 5;
    public float mineCountOnPowerLinearK = 0.7f;

	#endregion

	public System.Func<float, float> mineCountOnPower
	{
		get
		{
			// Each access builds a fresh function that passes power, the base count and the linear
			// factor to the shared upgrade formula.
			return (power) => UpgradableModule.effectOnPowerLinear(power, mineCount, mineCountOnPowerLinearK);
		}
	}
}
