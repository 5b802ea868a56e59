/*
 * Only the first call acts. It reads the finish context from the LobbyToInGamePasser found through
 * ComponentProvider, opens WinPopup filled from that context, and when the popup closes, loads the
 * lobby or the inGame scene, depending on which request the popup recorded.
 */
using UnityEngine;
using Utils.SingletonComponentProvider;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Shows, after the scene a won story level moved on to (the credits), the win popup from the
    /// result the level left in LobbyToInGamePasser.FnishScenearioContext. Opens once.
    /// </summary>
    public class FinishPopupController : MonoBehaviour
    {
        private bool isOpened;

        public void OpenFinishPopup()
        {
            if (isOpened)
                return;
            // The flag is set before the context check, so a call that finds no context still
            // blocks every later call.
            isOpened = true;

            var context = ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().FnishScenearioContext;
            if (context == null)
            {
                Debug.LogWarning("FinishPopupController: no finish context in the passer");
                return;
            }

            PopupManager.getInstance().OpenPopup("WinPopup",
                delegate(Popup aPopup)
                {
                    // The popup opened under the name "WinPopup" must be a WinPopup, or the
                    // as-cast gives null and init throws.
                    var winPopup = aPopup as WinPopup;
                    winPopup.init(context.lvlModel, context.GotStars, context.GotUpgradePoints, context.AvailableUpgradePoints,
                                  context.PlayerStatistaics, context.AiStatistics);
                },
                delegate(Popup aPopup)
                {
                    var winPopup = aPopup as WinPopup;
                    // If the popup records neither request, closing it leaves the current scene
                    // loaded.
                    if (winPopup.IsGoToLobbyRequest)
                        ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("lobby", true, null);
                    else if (winPopup.IsRestartGameRequest)
                        ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("inGame", true, null);
                });
        }
    }
}
