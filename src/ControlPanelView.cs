/*
 * Base view for a control panel: assigning the model-view stores it and subscribes to its
 * visibility event, which shows or hides the UI root.
 */
using UnityEngine;
using MVVMUtils;
using ModestTree.Zenject;

public class ControlPanelView : MonoBehaviour, IView {
	
    #region fields
    protected Transform uiRoot;

    protected ControlPanel controlPanel;
    #endregion fields

    #region api
    public virtual IModelView _modelView 
    { 
        get { return controlPanel; } 
        // setUIRoot must be called before the panel raises UIVisibleChanged, or the handler
        // dereferences a null root.
        set 
        { 
            controlPanel = (ControlPanel) value; 
            controlPanel.UIVisibleChanged += OnUIVisibleChanged;
        }
    }
    #endregion api

    #region interaface
    public void setUIRoot(Transform uiRoot)
    {
       this.uiRoot = uiRoot;
    }

	protected virtual void OnUIVisibleChanged(bool isVisible)
	{
        uiRoot.gameObject.SetActive(isVisible);
	}
	#endregion interaface
}
