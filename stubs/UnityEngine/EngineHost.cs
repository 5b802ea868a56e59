// stand-in only: what Unity's player loop and asset database do, driven by host/ and tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost // stand-in only
    {
        static readonly HashSet<string> clickedGUI = new HashSet<string>();

        /// <summary>Application.LoadLevel(name) runs build() after destroying every object not kept by DontDestroyOnLoad.</summary>
        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        /// <summary>Resources.Load/LoadAsync(name) return the prefab.</summary>
        public static void RegisterPrefab(string name, Object prefab) { Engine.prefabs[name] = prefab; }

        /// <summary>An asset GameObject: no messages, in no scene, survives loads and Reset. Children parented under it are assets too.</summary>
        public static GameObject CreatePrefab(string name)
        {
            Engine.creatingAsset = true;
            try
            {
                return new GameObject(name);
            }
            finally
            {
                Engine.creatingAsset = false;
            }
        }

        /// <summary>Application.LoadLevel(name), then one Step(0).</summary>
        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            Step(0f);
        }

        /// <summary>One frame: Time, Start for new behaviours, Update, Invoke timers, coroutines, end-of-frame Destroy, pending scene load.</summary>
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }

        /// <summary>Destroys every live object; keeps registrations and assets; resets Time, Input, the current scene, GUI state and the loaded Localization.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Localization.Unload();
            QuitRequested = false;
            clickedGUI.Clear();
            GUITexts.Clear();
        }

        public static string CurrentScene { get { return Engine.currentScene; } }

        /// <summary>Live root GameObjects (scene and DontDestroyOnLoad), in creation order.</summary>
        public static IEnumerable<GameObject> SceneRoots()
        {
            return Engine.live.Where(g => !g.destroyed && g.transform.parent == null).ToList();
        }

        /// <summary>Application.OpenURL hands the url here.</summary>
        public static Action<string> OpenedUrl = url => Console.Out.WriteLine("OpenURL: " + url);

        public static bool QuitRequested { get; internal set; }

        /// <summary>Texts drawn by GUI.Label and GUILayout.Button in the last DrawGUI.</summary>
        public static readonly List<string> GUITexts = new List<string>();

        /// <summary>Calls OnGUI on every active, enabled behaviour.</summary>
        public static void DrawGUI()
        {
            GUITexts.Clear();
            foreach (MonoBehaviour mb in Engine.ActiveComponents().OfType<MonoBehaviour>())
                if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "OnGUI");
        }

        /// <summary>The next GUILayout.Button(text) drawn returns true once.</summary>
        public static void ClickGUI(string text) { clickedGUI.Add(text); }

        internal static bool TakeClick(string text) { return clickedGUI.Remove(text); }
    }
}
