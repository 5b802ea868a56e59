/*
 * Pooling controller over the given unit factories that registers itself with the unit set when
 * constructed.
 */
using System.Collections.Generic;

using UnitT = Unit;

public class UnitFactoryController : MVVMUtils.PoolViewModelFactoryController<UnitT>
{
	#region title=Constructors.
	public UnitFactoryController(Assets.scripts.inGame.units.UnitSets.IUnitSet unitSet, List<MVVMUtils.IModelViewFactory<UnitT>> factories) : base(factories)
	{	
		unitSet.registerUnitFactory(this);
	}	
	#endregion
}
