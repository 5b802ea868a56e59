/*
 * Panel view whose UI root is left untouched by visibility changes.
 */
using UnityEngine;
using MVVMUtils;


public class HiddenControlPanelView : ControlPanelView
{
    #region implementation
    protected override void OnUIVisibleChanged(bool isVisible)
	{

	}
	#endregion implementation
}
