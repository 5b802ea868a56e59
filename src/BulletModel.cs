using System;

/// <summary>
/// Settings of a Bullet: damage at power 1 (dmg1..dmg4 typed, reduced by armor; dmg5 straight to
/// health, negative heals) and flight.
/// </summary>
[Serializable]
public class BulletModel : MVVMUtils.IModel
{
	public float dmg1;
	public float dmg2;
	public float dmg3;
	public float dmg4;
	public float dmg5;

	public float speed; // world units per second; 0 hits the target at once
	public float hitRadius = 0.3f; // a free bullet hits an enemy this close
	public float lifeTime = 3f; // a free bullet (no target) vanishes after it; 0 or less: never

	public Bullet.Damage getDamage(float power)
	{
		return new Bullet.Damage(dmg1 * power, dmg2 * power, dmg3 * power, dmg4 * power, dmg5 * power);
	}
}
