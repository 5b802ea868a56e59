/*
 * Starts scene loads from the lobby. Awake looks up the shared SceneLoaderManager and
 * LobbyToInGamePasser from the component provider. LoadScene loads the configured _sceneName.
 * LoadInGame first gives the passer an in-game model built from a prefab name, and optionally a
 * level, then loads "inGame".
 */
using UnityEngine;

namespace Assets.scripts.lobby
{
    public class SceneLoaderController : MonoBehaviour
    {
        private SceneLoaderManager sceneLoaderManager;
        private LobbyToInGamePasser passer;
        public bool _hardScenLoading;
        public string _sceneName = null;
        public bool _hint = false;
        public SceneLoaderFactory _sceneLoaderFactory;

        public string _inGameModelPrefabName;
        public string _lvlModelName;

        private void Awake()
        {
            sceneLoaderManager = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>();
            passer = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<LobbyToInGamePasser>();
        }

        public void LoadScene()
        {
            _LoadScene(_sceneName);
        }

        private void _LoadScene(string sceneName)
        {
            // Loads the scene directly when hard loading is requested or no manager was found;
            // otherwise the manager loads it with the hint flag and factory.
            if (_hardScenLoading || sceneLoaderManager == null)
            {
                Application.LoadLevel(sceneName);
            }
            else
            {
                sceneLoaderManager.loadScene(sceneName, _hint, _sceneLoaderFactory);
            }
        }

        public void LoadInGame()
        {
            var inGameLoader = new InGameModelLoader();
            var inGameModel = inGameLoader.LoadInGameModel(_inGameModelPrefabName);
            // The model reaches the passer before the scene load starts.
            passer.setInGameModelFromPrefab(inGameModel);

            // An empty or null level name leaves passer.currentLvl as it was.
            if (!string.IsNullOrEmpty(_lvlModelName))
            {
                passer.currentLvl = DataStorage.Instance.GetData<LevelData>(_lvlModelName);
            }

            _LoadScene("inGame");
        }


    }
}
