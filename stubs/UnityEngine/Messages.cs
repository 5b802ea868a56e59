// Stands in for Unity's native message dispatch: methods found by name on the runtime type (private ones and bases too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal static readonly object NoArg = new object();
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most-derived method of that name taking argCount parameters (0 or 1).</summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + argCount;
            MethodInfo m;
            lock (cache)
            {
                if (cache.TryGetValue(key, out m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                cache[key] = m;
            }
            return m;
        }

        /// <summary>Calls the message if the target has it; exceptions are logged and swallowed, as Unity does. Returns whether a receiver existed.</summary>
        internal static bool Call(object target, string name, object arg = null)
        {
            if (arg == null) arg = NoArg;
            MethodInfo m = null;
            object[] args = null;
            if (arg != NoArg)
            {
                m = Find(target.GetType(), name, 1);
                if (m != null && !AcceptsArg(m.GetParameters()[0].ParameterType, arg)) m = null;
                if (m != null) args = new[] { arg };
            }
            if (m == null) m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        static bool AcceptsArg(Type t, object arg)
        {
            return arg == null ? !t.IsValueType : t.IsInstanceOfType(arg);
        }
    }
}
