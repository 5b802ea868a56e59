/*
 * Serializable unit settings edited in the inspector: health, view type, module settings, physics
 * and start buffs. It also supplies functions that scale health and module power with upgrade
 * power, using the linear coefficients at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitModel : MVVMUtils.IModel
{
	#region title=Getters/setters.
	/// <summary>
	/// Each getter returns a new delegate that captures this model, so startHealth and the
	/// coefficients are read when the delegate is called, not when it is obtained.
	/// </summary>
	public Func<float, float> startHealthOnPower { get { return(power) => UpgradableModule.effectOnPowerLinear(power, startHealth, startHealthOnPowerLinearK); } }
	
	public Func<float, float, float, float> armorPowerOnPower 
	{get { return (aPower, prevPower, subPower) => UpgradableModule.powerOnPowerAdditive(aPower, prevPower, subPower, armorPowerOnPowerLinearK); } }
	
	public Func<float, float, float, float> enginePowerOnPower
	{get { return (aPower, prevPower, subPower) => UpgradableModule.powerOnPowerAdditive(aPower, prevPower, subPower, enginePowerOnPowerLinearK); } }
	
	public Func<float, float, float, float> weaponPowerOnPower 
	{get { return (aPower, prevPower, subPower) => UpgradableModule.powerOnPowerAdditive(aPower, prevPower, subPower, weaponPowerOnPowerLinearK); } }
	#endregion getters/setters
	
	#region title=Inspector fields.
	//Common
	[Header("Common")]
	public int startHealth;
	public string unitViewType;
	
	//backlinks to settings in scene
	[Header("Modules")]
	public AimFinderModel aimFinderSettings;
	
	public ArmorModel armorSettings;
	public EngineModel engineSettings;
	public WeaponModel weaponSettings;
	public BrainModel brainSettings;
	
	//Physics
	[Header("Physics")]
	public float mass;
	/// <summary>
	/// When true, UnitFactory sets the radius of every CircleCollider2D on the unit to
	/// circleColliderR.
	/// </summary>
	public bool overrideCircleCollider;
	public float circleColliderR;
	
	public PhysicsMaterial2D physicsMaterial;
	
	//Start buffs
	[Header("Start buffs")]
	public List<BuffModel> startBuffs;
	#endregion		
		
	[Header("XOnPower")]
	public float startHealthOnPowerLinearK = 0.3f;  // how strong health depend on upgrade
	public float armorPowerOnPowerLinearK = 0.3f; // how strong armor power depend upgrade
	public float enginePowerOnPowerLinearK = 0.1f; // how quickly engine work better after upgrade
	public float weaponPowerOnPowerLinearK = 0.5f; // how strong weapon power depend on upgrade
}
