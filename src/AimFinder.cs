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
	/// The nearest visible living enemy of the owner within reach, or null.
	/// </summary>
	public Unit findAim()
	{
		if (this.owner == null)
		{
			return null;
		}
		Vector3 from = this.owner.transform.position;
		float r = this.radius;
		Unit aim = null;
		float bestSqr = float.MaxValue;
		foreach (Unit unit in Unit.unitsOf(this.unitSet))
		{
			if (unit == null || unit.IsDead || !this.owner.isEnemyOf(unit))
			{
				continue;
			}
			if (this.unvisibleField != null && unit.transform.parent == this.unvisibleField)
			{
				continue;
			}
			float sqr = unit.sqrDistance2D(from);
			if ((r <= 0f || sqr <= r * r) && sqr < bestSqr)
			{
				bestSqr = sqr;
				aim = unit;
			}
		}
		return aim;
	}
	#endregion
	#endregion

	#region title=Protected & private fields.
	[Inject]
	private IUnitSet unitSet;

	[Inject(InGameConstants.UnitFieldMarker.unvisibleField)]
	private Transform unvisibleField;
	#endregion
}
