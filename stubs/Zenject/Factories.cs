// Stand-in for ModestTree.Zenject (the DI library the game used): the prefab and component
// factories, which build a component and fill its [Inject] members with the container and the
// Create arguments.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ModestTree.Zenject
{
    // Clones the prefab and injects every MonoBehaviour of the clone (children included), after
    // their Awake and before their Start.
    public class PrefabFactory<T> : IFactory<T> where T : Component
    {
        readonly DiContainer container;
        readonly GameObject prefab;

        public PrefabFactory(DiContainer container, GameObject prefab)
        {
            this.container = container;
            this.prefab = prefab;
        }

        public T Create(params object[] args)
        {
            var go = Object.Instantiate(prefab);
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                container.Inject(mb, args);
            var component = go.GetComponent<T>();
            if (component == null)
                component = go.GetComponentInChildren<T>();
            return component;
        }
    }

    // Makes a new GameObject named after the concrete type, adds that component and injects it.
    public class ComponentFactory<T> : IFactory<T> where T : Component
    {
        readonly DiContainer container;
        readonly Type concrete;

        public ComponentFactory(DiContainer container, Type concrete)
        {
            this.container = container;
            this.concrete = concrete;
        }

        public T Create(params object[] args)
        {
            var component = new GameObject(concrete.Name).AddComponent(concrete);
            container.Inject(component, args);
            return (T)component;
        }
    }
}
