using MVVMUtils;

using UnityEngine;

/// <summary>
/// A timed effect on a unit (a child of it): its multipliers count while it is on; when its
/// duration (game time) is over it leaves the unit and is destroyed. Duration 0 or less lasts
/// until the unit dies.
/// </summary>
public class Buff : MonoBehaviour, IModelView
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public virtual IModel model
	{
		get { return this.buffModel; }
		set
		{
			this.buffModel = (BuffModel)value;
			this.duration = this.buffModel.duration;
		}
	}

	public BuffModel buffModel { get; private set; }

	/// <summary>
	/// Seconds from when it is put on a unit; may be changed before or while it runs.
	/// </summary>
	public float duration { get; set; }

	public Unit owner { get; private set; }
	#endregion

	#region title=Methods.
	/// <summary>
	/// Called by Unit.setBuff.
	/// </summary>
	public void attach(Unit unit)
	{
		this.owner = unit;
		this.startTime = Time.time;
	}
	#endregion
	#endregion

	#region title=Protected & private methods.
	private void Update()
	{
		if (this.owner == null || this.duration <= 0f || Time.time < this.startTime + this.duration)
		{
			return;
		}
		Unit unit = this.owner;
		this.owner = null;
		unit.removeBuff(this);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// A buff destroyed from outside (e.g. an enrage ended by its panel) leaves its living unit.
	/// </summary>
	private void OnDestroy()
	{
		if (this.owner != null && !this.owner.IsDead)
		{
			this.owner.removeBuff(this);
		}
	}
	#endregion

	private float startTime;
}
