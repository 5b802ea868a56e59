using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level description kept on a Resources prefab; a copy travels from the lobby to the battle under
/// LobbyToInGamePasser. Panel order is list order, the player first.
/// </summary>
public class InGameModel : MonoBehaviour
{
    public string sceneName = "inGame";
    public List<ControlPanelModel> controlPanelModels = new List<ControlPanelModel>();

    /// <summary>
    /// Set on the last story level: the win hands over to this loader instead of the win popup.
    /// </summary>
    public Assets.scripts.lobby.SceneLoaderController nextSceneLoader;
    /// <summary>
    /// The level a tutorial win moves to.
    /// </summary>
    public string nextInGameModelPrefabName;
}
