/*
 * Loads a prefab by name from Resources and returns its InGameModel component, which belongs to
 * the prefab asset and is not a scene instance. Each of the three failure cases logs a warning and
 * returns null, so callers need only a null check.
 */
using UnityEngine;

namespace Assets.scripts.lobby
{
    public class InGameModelLoader
    {
        public InGameModelLoader()
        {
        }

        public InGameModel LoadInGameModel(string _inGameModelPrefabName)
        {
            var gameObjectResource = Resources.Load(_inGameModelPrefabName);

            if (gameObjectResource == null)
            {
                Debug.LogWarning(string.Format("can not load {0} resource!", _inGameModelPrefabName));
                return null;
            }

            // A resource that exists but is another asset type, such as a texture, fails this cast
            // and gives null.
            var gameObjectPrefab = gameObjectResource as GameObject;

            if (gameObjectPrefab == null)
            {
                Debug.LogWarning(string.Format("{0} resource is not GameObject!", _inGameModelPrefabName));
                return null;
            }

            var inGameModelPrefab = gameObjectPrefab.GetComponent<InGameModel>();


            if (inGameModelPrefab == null)
            {
                Debug.LogWarning(string.Format("{0} resource has not InGameModel component!", _inGameModelPrefabName));
                return null;
            }

            return inGameModelPrefab;
        }
    }
}
