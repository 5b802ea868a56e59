using ModestTree.Zenject;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// In-battle script component (tutorial lessons). The installer injects it and calls
    /// Initialize before the level runs; subclasses hook IStartScenario.lvlRunedEvent there.
    /// </summary>
    public class BaseProcessingScenario : MonoBehaviour, IInitializable
    {
        public virtual void Initialize()
        {
        }
    }
}
