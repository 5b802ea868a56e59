/*
 * Picks the ControlPanelView factory for a model-view by the view type string on its
 * ControlPanelModel.
 */
using ModestTree.Zenject;
using MVVMUtils;
using System.Collections.Generic;

class ControlPanelViewFactoryController : BaseViewFactoryController<string, ControlPanelView>
{    
    #region public
    public ControlPanelViewFactoryController(Dictionary<string, IFactory<ControlPanelView>> factoryMap) 
                                             : base(factoryMap){ }
    #endregion public

    #region overridden
    protected override string getKey(IModelView modelView)
    {
        // The model is cast directly, so a model that is not a ControlPanelModel throws; a null or
        // empty type maps to a null key.
        string viewType = ((ControlPanelModel)modelView.model).controlPanelViewType;

        if (!string.IsNullOrEmpty(viewType))
        {
            return viewType;
        }
        
        return null;
    }
    #endregion overridden
}
