/*
 * Zenject calls Initialize through IInitializable after injection. Initialize creates one
 * ControlPanel per panel model through the factory and hooks the optional timer label to the cycle
 * controller. It then starts the cycle with those panels and raises lvlRunedEvent with the model
 * and controller of the running level.
 */
using System;
using System.Collections.Generic;
using ModestTree.Zenject;
using MVVMUtils;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Builds both sides from the level model and the layout, then runs the battle. Panel i is
    /// made from controlPanelModels[i] on playerLevelLayout[i], so the player's panel comes first.
    /// </summary>
    public class StartScenario : IStartScenario, IInitializable
    {
        public event Action<InGameModel, IInGameCycleController> lvlRunedEvent;

        readonly InGameModel inGameModel;
        readonly ILevelLayout levelLayout;
        readonly IModelViewFactoryController<ControlPanel> controlPanelFactory;
        readonly IInGameCycleController inGameCycleController;

        public StartScenario(InGameModel inGameModel, ILevelLayout levelLayout,
                             IModelViewFactoryController<ControlPanel> controlPanelFactory, IInGameCycleController inGameCycleController)
        {
            this.inGameModel = inGameModel;
            this.levelLayout = levelLayout;
            this.controlPanelFactory = controlPanelFactory;
            this.inGameCycleController = inGameCycleController;
        }

        public void Initialize()
        {
            var controlPanels = new List<ControlPanel>();
            // playerLevelLayout needs at least as many entries as controlPanelModels, or the index
            // throws; two panel models, for example, use layouts 0 and 1.
            for (int i = 0; i < inGameModel.controlPanelModels.Count; i++)
            {
                controlPanels.Add(controlPanelFactory.create(inGameModel.controlPanelModels[i], new object[] { levelLayout.playerLevelLayout[i] }));
            }

            if (levelLayout.timerLabel != null)
                levelLayout.timerLabel.init(inGameCycleController);

            inGameCycleController.run(controlPanels);

            // The event fires after run, so listeners always get a cycle that has already started.
            if (lvlRunedEvent != null)
                lvlRunedEvent(inGameModel, inGameCycleController);
        }
    }
}
