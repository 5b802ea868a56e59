/*
 * A UI button that raises InGameLoadingRequestEvent with itself when clicked, so a listener can
 * load the level model named by _inGameModelPrefabName.
 */
using UnityEngine;
using Assets.scripts.lobby;

public class InGameLoadingTrigger : MonoBehaviour 
{
    public string _inGameModelPrefabName;

    public System.Action<InGameLoadingTrigger> InGameLoadingRequestEvent;

    /// <summary>
    /// Every read loads from Resources again and may give null.
    /// </summary>
    public InGameModel InGameModel
    {
        get
        {
            var loader = new InGameModelLoader();
            return loader.LoadInGameModel(_inGameModelPrefabName);
        } 
    }

    void Start ()
    {
	    var uiButton = GetComponent<UIButton>();
    
        if (uiButton != null)
           uiButton.onClick.Add(new EventDelegate(OnButtonClick));

    }

    void OnButtonClick()
    {
        if (InGameLoadingRequestEvent != null)
            InGameLoadingRequestEvent(this);
    }
 

}
