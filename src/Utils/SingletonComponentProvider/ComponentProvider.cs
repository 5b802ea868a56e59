using UnityEngine;

namespace Utils.SingletonComponentProvider
{
    /// <summary>
    /// The one persistent object of the game (made in the preloader scene) holding the shared
    /// services: LobbyToInGamePasser, SceneLoaderManager, PopupManager, GameSettings. It also loads
    /// the catalog and the saved progress before the first scene starts.
    /// </summary>
    public class ComponentProvider : MonoBehaviour
    {
        private static ComponentProvider instance;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            instance = this;

            if (DataStorage.Instance == null)
            {
                DataStorage.Instance = new DataStorage();
                UserDataStorage.Instance = new UserDataStorage(DataStorage.Instance);
                UserDataStorage.Instance.Load(null);
            }
        }

        /// <summary>
        /// The provider's component of type T, or null when there is no provider.
        /// </summary>
        public static T GetProviderComponent<T>() where T : Component
        {
            return instance != null ? instance.GetComponent<T>() : null;
        }
    }
}
