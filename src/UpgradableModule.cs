using MVVMUtils;

using UnityEngine;

/// <summary>
/// Base of a unit's modules: a model, an owner and a power (upgrade level, 1 = base) from which
/// the module derives its numbers; also the rules by which values and powers follow a power.
/// </summary>
public abstract class UpgradableModule : MonoBehaviour, IModelView
{
	#region title=Publiс interfaces.
	#region title=Static methods.
	/// <summary>
	/// The value grows linearly with power with slope k relative to the base: power 1 gives
	/// baseValue, power 3 with k 0.5 gives twice baseValue; a negative k shrinks it (shorter
	/// cooldowns), never below zero.
	/// </summary>
	public static float effectOnPowerLinear(float power, float baseValue, float k)
	{
		return Mathf.Max(0f, baseValue * (1f + k * (power - 1f)));
	}

	/// <summary>
	/// A module's power changes by k times the change of its owner's power: owner 1 → 3 with k
	/// 0.5 adds 1 to the module.
	/// </summary>
	public static float powerOnPowerAdditive(float newOwnerPower, float prevOwnerPower, float moduleCurrentPower, float k)
	{
		return moduleCurrentPower + k * (newOwnerPower - prevOwnerPower);
	}
	#endregion

	#region title=Getters/Setters.
	public virtual IModel model { get; set; }

	public float power
	{
		get { return this._power; }
		set
		{
			if (value == this._power)
			{
				return;
			}
			float prevPower = this._power;
			this._power = value;
			this.onChangePower(prevPower);
		}
	}
	private float _power = 1f;

	public Unit owner { get; private set; }
	#endregion

	#region title=Methods.
	public void init(Unit owner)
	{
		this.owner = owner;
	}
	#endregion
	#endregion

	#region title=Protected methods.
	/// <summary>
	/// Hook for modules whose numbers depend on power.
	/// </summary>
	protected virtual void onChangePower(float prevPower)
	{
	}
	#endregion
}
