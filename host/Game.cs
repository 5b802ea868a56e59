// The host's part: what Unity would do at start-up: it knows the scenes and the Resources prefabs
// (built here in code instead of loaded from asset files) and loads the first scene.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The game's scenes and prefabs, for Host.exe and for tests.
    /// </summary>
    public static class Game
    {
        private static bool isSetUp;

        /// <summary>
        /// Registers the scenes and prefabs (the first time), loads the first scene, as the player does on launch,
        /// and runs the frame in which it moves on to the lobby.
        /// </summary>
        public static void Start()
        {
            if (!isSetUp)
            {
                isSetUp = true;
                EngineHost.RegisterScene("Preloader", PreloaderScene.Build);
                EngineHost.RegisterScene("lobby", LobbyScene.Build);
                EngineHost.RegisterScene("inGame", InGameScene.Build);
                EngineHost.RegisterScene(CreditsScene.Name, CreditsScene.Build);
                Popups.Register();
                Levels.Register();
                Register("NewItemRewardBlob", BattlePrefabs.RewardBlob());
            }
            EngineHost.LoadScene("Preloader");
            EngineHost.Step(Commands.FrameTime);
        }

        public static void Register(string name, GameObject prefab)
        {
            EngineHost.RegisterPrefab(name, prefab);
        }
    }
}
