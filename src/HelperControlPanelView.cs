/*
 * View for HelperControlPanel that moves an arrow onto the unit creation button the helper
 * pretends to press.
 */
using UnityEngine;
using MVVMUtils;

public class HelperControlPanelView : ControlPanelView
{
    #region fields
    public Transform arrow;
	public Vector3 arrowPosShift;
	#endregion //fields

	#region api
	public override IModelView _modelView 
	{ 
		set 
		{ 
			// The base setter runs first so the stored panel and visibility subscription stay in
			// place; the cast then requires a HelperControlPanel.
			base._modelView = value;
            helperControlPanel = (HelperControlPanel) value; 
			helperControlPanel.fakeCreateUnitEventHandler += onFakeCreateUnitEvent;
		}
	}
	#endregion api
	
	public HelperControlPanel helperControlPanel {get; private set;}

	#region implementation
	void onFakeCreateUnitEvent(int uIndex)
	{
        arrow.position = helperControlPanel.playerLvlLayout.unitCreatorBtn[uIndex].transform.position + arrowPosShift;
	}
	#endregion implementation
}
