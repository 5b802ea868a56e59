// The host's part: the "Preloader" scene (what Unity would load from Preloader.unity): the persistent
// provider of shared services, the language chosen before any text is set, and the Preloader that moves
// on to the lobby.
using Assets.scripts.ZenviTia.Controllers;
using UnityEngine;

namespace Host
{
    public static class PreloaderScene
    {
        public static void Build()
        {
            // Services every later scene fetches through ComponentProvider; kept across scene loads.
            var provider = Kit.Root("ComponentProvider");
            Kit.Add<Utils.SingletonComponentProvider.ComponentProvider>(provider);
            Kit.Add<LobbyToInGamePasser>(provider);
            Kit.Add<SceneLoaderManager>(provider);
            Kit.Add<PopupManager>(provider);
            Kit.Add<GameSettings>(provider);
            Object.DontDestroyOnLoad(provider);

            Kit.Add<LocalizationSelector>(Kit.Root("LocalizationSelector"));
            Kit.Add<Preloader>(Kit.Root("Preloader"));

            Kit.ActivateRoots();
        }
    }
}
