// Stands in for UnityEngine.UI.Image (uGUI): only its fill amount.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
