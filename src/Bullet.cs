using MVVMUtils;

using UnityEngine;

/// <summary>
/// A shot on transforms: flies to its target (or hits at once at speed 0) and damages it, or,
/// fired without a target, flies with a velocity (zero for a mine) and hits the first enemy within
/// its hit radius until its life time ends.
/// </summary>
public class Bullet : MonoBehaviour, IModelView
{
	/// <summary>
	/// Damage: dmg1..dmg4 typed (reduced by armor), healthDmg straight to health (negative heals).
	/// </summary>
	public class Damage
	{
		public Damage(float dmg1, float dmg2, float dmg3, float dmg4, float healthDmg)
		{
			this.dmg1 = dmg1;
			this.dmg2 = dmg2;
			this.dmg3 = dmg3;
			this.dmg4 = dmg4;
			this.healthDmg = healthDmg;
		}

		public float dmg1;
		public float dmg2;
		public float dmg3;
		public float dmg4;
		public float healthDmg;
	}

	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public virtual IModel model
	{
		get { return this.bulletModel; }
		set { this.bulletModel = (BulletModel)value; }
	}

	public BulletModel bulletModel { get; private set; }

	public float power { get; set; } = 1f;

	public float dmg1 { get { return this.bulletModel.dmg1 * this.power; } }
	public float dmg2 { get { return this.bulletModel.dmg2 * this.power; } }
	public float dmg3 { get { return this.bulletModel.dmg3 * this.power; } }
	public float dmg4 { get { return this.bulletModel.dmg4 * this.power; } }
	public float dmg5 { get { return this.bulletModel.dmg5 * this.power; } }

	public Damage damage
	{
		get { return this.bulletModel.getDamage(this.power); }
	}

	public Weapon shooter { get; private set; }

	public Unit target { get; private set; }
	#endregion

	#region title=Methods.
	/// <summary>
	/// Flies to target and damages it; without a target, lies in wait as a mine.
	/// </summary>
	public void run(Weapon shooter, Unit target)
	{
		if (target == null)
		{
			this.run(shooter, Vector3.zero);
			return;
		}
		this.shooter = shooter;
		this.target = target;
		this.isRunning = true;
		if (this.bulletModel.speed <= 0f)
		{
			this.hit(target);
		}
	}

	/// <summary>
	/// Flies with the velocity and hits the first enemy of the shooter on its way.
	/// </summary>
	public void run(Weapon shooter, Vector3 velocity)
	{
		this.shooter = shooter;
		this.target = null;
		this.velocity = velocity;
		this.isFree = true;
		this.isRunning = true;
		this.runTime = Time.time;
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private void Update()
	{
		if (!this.isRunning)
		{
			return;
		}
		if (this.isFree)
		{
			this.updateFree();
			return;
		}
		if (this.target == null || this.target.IsDead)
		{
			this.vanish();
			return;
		}
		Vector3 pos = this.transform.position;
		Vector3 targetPos = this.target.transform.position;
		Vector2 next = Vector2.MoveTowards(new Vector2(pos.x, pos.y), new Vector2(targetPos.x, targetPos.y), this.bulletModel.speed * Time.deltaTime);
		this.transform.position = new Vector3(next.x, next.y, pos.z);
		if ((next - new Vector2(targetPos.x, targetPos.y)).sqrMagnitude <= 0.0001f)
		{
			this.hit(this.target);
		}
	}

	private void updateFree()
	{
		if (this.bulletModel.lifeTime > 0f && Time.time >= this.runTime + this.bulletModel.lifeTime)
		{
			this.vanish();
			return;
		}
		Vector3 from = this.transform.position;
		this.transform.position += this.velocity * Time.deltaTime;
		Vector3 pos = this.transform.position;
		int groupId = this.shooter != null ? this.shooter.groupId : 0;
		float hitRadiusSqr = this.bulletModel.hitRadius * this.bulletModel.hitRadius;
		Unit victim = null;
		foreach (Unit unit in Unit.LiveUnits)
		{
			// A pet parked on its arc is out of the fight.
			UnitAssistant assistant = unit as UnitAssistant;
			if (unit.IsDead || (unit.groupId & groupId) != 0 ||
				(assistant != null && assistant.controlType == UnitAssistant.ControlType.fixedPos))
			{
				continue;
			}
			// Measured to the whole path of this frame, so a fast bullet does not jump over a unit.
			if (sqrDistanceToPath(unit.transform.position, from, pos) <= hitRadiusSqr)
			{
				victim = unit;
				break;
			}
		}
		if (victim != null)
		{
			this.hit(victim);
		}
	}

	private static float sqrDistanceToPath(Vector3 point, Vector3 from, Vector3 to)
	{
		Vector2 p = new Vector2(point.x - from.x, point.y - from.y);
		Vector2 path = new Vector2(to.x - from.x, to.y - from.y);
		float lengthSqr = path.sqrMagnitude;
		float t = lengthSqr > 0f ? Mathf.Clamp01(Vector2.Dot(p, path) / lengthSqr) : 0f;
		return (p - path * t).sqrMagnitude;
	}

	private void hit(Unit unit)
	{
		this.isRunning = false;
		unit.damage(this, this.damage);
		this.vanish();
	}

	private void vanish()
	{
		this.isRunning = false;
		Destroy(this.gameObject);
	}
	#endregion

	#region title=Protected & private fields.
	private bool isRunning;

	private bool isFree;

	private Vector3 velocity;

	private float runTime;
	#endregion
}
