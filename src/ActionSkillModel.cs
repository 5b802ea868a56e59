/*
 * Holds a base cooldown and a linear power coefficient, which UpgradableModule.effectOnPowerLinear
 * combines into a power-to-cooldown function.
 */
using System;
using UnityEngine;

public class ActionSkillModel : SkillModel
{
    public float cooldown;
    public float cooldownOnPowerLinearK = -0.1f;

    public Func<float, float> cooldownOnPower { get { return (power) => UpgradableModule.effectOnPowerLinear(power, cooldown, cooldownOnPowerLinearK); } }
}
