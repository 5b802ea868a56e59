/// <summary>
/// A popup as Assets.modules.PopupManager.IPopupManager hands it out; Popup implements it.
/// </summary>
public interface IPopup
{
}
