using System;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Starts the level and tells when it is running.
    /// </summary>
    public interface IStartScenario
    {
        event Action<InGameModel, IInGameCycleController> lvlRunedEvent;
    }
}
