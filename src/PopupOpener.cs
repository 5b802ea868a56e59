/*
 * Opens the popup named in the inspector through the PopupManager instance, passing null for both
 * extra arguments.
 */
using UnityEngine;

public class PopupOpener : MonoBehaviour {

    [SerializeField]
    private string popupName;

    public void OpenPopup()
    {
        PopupManager.getInstance().OpenPopup(popupName, null, null);
    }

}
