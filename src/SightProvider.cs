using System;
using System.Collections.Generic;

using ModestTree.Zenject;

using MVVMUtils;

/// <summary>
/// Makes the sights of one side and keeps the live ones: tells when one is made (after adding
/// it) and when the last one is gone.
/// </summary>
public class SightProvider : ISightProvider
{
	#region title=Publiс interfaces.
	#region title=Events.
	public event Action<Sight> onCreateSightEvent;
	public event Action onAllSightsDestroyEvent;
	#endregion

	#region title=Getters/Setters.
	public List<Sight> currentSights { get; private set; }
	#endregion

	#region title=Methods.
	public Sight createSight(SightModel model)
	{
		Sight sight = this.sightFactory.create(model);
		sight.setMyGroupBit(this.myGroupBit);
		sight.destroyed += this.onSightDestroyed;
		this.currentSights.Add(sight);
		if (this.onCreateSightEvent != null)
		{
			this.onCreateSightEvent(sight);
		}
		return sight;
	}
	#endregion
	#endregion

	#region title=Constructors.
	/// <summary>
	/// myGroupBit is the side's group (bound per control panel); its sights look for the others.
	/// </summary>
	public SightProvider(
		IModelViewFactoryController<Sight> sightFactory,
		[Inject(InGameCompositonContext.ContextVar.myGroupBit)] int myGroupBit = 0)
	{
		this.sightFactory = sightFactory;
		this.myGroupBit = myGroupBit;
		this.currentSights = new List<Sight>();
	}
	#endregion

	#region title=Protected & private methods.
	private void onSightDestroyed(Sight sight)
	{
		sight.destroyed -= this.onSightDestroyed;
		if (!this.currentSights.Remove(sight))
		{
			return;
		}
		if (this.currentSights.Count == 0 && this.onAllSightsDestroyEvent != null)
		{
			this.onAllSightsDestroyEvent();
		}
	}
	#endregion

	private readonly IModelViewFactoryController<Sight> sightFactory;

	private readonly int myGroupBit;
}
