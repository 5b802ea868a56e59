using System;

using UnityEngine;

/// <summary>
/// The pet's range weapon: shoots along startBulletForce (or at a target) and warms with every
/// shot; at full heat it is blocked until it has cooled down completely. Cooling starts
/// RestoringDelay s after the last shot and takes RestoringTime s from full heat.
/// </summary>
public class AssistantWeapon : SimpleWeapon
{
	#region title=Publiс interfaces.
	#region title=Events.
	/// <summary>
	/// Raised on every change of Warming, with the previous value.
	/// </summary>
	public event Action<AssistantWeapon, float> WarmingChanged;
	#endregion

	#region title=Getters/Setters.
	public override MVVMUtils.IModel model
	{
		set
		{
			base.model = value;
			this.assistantWeaponModel = (AssistantWeaponModel)value;
			this.RestoringDelay = this.assistantWeaponModel.RestoringDelay;
			this.RestoringTime = this.assistantWeaponModel.RestoringTime;
		}
	}

	public AssistantWeaponModel assistantWeaponModel { get; private set; }

	/// <summary>
	/// Velocity of the next free shot (world units per second).
	/// </summary>
	public Vector3 startBulletForce { get; set; }

	/// <summary>
	/// Heat, 0..1.
	/// </summary>
	public float Warming { get; private set; }

	public float RestoringDelay { get; set; }

	public float RestoringTime { get; set; }

	public override bool isReady
	{
		get { return base.isReady && !this.isOverheated; }
	}
	#endregion

	#region title=Methods.
	/// <summary>
	/// With a target, a shot at it as a SimpleWeapon; with null, a bullet along startBulletForce
	/// that hits the first enemy on its way.
	/// </summary>
	public override void fire(Unit target)
	{
		if (!this.isReady)
		{
			return;
		}
		if (target != null)
		{
			float prevFireTime = this.lastFireTime;
			base.fire(target);
			if (this.lastFireTime != prevFireTime)
			{
				this.warm();
			}
			return;
		}
		Bullet bullet = this.createBullet();
		bullet.run(this, this.startBulletForce);
		this.lastFireTime = Time.time;
		this.raiseFireEvent(null);
		this.warm();
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private void Update()
	{
		if (this.Warming <= 0f || Time.time < this.lastFireTime + this.RestoringDelay)
		{
			return;
		}
		float prevWarming = this.Warming;
		this.Warming = this.RestoringTime > 0f ? Mathf.Max(0f, this.Warming - Time.deltaTime / this.RestoringTime) : 0f;
		if (this.Warming <= 0f)
		{
			this.isOverheated = false;
		}
		this.raiseWarmingChanged(prevWarming);
	}

	private void warm()
	{
		float prevWarming = this.Warming;
		this.Warming = Mathf.Min(1f, this.Warming + this.assistantWeaponModel.warmingPerShot);
		if (this.Warming >= 1f)
		{
			this.isOverheated = true;
		}
		this.raiseWarmingChanged(prevWarming);
	}

	private void raiseWarmingChanged(float prevWarming)
	{
		if (this.Warming != prevWarming && this.WarmingChanged != null)
		{
			this.WarmingChanged(this, prevWarming);
		}
	}
	#endregion

	private bool isOverheated;
}
