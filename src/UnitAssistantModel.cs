/*
 * Serializable settings for an assistant: range weapon, starting control mode, sight model, and
 * how range weapon power scales with unit power.
 */
using System;

using UnityEngine;

using ModelT = UnitAssistantModel;
using AssistantWeaponT = AssistantWeapon;

[Serializable]
public class UnitAssistantModel : UnitModel
{
	#region title=Getters/Setters.
	public Func<float, float, float, float> rangeWeaponPowerOnPower
	{
		// Each get builds a new delegate that reads rangeWeaponPowerOnPowerLinearK at call time,
		// so later changes to the coefficient still apply.
		get { return (aPower, prevPower, subPower) => UpgradableModule.powerOnPowerAdditive(aPower, prevPower, subPower, rangeWeaponPowerOnPowerLinearK); }
	}
	#endregion

	#region title=Range weapon.
	[Header("Range weapon")]
	public SimpleWeaponModel rangeWeaponModel;
	#endregion

	#region title=Controling.
	[Header("Controlling")]
	public UnitAssistant.ControlType startControlType;
	#endregion
	
	#region title=Sight.
	[Header("Sight")]
	public SightModel sightModel;
	#endregion
	
	#region title=Private Members.
	public float rangeWeaponPowerOnPowerLinearK = 1f; // how strong weapon power depend on upgrade
	#endregion
}
