using System;
using System.Collections.Generic;

using Assets.scripts.inGame.units.UnitSets;

using MVVMUtils;

using UnityEngine;

/// <summary>
/// A fighting unit: holds health, power and its modules (brain, engine, aim finder, armor,
/// weapon), takes damage through its armor and dies once. Subclasses must not rely on an Awake
/// here (UnitAssistant declares its own private Awake).
/// </summary>
public class Unit : MonoBehaviour, IModelView
{
	#region title=Publiс interfaces.
	#region title=Events.
	public event Action<Unit> Destroyed;
	public event Action<Unit, int> HealthChanged;
	public event Action<Unit, Buff> BuffAdded;
	public event Action<Unit, Buff> BuffRemoved;
	public event Action<Unit> EnrageChanged;
	public event Action<Unit, Bullet, Bullet.Damage> GotDamage;
	#endregion

	#region title=Getters/Setters.
	/// <summary>
	/// Every started unit that has not died yet (the registry modules fall back on when no unit
	/// set is injected).
	/// </summary>
	public static IEnumerable<Unit> LiveUnits
	{
		get
		{
			liveUnits.RemoveAll(unit => unit == null);
			return liveUnits;
		}
	}

	public virtual IModel model
	{
		get { return this.unitModel; }
		set
		{
			this.unitModel = (UnitModel)value;
			this.updateStartHealth();
		}
	}

	public UnitModel unitModel { get; private set; }

	/// <summary>
	/// Upgrade level, 1 by default; a change re-derives module powers and start health.
	/// </summary>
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

	/// <summary>
	/// Group bit mask: units whose masks share no bit are enemies.
	/// </summary>
	public int groupId { get; private set; }

	public Brain brain { get; set; }
	public Engine engine { get; set; }
	public AimFinder aimFinder { get; set; }
	public Armor armor { get; set; }
	public Weapon weapon { get; set; }

	public List<Buff> Buffs
	{
		get { return this.buffs; }
	}

	public int health { get; private set; }
	public int startHealth { get; private set; }

	public Unit lastAim { get; set; }

	public bool IsDead { get; private set; }

	public bool IsEnrage { get; private set; }

	/// <summary>
	/// Set by a view that plays a death animation first and calls ApplayDestroy itself.
	/// </summary>
	public bool DestroyAwaiting { get; set; }

	/// <summary>
	/// Products of the active buffs' multipliers.
	/// </summary>
	public float speedMultiplier
	{
		get
		{
			float k = 1f;
			this.buffs.ForEach(buff => k *= buff.buffModel.speedMultiplier);
			return k;
		}
	}

	public float damageMultiplier
	{
		get
		{
			float k = 1f;
			this.buffs.ForEach(buff => k *= buff.buffModel.damageMultiplier);
			return k;
		}
	}

	public float incomingDamageMultiplier
	{
		get
		{
			float k = 1f;
			this.buffs.ForEach(buff => k *= buff.buffModel.incomingDamageMultiplier);
			return k;
		}
	}
	#endregion

	#region title=Methods.
	public void setMyGroupBit(int groupBit)
	{
		this.groupId = groupBit;
	}

	public bool isEnemyOf(Unit other)
	{
		return (this.groupId & other.groupId) == 0;
	}

	/// <summary>
	/// The units of the set, or every live unit where no set is injected.
	/// </summary>
	public static IEnumerable<Unit> unitsOf(IUnitSet unitSet)
	{
		return unitSet != null ? unitSet.units : LiveUnits;
	}

	/// <summary>
	/// Squared distance from this unit to point on the x-y plane.
	/// </summary>
	public float sqrDistance2D(Vector3 point)
	{
		float dx = this.transform.position.x - point.x;
		float dy = this.transform.position.y - point.y;
		return dx * dx + dy * dy;
	}

	/// <summary>
	/// Puts the buff on this unit (as a child) until it expires.
	/// </summary>
	public void setBuff(Buff buff)
	{
		if (buff == null)
		{
			return;
		}
		buff.transform.parent = this.transform;
		buff.transform.localPosition = Vector3.zero;
		this.buffs.Add(buff);
		buff.attach(this);
		if (this.BuffAdded != null)
		{
			this.BuffAdded(this, buff);
		}
		this.updateEnrage();
	}

	public void removeBuff(Buff buff)
	{
		if (!this.buffs.Remove(buff))
		{
			return;
		}
		if (this.BuffRemoved != null)
		{
			this.BuffRemoved(this, buff);
		}
		this.updateEnrage();
	}

