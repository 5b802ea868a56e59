using System.Collections.Generic;

using Assets.scripts.inGame.units.UnitSets;

using ModestTree.Zenject;

using UnityEngine;

/// <summary>
/// Finds the nearest living enemy within reach. Units parked under the field hidden from rivals
/// are never found.
/// </summary>
public class AimFinder : UpgradableModule
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override MVVMUtils.IModel model
	{
		set
		{
			base.model = value;
			this.aimFinderModel = (AimFinderModel)value;
		}
	}

	public AimFinderModel aimFinderModel { get; private set; }

	/// <summary>
	/// Reach; 0 or less is unlimited.
	/// </summary>
	public float radius
	{
		get { return this.aimFinderModel != null ? this.aimFinderModel.radius : 0f; }
	}
	#endregion

	#region title=Methods.
	/// <summary>
	/// The aim of the owner from where it stands.
	/// </summary>
	public Unit findAim()
	{
		return this.owner != null ? this.findAim(this.owner.transform.position, this.owner.groupId) : null;
	}

	/// <summary>
	/// The nearest visible living enemy of groupBit within reach of from, or null.
	/// </summary>
	public Unit findAim(Vector3 from, int groupBit)
	{
		Unit aim = null;
		float bestSqr = float.MaxValue;
		foreach (Unit unit in this.findAims(from, groupBit))
		{
			float sqr = sqrDistance2D(from, unit.transform.position);
			if (sqr < bestSqr)
			{
				bestSqr = sqr;
				aim = unit;
			}
		}
		return aim;
	}

	/// <summary>
	/// Every visible living enemy of groupBit within reach of from.
	/// </summary>
	public List<Unit> findAims(Vector3 from, int groupBit)
	{
		var aims = new List<Unit>();
		float r = this.radius;
		foreach (Unit unit in this.units)
		{
			if (unit == null || unit.IsDead || (unit.groupId & groupBit) != 0)
			{
				continue;
			}
			if (this.unvisibleField != null && unit.transform.parent == this.unvisibleField)
			{
				continue;
			}
			if (r > 0f && sqrDistance2D(from, unit.transform.position) > r * r)
			{
				continue;
			}
			aims.Add(unit);
		}
		return aims;
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private IEnumerable<Unit> units
	{
		get { return this.unitSet != null ? this.unitSet.units : Unit.LiveUnits; }
	}

	private static float sqrDistance2D(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		return dx * dx + dy * dy;
	}
	#endregion

	#region title=Protected & private fields.
	[Inject]
	private IUnitSet unitSet;

	[Inject(InGameConstants.UnitFieldMarker.unvisibleField)]
	private Transform unvisibleField;
	#endregion
}
