// The host's part: the cameras and NGUI root every scene holds (what Unity would load from the scene assets).
using UnityEngine;

namespace Host
{
    public static class Cameras
    {
        /// <summary>The world camera: orthographic, tagged MainCamera (Camera.main).</summary>
        public static Camera MainCamera()
        {
            var go = Kit.Root("Main Camera");
            go.tag = "MainCamera";
            var camera = Kit.Add<Camera>(go);
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            go.transform.position = new Vector3(0, 0, -10);
            return camera;
        }

        /// <summary>The NGUI root with its UI camera.</summary>
        public static GameObject UIRoot()
        {
            var root = Kit.Root("UI Root");
            Kit.Add<UIRoot>(root);
            var camera = Kit.Add<Camera>(Kit.Go("Camera", root));
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            Kit.Add<UICamera>(camera.gameObject);
            return root;
        }
    }
}
