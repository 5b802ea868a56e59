// Stands in for UnityEngine.Camera: viewport and screen/world conversions with real orthographic and pinhole maths.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        Rect viewport = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && !c.destroyed && c.tag == "MainCamera"); }
        }

        /// <summary>Normalized viewport rectangle.</summary>
        public Rect rect
        {
            get { return viewport; }
            set
            {
                float x = Mathf.Clamp01(value.x), y = Mathf.Clamp01(value.y);
                viewport = new Rect(x, y, Mathf.Clamp01(value.xMax) - x, Mathf.Clamp01(value.yMax) - y);
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
        }

        public int pixelWidth { get { return (int)(viewport.width * Screen.width); } }
        public int pixelHeight { get { return (int)(viewport.height * Screen.height); } }
        /// <summary>
        /// Here aspect is read-only and always comes from the pixel rect: pixel width over pixel
        /// height, or 1 when the height is 0. Unity's Camera.aspect can also be set, and this stub
        /// has no setter.
        /// </summary>
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        #region Conversions
        /// <summary>Camera-local point (x right, y up, z forward distance) for a viewport point.</summary>
        Vector3 ViewportToLocal(Vector3 v)
        {
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, v.z);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(nx * t * aspect * v.z, ny * t * v.z, v.z);
        }

        Vector3 LocalToViewport(Vector3 l)
        {
            float nx, ny;
            if (orthographic)
            {
                nx = l.x / (orthographicSize * aspect);
                ny = l.y / orthographicSize;
            }
            else
            {
                float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                nx = l.x / (t * aspect * l.z);
                ny = l.y / (t * l.z);
            }
            return new Vector3((nx + 1f) / 2f, (ny + 1f) / 2f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewportToLocal(position);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return LocalToViewport(Quaternion.Inverse(transform.rotation) * (position - transform.position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        #endregion
    }
}
