/*
 * Letterboxes or pillarboxes the attached camera: Awake compares the screen aspect ratio with the
 * configured target, sizes the camera's normalized viewport rect to match, and centers it. The
 * rect is computed only once, so later screen resizes do not update it.
 */
using UnityEngine;

namespace Assets.modules.utils
{
    [RequireComponent(typeof(Camera))]
    public class ViewPortSetter : MonoBehaviour
    {
        [SerializeField]
        private Vector2 aspectRadio = new Vector2(16, 9);

        [SerializeField]
        private bool heightIsFixed;

        private Camera mCamera;

        void Awake()
        {
            mCamera = GetComponent<Camera>();

            Vector2 viewPortSize = CalcViewPortSize(aspectRadio.x / aspectRadio.y, heightIsFixed);
            Vector2 viewPortPos = CalcViewPortPos(viewPortSize);
            mCamera.rect = new Rect(viewPortPos, viewPortSize);
        }

        private Vector2 CalcViewPortSize(float targetAspectRadio, bool heightIsFixed)
        {
            float w = Screen.width;
            float h = Screen.height;

            float AR = w / h;
            
            //heightIsFixed if true - correct width, else height
            if (heightIsFixed)
            {
                // Example: a 2000x1000 screen (AR 2.0) with a 16:9 target gives a width of 1.778 /
                // 2.0 ≈ 0.889, so CalcViewPortPos puts the rect at x ≈ 0.056.
                return new Vector2(targetAspectRadio / AR, 1);        
            }

            return new Vector2(1, AR / targetAspectRadio);
        }

        private Vector2 CalcViewPortPos(Vector2 viewPortSize)
        {
            return new Vector2(0.5f - viewPortSize.x / 2, 0.5f - viewPortSize.y / 2);
        }
    }
}
