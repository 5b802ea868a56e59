// Stands in for Unity's player loop: live objects, lifecycle messages, Invoke timers, coroutines, deferred Destroy, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public int frame;
        }

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static string pendingScene;
        internal static string currentScene;
        internal static bool creatingAsset;

        internal static IEnumerable<Component> ActiveComponents()
        {
            return live.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).ToList();
        }

        #region Lifecycle
        /// <summary>Awake, then OnEnable if enabled: a component just added to (or first activated on) an active live object.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Messages.Call(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.enableCalled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enableCalled = true;
            if (b is MonoBehaviour) Messages.Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            if (b is MonoBehaviour) Messages.Call(b, "OnDisable");
        }

        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToList())
                if (!c.destroyed && g.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b != null) Disable(b);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
            }
        }

        /// <summary>After a reparent: activate or deactivate the subtree whose activeInHierarchy changed.</summary>
        internal static void ActivationChanged(Transform t)
        {
            foreach (Transform d in t.Subtree().ToList())
            {
                GameObject g = d.gameObject;
                if (!g.activeSelf) continue;
                if (g.activeInHierarchy) Activate(g); else Deactivate(g);
            }
        }

        internal static void MakeAsset(Transform t)
        {
            foreach (Transform d in t.Subtree().ToList())
            {
                d.gameObject.isAsset = true;
                live.Remove(d.gameObject);
            }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj)
        {
            if (!toDestroy.Any(o => ReferenceEquals(o, obj))) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<Transform> subtree = go.transform.Subtree().ToList();
                foreach (Transform t in subtree)
                {
                    GameObject g = t.gameObject;
                    if (g.isAsset) continue;
                    foreach (Component c in g.components.ToList()) DestroyComponentMessages(c);
                }
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (Transform t in subtree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    live.Remove(t.gameObject);
                }
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (comp.gameObject != null && !comp.gameObject.isAsset) DestroyComponentMessages(comp);
                comp.destroyed = true;
                if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponentMessages(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null) Disable(b);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (c.awoken) Messages.Call(mb, "OnDestroy");
            }
        }
        #endregion

        #region Frame
        static List<MonoBehaviour> Behaviours()
        {
            return live.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Each step sends only Start and Update to behaviours. It then advances Animations, Invoke
        /// timers and coroutines, destroys queued objects and loads a pending scene. Unlike Unity,
        /// it never sends FixedUpdate, LateUpdate or any rendering message.
        /// </summary>
        internal static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "Update");
            foreach (Animation a in ActiveComponents().OfType<Animation>())
                if (!a.destroyed && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            RunInvokes();
            RunCoroutines();
            RunDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    any = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.frame >= Time.frameCount || i.due > Time.time) continue;
                invokes.Remove(i);
                if (!i.target.destroyed) Messages.Call(i.target, i.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Ready()) Advance(c);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done) { c.done = true; return; }
            object y = c.routine.Current;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) y = c.owner.StartCoroutine(nested);
            c.Wait(y);
        }

        static void RunDestroys()
        {
            foreach (Object o in toDestroy.ToList())
            {
                toDestroy.Remove(o);
                DestroyNow(o);
            }
        }

        static void LoadPendingScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in live.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) DestroyNow(g);
            currentScene = scene;
            try
            {
                scenes[scene]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            live.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            pendingScene = null;
            currentScene = null;
            Time.Reset();
            Input.Reset();
        }
        #endregion
    }
}
