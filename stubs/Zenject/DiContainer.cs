// Stand-in for ModestTree.Zenject (the DI library the game used): a reflection-based container with
// bindings by type and identifier, constructor and [Inject] member injection, and bind scopes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ModestTree.Zenject
{
    // One binding of a contract type (with an optional identifier) to a way of making the value.
    internal class Binding
    {
        public Type Contract;
        public object Id;
        public Func<DiContainer, object> Provider;
        public bool Single;
        public bool HasInstance;
        public object Instance;

        public object GetValue(DiContainer container)
        {
            if (Single && !HasInstance)
            {
                Instance = Provider(container);
                HasInstance = true;
            }
            return Single ? Instance : Provider(container);
        }
    }

    public class DiContainer
    {
        readonly List<Binding> bindings = new List<Binding>();

        public DiContainer()
        {
            Bind<DiContainer>().ToInstance(this);
        }

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(AddBinding(typeof(T)));
        }

        public ValueBinder<T> BindValue<T>()
        {
            return new ValueBinder<T>(AddBinding(typeof(T)));
        }

        public BindScope CreateScope()
        {
            return new BindScope(this);
        }

        internal Binding AddBinding(Type contract)
        {
            // Self-binding until To/ToInstance/ToMethod says otherwise.
            var binding = new Binding { Contract = contract, Provider = c => c.Instantiate(contract) };
            bindings.Add(binding);
            return binding;
        }

        internal void RemoveBinding(Binding binding)
        {
            bindings.Remove(binding);
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null, null);
        }

        object Resolve(Type type, object id, Type building)
        {
            object value;
            if (!TryResolve(type, id, out value))
                throw new InvalidOperationException("Unable to resolve " + type + (id != null ? " (" + id + ")" : "")
                    + (building != null ? " while building " + building : ""));
            return value;
        }

        // The last matching binding wins, so a scope binding made later hides an outer one.
        // A List<T> with no binding of its own is filled with every binding of T.
        bool TryResolve(Type type, object id, out object value)
        {
            for (int i = bindings.Count - 1; i >= 0; i--)
            {
                if (bindings[i].Contract == type && Equals(bindings[i].Id, id))
                {
                    value = bindings[i].GetValue(this);
                    return true;
                }
            }
            if (id == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in ResolveAll(type.GetGenericArguments()[0]))
                    list.Add(item);
                value = list;
                return true;
            }
            value = null;
            return false;
        }

        public List<T> ResolveAll<T>()
        {
            return ResolveAll(typeof(T)).Cast<T>().ToList();
        }

        // Every binding of the type, whatever its identifier, in binding order.
        List<object> ResolveAll(Type type)
        {
            return bindings.Where(b => b.Contract == type).ToList().Select(b => b.GetValue(this)).ToList();
        }

        /// <summary>
        /// Builds the type through its public constructor with the most parameters. Each parameter
        /// takes: its [Inject(id)] binding, else the first unused extra argument of a fitting type,
        /// else the binding of its type.
        /// </summary>
        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T)Instantiate(typeof(T), extraArgs);
        }

        public object Instantiate(Type type, params object[] extraArgs)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
                throw new InvalidOperationException("Unable to instantiate " + type + ": no public constructor");
            var used = new List<int>();
            var values = ctor.GetParameters().Select(p =>
            {
                var attr = p.GetCustomAttributes(typeof(InjectAttribute), false).Cast<InjectAttribute>().FirstOrDefault();
                object value;
                if (attr != null && attr.Identifier != null)
                    return Resolve(p.ParameterType, attr.Identifier, type);
                if (TakeExtraArg(p.ParameterType, extraArgs, used, out value))
                    return value;
                return Resolve(p.ParameterType, null, type);
            }).ToArray();
            var obj = ctor.Invoke(values);
            Inject(obj, extraArgs);
            return obj;
        }

        /// <summary>
        /// Fills every [Inject] field and property of the target, its base classes' private ones
        /// included. A member without identifier takes the first unused extra argument of a fitting
        /// type, else its type's binding; a member with one takes that binding.
        /// Stand-in leniency: when nothing fits, the member is left as it is instead of throwing.
        /// </summary>
        public void Inject(object target, params object[] extraArgs)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var used = new List<int>();
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(flags))
                {
                    object value;
                    if (FindMemberValue(field, field.FieldType, extraArgs, used, out value))
                        field.SetValue(target, value);
                }
                foreach (var prop in t.GetProperties(flags))
                {
                    object value;
                    if (prop.CanWrite && FindMemberValue(prop, prop.PropertyType, extraArgs, used, out value))
                        prop.SetValue(target, value, null);
                }
            }
        }

        bool FindMemberValue(MemberInfo member, Type type, object[] extraArgs, List<int> used, out object value)
        {
            value = null;
            var attr = (InjectAttribute)Attribute.GetCustomAttribute(member, typeof(InjectAttribute), false);
            if (attr == null)
                return false;
            if (attr.Identifier == null && TakeExtraArg(type, extraArgs, used, out value))
                return true;
            return TryResolve(type, attr.Identifier, out value);
        }

        static bool TakeExtraArg(Type type, object[] extraArgs, List<int> used, out object value)
        {
            for (int i = 0; extraArgs != null && i < extraArgs.Length; i++)
            {
                if (extraArgs[i] != null && !used.Contains(i) && type.IsInstanceOfType(extraArgs[i]))
                {
                    used.Add(i);
                    value = extraArgs[i];
                    return true;
                }
            }
            value = null;
            return false;
        }
    }

    public class BindingBuilder<T>
    {
        readonly Binding binding;

        internal BindingBuilder(Binding binding)
        {
            this.binding = binding;
        }

        public BindingBuilder<T> To<TImpl>() where TImpl : T
        {
            binding.Provider = c => c.Instantiate(typeof(TImpl));
            return this;
        }

        public BindingBuilder<T> ToInstance(T instance)
        {
            binding.Provider = c => instance;
            return this;
        }

        public BindingBuilder<T> ToMethod(Func<DiContainer, T> method)
        {
            binding.Provider = c => method(c);
            return this;
        }

        // One instance for this binding, made on first resolve.
        public BindingBuilder<T> AsSingle()
        {
            binding.Single = true;
            return this;
        }

        // Identifiers are compared with object.Equals, so boxed enums match.
        public BindingBuilder<T> As(object id)
        {
            binding.Id = id;
            return this;
        }
    }

    public class ValueBinder<T>
    {
        readonly Binding binding;

        internal ValueBinder(Binding binding)
        {
            this.binding = binding;
        }

        public BindingConditionSetter To(T value)
        {
            binding.Provider = c => value;
            return new BindingConditionSetter(binding);
        }
    }

    public class BindingConditionSetter
    {
        readonly Binding binding;

        internal BindingConditionSetter(Binding binding)
        {
            this.binding = binding;
        }

        public BindingConditionSetter As(object id)
        {
            binding.Id = id;
            return this;
        }
    }

    // Bindings made through a scope go into its container (and win over outer ones of the same
    // type and identifier) until the scope is disposed.
    public class BindScope : IDisposable
    {
        readonly DiContainer container;
        readonly List<Binding> added = new List<Binding>();

        internal BindScope(DiContainer container)
        {
            this.container = container;
        }

        public ValueBinder<T> BindValue<T>()
        {
            var binding = container.AddBinding(typeof(T));
            added.Add(binding);
            return new ValueBinder<T>(binding);
        }

        public void Dispose()
        {
            added.ForEach(container.RemoveBinding);
            added.Clear();
        }
    }
}
