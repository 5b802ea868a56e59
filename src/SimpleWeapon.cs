using ModestTree.Zenject;

using MVVMUtils;

using UnityEngine;

/// <summary>
/// Fires one bullet at a target within radius, once per cooldown. Bullet power follows the
/// weapon's power and the owner's buffs.
/// </summary>
public class SimpleWeapon : Weapon
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override IModel model
	{
		set
		{
			base.model = value;
			this.simpleWeaponModel = (SimpleWeaponModel)value;
			this.radius = this.simpleWeaponModel.radius;
			this.cooldown = this.simpleWeaponModel.cooldown;
			this.updateBulletPower();
		}
	}

	public SimpleWeaponModel simpleWeaponModel { get; private set; }

	public float startBulletPower { get; protected set; }

	public float lastFireTime { get; protected set; } = float.NegativeInfinity;

	public float radius { get; protected set; }

	public float cooldown { get; protected set; }

	/// <summary>
	/// An inactive bullet kept under the weapon, showing what it shoots (debug overlays).
	/// </summary>
	public Bullet CachedBullet { get; protected set; }

	public override bool isReady
	{
		get { return Time.time >= this.lastFireTime + this.cooldown; }
	}
	#endregion

	#region title=Methods.
	public override void fire(Unit target)
	{
		if (!this.isReady || !this.inRadius(target))
		{
			return;
		}
		this.lastTarget = target;
		Bullet bullet = this.createBullet();
		bullet.run(this, target);
		this.lastFireTime = Time.time;
		this.raiseFireEvent(target);
	}

	public override bool inRadius(Unit target)
	{
		if (target == null || target.IsDead)
		{
			return false;
		}
		return target.sqrDistance2D(this.transform.position) <= this.radius * this.radius;
	}

	/// <summary>
	/// The share of the bullet's typed damage that gets through the target's armor (1 without
	/// armor or typed damage).
	/// </summary>
	public override float calcWeaponPerfomance(Unit target)
	{
		if (target == null || target.armor == null || this.simpleWeaponModel == null || this.simpleWeaponModel.bulletModel == null)
		{
			return 1f;
		}
		Bullet.Damage raw = this.simpleWeaponModel.bulletModel.getDamage(this.startBulletPower);
		float rawTyped = raw.dmg1 + raw.dmg2 + raw.dmg3 + raw.dmg4;
		if (rawTyped <= 0f)
		{
			return 1f;
		}
		Bullet.Damage got = target.armor.reduce(raw);
		return Mathf.Clamp01((got.dmg1 + got.dmg2 + got.dmg3 + got.dmg4) / rawTyped);
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	protected virtual void Start()
	{
		this.CachedBullet = this.makeBullet();
		this.CachedBullet.power = this.startBulletPower;
		this.CachedBullet.transform.parent = this.transform;
		this.CachedBullet.transform.localPosition = Vector3.zero;
		this.CachedBullet.gameObject.SetActive(false);
	}

	protected override void onChangePower(float prevPower)
	{
		base.onChangePower(prevPower);
		this.updateBulletPower();
	}

	/// <summary>
	/// A bullet of the model at the weapon, powered by the weapon and the owner's buffs.
	/// </summary>
	protected Bullet createBullet()
	{
		Bullet bullet = this.makeBullet();
		bullet.power = this.startBulletPower * (this.owner != null ? this.owner.damageMultiplier : 1f);
		bullet.transform.position = this.transform.position;
		return bullet;
	}

	private Bullet makeBullet()
	{
		if (this.bulletFactory != null)
		{
			return this.bulletFactory.create(this.simpleWeaponModel.bulletModel);
		}
		// Without a bound bullet factory the bullet is made directly.
		Bullet bullet = new GameObject("Bullet").AddComponent<Bullet>();
		bullet.model = this.simpleWeaponModel.bulletModel;
		return bullet;
	}

	private void updateBulletPower()
	{
		if (this.simpleWeaponModel == null)
		{
			return;
		}
		this.startBulletPower = effectOnPowerLinear(this.power, this.simpleWeaponModel.startBulletPower, this.simpleWeaponModel.bulletPowerOnPowerLinearK);
		if (this.CachedBullet != null)
		{
			this.CachedBullet.power = this.startBulletPower;
		}
	}
	#endregion

	#region title=Protected & private fields.
	[Inject]
	protected IModelViewFactoryController<Bullet> bulletFactory;
	#endregion
}
