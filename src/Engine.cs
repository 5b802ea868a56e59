using Assets.scripts.inGame.units.UnitSets;

using ModestTree.Zenject;

using UnityEngine;

/// <summary>
/// Moves its unit on transforms: toward the aim if there is one, else along x toward the nearest
/// enemy base. Does nothing while deactivated.
/// </summary>
public class Engine : UpgradableModule
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override MVVMUtils.IModel model
	{
		set
		{
			base.model = value;
			this.engineModel = (EngineModel)value;
		}
	}

	public EngineModel engineModel { get; private set; }

	public bool IsDeactivated { get; set; }

	/// <summary>
	/// World units per second, from power and the owner's buffs.
	/// </summary>
	public float speed
	{
		get
		{
			if (this.engineModel == null)
			{
				return 0f;
			}
			float k = this.owner != null ? this.owner.speedMultiplier : 1f;
			return effectOnPowerLinear(this.power, this.engineModel.speed, this.engineModel.speedOnPowerLinearK) * k;
		}
	}
	#endregion

	#region title=Methods.
	/// <summary>
	/// One frame's step of the owner.
	/// </summary>
	public void move(Unit aim)
	{
		if (this.IsDeactivated || this.owner == null)
		{
			return;
		}
		Transform unitTransform = this.owner.transform;
		Vector3 pos = unitTransform.position;
		float step = this.speed * Time.deltaTime;
		if (aim != null)
		{
			Vector3 aimPos = aim.transform.position;
			Vector2 next = Vector2.MoveTowards(new Vector2(pos.x, pos.y), new Vector2(aimPos.x, aimPos.y), step);
			unitTransform.position = new Vector3(next.x, next.y, pos.z);
			return;
		}
		BaseUnit enemyBase = this.findEnemyBase();
		if (enemyBase != null)
		{
			unitTransform.position = new Vector3(Mathf.MoveTowards(pos.x, enemyBase.transform.position.x, step), pos.y, pos.z);
		}
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private BaseUnit findEnemyBase()
	{
		BaseUnit found = null;
		float best = float.MaxValue;
		foreach (Unit unit in Unit.unitsOf(this.unitSet))
		{
			BaseUnit baseUnit = unit as BaseUnit;
			if (baseUnit == null || baseUnit.IsDead || !this.owner.isEnemyOf(baseUnit))
			{
				continue;
			}
			float distance = Mathf.Abs(baseUnit.transform.position.x - this.owner.transform.position.x);
			if (distance < best)
			{
				best = distance;
				found = baseUnit;
			}
		}
		return found;
	}
	#endregion

	#region title=Protected & private fields.
	[Inject]
	private IUnitSet unitSet;
	#endregion
}
