using System;

using UnityEngine;

/// <summary>
/// Base of weapons: fires at a unit and tells listeners about each shot.
/// </summary>
public abstract class Weapon : UpgradableModule
{
	/// <summary>
	/// A shot; targetUnit is null for a shot fired in a direction.
	/// </summary>
	public class FireEventArgs : EventArgs
	{
		public FireEventArgs()
		{
		}

		public FireEventArgs(Unit targetUnit)
		{
			this.targetUnit = targetUnit;
		}

		public Unit targetUnit { get; private set; }
	}

	#region title=Publiс interfaces.
	#region title=Events.
	public virtual event EventHandler<FireEventArgs> fireEventHandler;
	#endregion

	#region title=Getters/Setters.
	/// <summary>
	/// The unit last fired at.
	/// </summary>
	public Unit lastTarget { get; protected set; }

	public abstract bool isReady { get; }

	/// <summary>
	/// The owner's group, or the one set for a weapon without an owner (skills).
	/// </summary>
	public int groupId
	{
		get { return this.owner != null ? this.owner.groupId : this.myGroupBit; }
	}
	#endregion

	#region title=Methods.
	public abstract void fire(Unit target);

	public abstract bool inRadius(Unit target);

	/// <summary>
	/// How well a shot would land on target, 0..1.
	/// </summary>
	public abstract float calcWeaponPerfomance(Unit target);

	public void setMyGroupBit(int groupBit)
	{
		this.myGroupBit = groupBit;
	}
	#endregion
	#endregion

	#region title=Protected methods.
	protected void raiseFireEvent(Unit target)
	{
		if (this.fireEventHandler != null)
		{
			this.fireEventHandler(this, new FireEventArgs(target));
		}
	}
	#endregion

	private int myGroupBit;
}
