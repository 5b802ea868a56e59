/*
 * Opens the serialized url through Application.OpenURL each time the required UIButton on this
 * object is clicked.
 */
using UnityEngine;

namespace Assets.scripts.lobby
{
    [RequireComponent(typeof(UIButton))]
    public class OpenURLButton : MonoBehaviour
    {
        [SerializeField]
        private string url;

        void Awake()
        {
            GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClick));
        }

        private void OnClick()
        {
            Application.OpenURL(url);
        }
    }
}
