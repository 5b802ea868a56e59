/*
 * Weapon that scatters a cluster of mines around a target point instead of shooting one bullet.
 * The model setter copies the spread radius and mine count from a MineSetterWeaponModel. Power
 * changes recompute the count through that model. Each fire call spawns every mine from the
 * model's bullet, places it at a random offset, runs it, then stamps the fire time and raises the
 * fire event.
 */
using System;
using UnityEngine;

public class MineSetterWeapon : SimpleWeapon
{
	#region typedefs

	#endregion

	#region fields

	#endregion

	#region propertyes

	public override event EventHandler<FireEventArgs> fireEventHandler;

	public override MVVMUtils.IModel model 
	{
		set 
		{
			base.model = value;

			// Any model other than a MineSetterWeaponModel makes this cast throw. The model must
			// be set before power changes or firing, since both read this property.
			mineSetterWeaponModel = (MineSetterWeaponModel)value;

			radiusSetting = mineSetterWeaponModel.radiusSetting;
			mineCount = mineSetterWeaponModel.mineCount;
		}
	}

    public MineSetterWeaponModel mineSetterWeaponModel { get; private set; }
    public float radiusSetting { get; private set; }
    public int mineCount { get; private set; }

	#endregion

	#region methods

	protected override void onChangePower(float prevPower)
	{
		base.onChangePower(prevPower);
		// The model's curve can return a fractional count, so it is rounded. For example, 4.6
		// gives 5 mines.
		mineCount = (int)Mathf.Round(mineSetterWeaponModel.mineCountOnPower(power));
	}

	public void fire(Vector2 dst)
	{
		for (int i = 0; i < mineCount; ++i)
		{
			// The Vector2 target becomes a Vector3 with z = 0.
			Vector3 dstMineInRadius = dst;
			float mineAngle = UnityEngine.Random.value * 360.0f;
			// The distance from the centre is uniform between 0 and radiusSetting.
			float mineRadius = UnityEngine.Random.value * radiusSetting;
			// A random angle in degrees becomes a unit direction. For example, 90 degrees gives
			// (0, 1, 0). A length of 0.5 then moves the mine to dst + (0, 0.5).
			Vector3 mineOffset = new Vector3(Mathf.Cos(mineAngle * Mathf.Deg2Rad), Mathf.Sin(mineAngle * Mathf.Deg2Rad)); //new directions of mines
			mineOffset *= mineRadius; //vector length = mine radius
			dstMineInRadius += mineOffset;

			Bullet bullet = bulletFactory.create(mineSetterWeaponModel.bulletModel); //create new mine
			// Every mine starts with the weapon's starting bullet power, whatever the mine count.
			bullet.power = startBulletPower;
			bullet.transform.position = dstMineInRadius;

			// All mines are handed the weapon's last target rather than a target of their own.
			bullet.run(this, lastTarget);
		}

		lastFireTime = Time.time;

		if (fireEventHandler != null)
			fireEventHandler(this, new FireEventArgs());
	}

	/// <summary>
	/// Tests against the base weapon's radius, not the mine spread radius.
	/// </summary>
	public bool inRadius(Vector2 dst)
	{
		return Vector2.Distance(this.transform.position, dst) <= radius;
	}

	#endregion
}
