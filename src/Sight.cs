using System;
using System.Collections.Generic;
using System.Linq;

using Assets.scripts.inGame.units.UnitSets;

using ModestTree.Zenject;

using MVVMUtils;

using UnityEngine;

/// <summary>
/// An aiming area: watches a circle (the model's center and radius) and, every frame, reports the
/// living enemies that have stayed in it for the capture time, nearest first, bases last.
/// </summary>
public class Sight : MonoBehaviour, IModelView
{
	public class OnSuccessCaptureEventArgs : EventArgs
	{
		public OnSuccessCaptureEventArgs(IEnumerable<Unit> unitsOnSight)
		{
			this.unitsOnSight = unitsOnSight;
		}

		public IEnumerable<Unit> unitsOnSight { get; private set; }
	}

	#region title=Publiс interfaces.
	#region title=Events.
	public event EventHandler<OnSuccessCaptureEventArgs> onSuccessCaptureEventHendler;

	/// <summary>
	/// Raised once when the sight goes (its provider listens).
	/// </summary>
	public event Action<Sight> destroyed;
	#endregion

	#region title=Getters/Setters.
	public virtual IModel model
	{
		get { return this.sightModel; }
		set
		{
			this.sightModel = (SightModel)value;
			this.transform.position = new Vector3(this.sightModel.center.x, this.sightModel.center.y, this.transform.position.z);
		}
	}

	public SightModel sightModel { get; private set; }

	/// <summary>
	/// The group the sight works for; units of other groups are its prey.
	/// </summary>
	public int groupId { get; private set; }
	#endregion

	#region title=Methods.
	public void setMyGroupBit(int groupBit)
	{
		this.groupId = groupBit;
	}

	/// <summary>
	/// Removes the sight and tells its provider.
	/// </summary>
	public void Destroy()
	{
		this.notifyDestroyed();
		UnityEngine.Object.Destroy(this.gameObject);
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private void Update()
	{
		if (this.sightModel == null)
		{
			return;
		}
		Vector3 center = this.transform.position;
		float radiusSqr = this.sightModel.radius * this.sightModel.radius;
		var inside = Unit.unitsOf(this.unitSet).Where(unit => unit != null && !unit.IsDead && (unit.groupId & this.groupId) == 0 &&
			unit.sqrDistance2D(center) <= radiusSqr).ToList();

		// Forgets the units that left, notes the newcomers.
		foreach (Unit gone in this.seenSince.Keys.Where(unit => !inside.Contains(unit)).ToList())
		{
			this.seenSince.Remove(gone);
		}
		inside.ForEach(unit =>
			{
				if (!this.seenSince.ContainsKey(unit))
				{
					this.seenSince.Add(unit, Time.time);
				}
			});

		List<Unit> captured = inside
			.Where(unit => Time.time - this.seenSince[unit] >= this.sightModel.captureTime)
			.OrderBy(unit => unit is BaseUnit ? 1 : 0)
			.ThenBy(unit => unit.sqrDistance2D(center))
			.ToList();
		if (captured.Count > 0 && this.onSuccessCaptureEventHendler != null)
		{
			this.onSuccessCaptureEventHendler(this, new OnSuccessCaptureEventArgs(captured));
		}
	}

	private void OnDestroy()
	{
		this.notifyDestroyed();
	}

	private void notifyDestroyed()
	{
		if (this.isDestroyed)
		{
			return;
		}
		this.isDestroyed = true;
		if (this.destroyed != null)
		{
			this.destroyed(this);
		}
	}
	#endregion

	#region title=Protected & private fields.
	[Inject]
	private IUnitSet unitSet;

	private readonly Dictionary<Unit, float> seenSince = new Dictionary<Unit, float>();

	private bool isDestroyed;
	#endregion
}
