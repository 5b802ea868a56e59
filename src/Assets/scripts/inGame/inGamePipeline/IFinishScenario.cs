/*
 * Finish-scenario contract: a Zenject initializable that can also be paused.
 */
using ModestTree.Zenject;


namespace Assets.scripts.inGame.inGamePipeline
{
    public interface IFinishScenario : IInitializable
    {
        void pause();
    }
}
