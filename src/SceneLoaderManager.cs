using UnityEngine;

/// <summary>
/// Loads scenes for the whole game from the provider object; open popups are closed first, since
/// they belong to the scene being left.
/// </summary>
public class SceneLoaderManager : MonoBehaviour
{
    /// <summary>
    /// hint and factory pick the loading screen (a tip, a custom screen); this build has no loading
    /// screens, so they go unused.
    /// </summary>
    public void loadScene(string sceneName, bool hint = true, SceneLoaderFactory factory = null)
    {
        var popupManager = GetComponent<PopupManager>();
        if (popupManager != null)
            popupManager.CloseAllPopups();

        Debug.Log("Loading scene: " + sceneName);
        Application.LoadLevel(sceneName);
    }
}
