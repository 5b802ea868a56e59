// Stands in for UnityEngine.GameObject: components, activation and the messages sent on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform transformComponent;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.creatingAsset;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            if (!isAsset) Engine.live.Add(this);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transformComponent.parent;
                return active && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> subtree = transformComponent.Subtree().Select(t => t.gameObject).ToList();
            bool[] was = subtree.Select(g => g.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject g = subtree[i];
                bool now = g.activeInHierarchy;
                if (now == was[i] || g.destroyed || g.isAsset) continue;
                if (now) Engine.Activate(g); else Engine.Deactivate(g);
            }
        }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            // Only the first type of each RequireComponent is added here, while Unity also adds
            // the second and third.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            if (!isAsset && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transformComponent.Subtree()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName) { SendMessage(methodName, Messages.NoArg, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, Messages.NoArg, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                received |= Messages.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        #endregion

        #region Find
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, while Unity throws.
            return Engine.live.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
        #endregion
    }
}
