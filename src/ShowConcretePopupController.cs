/*
 * Opens the popup named by _popupName, using the PopupManager taken from ComponentProvider on each
 * press.
 */
using UnityEngine;
using Utils.SingletonComponentProvider;

public class ShowConcretePopupController : MonoBehaviour {
    public string _popupName;

    public void onButton()
    {
        ComponentProvider.GetProviderComponent<PopupManager>().OpenPopup(_popupName, null, null);
    }
}