	/// <summary>
	/// Typed damage goes through the armor and the buffs, healthDmg straight to health; a negative
	/// total heals up to the start health. Ignored once dead; bullet may be null.
	/// </summary>
	public void damage(Bullet bullet, Bullet.Damage dmg)
	{
		if (this.IsDead || dmg == null)
		{
			return;
		}
		Bullet.Damage got = this.armor != null ? this.armor.reduce(dmg) : dmg;
		float typed = (got.dmg1 + got.dmg2 + got.dmg3 + got.dmg4) * this.incomingDamageMultiplier;
		int loss = Mathf.RoundToInt(typed + got.healthDmg);
		int prevHealth = this.health;
		int newHealth = prevHealth - loss;
		if (loss < 0)
		{
			newHealth = Mathf.Min(newHealth, Mathf.Max(prevHealth, this.startHealth));
		}
		this.health = newHealth;
		if (this.health != prevHealth && this.HealthChanged != null)
		{
			this.HealthChanged(this, prevHealth);
		}
		if (this.GotDamage != null)
		{
			this.GotDamage(this, bullet, got);
		}
		if (this.health <= 0)
		{
			this.die();
		}
	}

	/// <summary>
	/// Removes the dead unit from the scene (a view calls it after its death animation).
	/// </summary>
	public virtual void ApplayDestroy()
	{
		if (this.destroyApplied)
		{
			return;
		}
		this.destroyApplied = true;
		Destroy(this.gameObject);
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	protected virtual void Start()
	{
		if (!liveUnits.Contains(this))
		{
			liveUnits.Add(this);
		}
		this.initModule(this.brain);
		this.initModule(this.engine);
		this.initModule(this.aimFinder);
		this.initModule(this.armor);
		this.initModule(this.weapon);

		// Damage taken between creation and Start (a lesson's weakened units) is kept.
		int lost = this.startHealth - this.health;
		this.updateStartHealth();
		this.health = this.startHealth - lost;
		this.isStarted = true;

		this._Start();
	}

	/// <summary>
	/// Per-spawn initialisation, after the modules are ready.
	/// </summary>
	protected virtual void _Start()
	{
		this.IsDead = false;
		this.DestroyAwaiting = false;
		this.updateEnrage();
	}

	protected virtual void Update()
	{
		if (this.IsDead || this.brain == null)
		{
			return;
		}
		this.brain.decide();
	}

	protected virtual void onChangePower(float prevPower)
	{
		if (this.unitModel == null)
		{
			return;
		}
		if (this.armor != null)
		{
			this.armor.power = this.unitModel.armorPowerOnPower(this.power, prevPower, this.armor.power);
		}
		if (this.engine != null)
		{
			this.engine.power = this.unitModel.enginePowerOnPower(this.power, prevPower, this.engine.power);
		}
		if (this.weapon != null)
		{
			this.weapon.power = this.unitModel.weaponPowerOnPower(this.power, prevPower, this.weapon.power);
		}
		this.updateStartHealth();
	}

	private void initModule(UpgradableModule module)
	{
		if (module != null)
		{
			module.init(this);
		}
	}

	/// <summary>
	/// Start health from the model and power; a started unit keeps its share of health.
	/// </summary>
	private void updateStartHealth()
	{
		if (this.unitModel == null)
		{
			return;
		}
		int prevStartHealth = this.startHealth;
		this.startHealth = Mathf.RoundToInt(this.unitModel.startHealthOnPower(this.power));
		if (!this.isStarted)
		{
			this.health = this.startHealth;
			return;
		}
		if (this.IsDead || prevStartHealth <= 0 || prevStartHealth == this.startHealth)
		{
			return;
		}
		int prevHealth = this.health;
		this.health = Mathf.Max(1, Mathf.RoundToInt((float)this.health * this.startHealth / prevStartHealth));
		if (this.health != prevHealth && this.HealthChanged != null)
		{
			this.HealthChanged(this, prevHealth);
		}
	}

	private void updateEnrage()
	{
		bool isEnrage = this.buffs.Exists(buff => buff != null && buff.buffModel.isEnrage);
		if (isEnrage == this.IsEnrage)
		{
			return;
		}
		this.IsEnrage = isEnrage;
		if (this.EnrageChanged != null)
		{
			this.EnrageChanged(this);
		}
	}

	private void die()
	{
		this.IsDead = true;
		liveUnits.Remove(this);
		if (this.Destroyed != null)
		{
			this.Destroyed(this);
		}
		// No view took over the destruction.
		if (!this.DestroyAwaiting)
		{
			this.ApplayDestroy();
		}
	}

	private void OnDestroy()
	{
		liveUnits.Remove(this);
	}
	#endregion

	#region title=Protected & private fields.
	private static readonly List<Unit> liveUnits = new List<Unit>();

	private readonly List<Buff> buffs = new List<Buff>();

	private bool isStarted;

	private bool destroyApplied;
	#endregion
}
