// Stand-in for ModestTree.Zenject (the DI library the game used): the [Inject] attribute and the
// small interfaces the game's classes implement or take.
using System;

namespace ModestTree.Zenject
{
    // Marks a field, property or constructor parameter to be filled by the container, optionally
    // under an identifier (the game uses enum values).
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public object Identifier;

        public InjectAttribute()
        {
        }

        public InjectAttribute(object identifier)
        {
            Identifier = identifier;
        }
    }

    // Called once by the CompositionRoot after every installer has run.
    public interface IInitializable
    {
        void Initialize();
    }

    public interface IFactory<T>
    {
        T Create(params object[] args);
    }
}
