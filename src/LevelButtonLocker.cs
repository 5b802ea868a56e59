/*
 * Disables this level button at start whenever only story levels may be run.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LevelButtonLocker : MonoBehaviour 
{

	void Start ()
    {
        var uiButton = GetComponent<UIButton>();
        uiButton.isEnabled = !AppConstants.LobbySettings.AllowRunOnlyStoryLevels;
	}

}
