// Stand-in for ModestTree.Zenject (the DI library the game used): the scene's composition root and
// the installer base class it runs.
using System.Collections.Generic;
using UnityEngine;

namespace ModestTree.Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        // Set by the CompositionRoot before InstallBindings.
        protected internal DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    // On Awake makes the container, runs every installer, then calls Initialize once on each
    // IInitializable binding, in binding order.
    public class CompositionRoot : MonoBehaviour
    {
        public MonoInstaller[] Installers;

        void Awake()
        {
            var container = new DiContainer();
            if (Installers != null)
            {
                foreach (var installer in Installers)
                {
                    installer.Container = container;
                    installer.InstallBindings();
                }
            }
            // One object may be bound under several contracts (e.g. IFinishScenario and
            // IInitializable): it is initialized once, tracked by reference.
            var initialized = new List<IInitializable>();
            foreach (var initializable in container.ResolveAll<IInitializable>())
            {
                if (initialized.Exists(i => ReferenceEquals(i, initializable)))
                    continue;
                initialized.Add(initializable);
                initializable.Initialize();
            }
        }
    }
}
