// Stands in for UnityEngine.Object: names, Instantiate (deep clone), deferred Destroy, and Unity's "destroyed equals null".
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Object
    {
        static int nextId;

        string objectName = "";
        readonly int instanceId = System.Threading.Interlocked.Increment(ref nextId);
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value ?? ""; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return this == (other as Object) && (other == null || other is Object); }
        public override int GetHashCode() { return instanceId; }

        #region null semantics
        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return !Same(o, null); }
        #endregion

        #region Instantiate / Destroy
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null) go = c.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components on active live objects are searched. So asking for GameObject, or
            // for a type that is not a component such as Texture2D, finds nothing here, unlike
            // Unity.
            return Engine.ActiveComponents().OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveComponents().OfType<T>().FirstOrDefault();
        }
        #endregion
    }

    /// <summary>Base of UnityEngine's asset-like objects that carry no scene state.</summary>
    public class ScriptableObject : Object
    {
    }
}
