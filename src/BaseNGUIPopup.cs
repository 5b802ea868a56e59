using UnityEngine;

/// <summary>
/// NGUI popup: plays its optional show tween (on unscaled time) on start and closes through
/// PopupManager.
/// </summary>
public class BaseNGUIPopup : Popup
{
    [SerializeField]
    private UITweener showTweener;

    protected virtual void Start()
    {
        if (showTweener != null)
            showTweener.PlayForward();
    }

    /// <summary>
    /// Subclasses set their request flags first, so the close callback can read them.
    /// </summary>
    public void onCloseButton()
    {
        PopupManager.getInstance().ClosePopup(this);
    }
}
