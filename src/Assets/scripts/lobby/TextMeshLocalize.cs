/*
 * Sets the required TextMesh to the localized string for stringKey, once, in Awake.
 */
using UnityEngine;

namespace Assets.scripts.lobby
{
    [RequireComponent(typeof(TextMesh))]
    public class TextMeshLocalize : MonoBehaviour
    {

        [SerializeField]
        string stringKey;

        void Awake()
        {
            GetComponent<TextMesh>().text = Localization.Get(stringKey);
        }

    }
}
