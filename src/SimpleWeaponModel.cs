using System;

/// <summary>
/// Settings of a SimpleWeapon: one bullet per shot at a target within radius, every cooldown
/// seconds.
/// </summary>
[Serializable]
public class SimpleWeaponModel : WeaponModel
{
	public float radius = 1f;
	public float cooldown = 1f;
	public BulletModel bulletModel;

	public float startBulletPower = 1f;
	public float bulletPowerOnPowerLinearK = 1f; // how strong bullets depend on the weapon's power
}
