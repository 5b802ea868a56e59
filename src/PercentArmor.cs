/*
 * The four defence percents are recomputed whenever the model is set or power changes, and reduce
 * applies them as multipliers to an incoming Bullet.Damage.
 */
using UnityEngine;

/// <summary>
/// Stops a percent of each typed damage (dmg1..dmg4); healthDmg passes untouched. The percents
/// grow with power, up to 100.
/// </summary>
public class PercentArmor : Armor
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override MVVMUtils.IModel model
	{
		set
		{
			base.model = value;
			// A model of any type other than PercentArmorModel makes this cast throw.
			this.percentArmorModel = (PercentArmorModel)value;
			this.updateDefence();
		}
	}

	public PercentArmorModel percentArmorModel { get; private set; }

	public float defDmg1 { get; private set; }
	public float defDmg2 { get; private set; }
	public float defDmg3 { get; private set; }
	public float defDmg4 { get; private set; }
	#endregion

	#region title=Methods.
	public override Bullet.Damage reduce(Bullet.Damage dmg)
	{
		// Example: a defDmg1 of 25 turns a dmg1 of 100 into 100 × 0.75 = 75, and a defDmg1 of 100
		// blocks it fully.
		return new Bullet.Damage(
			dmg.dmg1 * (1f - this.defDmg1 / 100f),
			dmg.dmg2 * (1f - this.defDmg2 / 100f),
			dmg.dmg3 * (1f - this.defDmg3 / 100f),
			dmg.dmg4 * (1f - this.defDmg4 / 100f),
			dmg.healthDmg);
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	protected override void onChangePower(float prevPower)
	{
		base.onChangePower(prevPower);
		this.updateDefence();
	}

	private void updateDefence()
	{
		// Until a model is set, power changes leave every percent at 0, so reduce lets damage
		// through unchanged.
		if (this.percentArmorModel == null)
		{
			return;
		}
		this.defDmg1 = this.defOnPower(this.percentArmorModel.defDmg1);
		this.defDmg2 = this.defOnPower(this.percentArmorModel.defDmg2);
		this.defDmg3 = this.defOnPower(this.percentArmorModel.defDmg3);
		this.defDmg4 = this.defOnPower(this.percentArmorModel.defDmg4);
	}

	private float defOnPower(float def)
	{
		// The clamp keeps each percent within 0..100, so the multiplier in reduce stays between 0
		// and 1 and never raises damage or flips its sign.
		return Mathf.Clamp(effectOnPowerLinear(this.power, def, this.percentArmorModel.defOnPowerLinearK), 0f, 100f);
	}
	#endregion
}
