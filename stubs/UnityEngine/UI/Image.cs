// Stands in for UnityEngine.UI.Image (uGUI): only its fill amount.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount { set { } }
    }
}
