/*
 * Picks the UnitView factory for a model by the UnitModel's unitViewType string; a null or empty
 * type gives a null key.
 */
using System.Collections.Generic;
using MVVMUtils;
using ModestTree.Zenject;

internal class UnitViewFactoryController
    : BaseViewFactoryController<string, UnitView>
{
    public UnitViewFactoryController(Dictionary<string, IFactory<UnitView>> factoryMap):
        base(factoryMap)
    {
    }

    protected override string getKey(IModelView modelView)
    {
        var unitViewType = ((UnitModel)modelView.model).unitViewType;
        
        if (!string.IsNullOrEmpty(unitViewType))
        {
            return unitViewType;
        }

        return null;
    }
}
