using System;
using System.Collections.Generic;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Runs the battle: keeps the control panels (player first, model order) with one statistic
    /// each, pauses and resumes, and reports the fall of a base and the end of the game.
    /// </summary>
    public interface IInGameCycleController
    {
        /// <summary>
        /// A base reached 0 health. Listeners confirm the loss with notRestorBase.
        /// </summary>
        event Action<ControlPanel> baseAlmostDestroyedEvent;
        /// <summary>
        /// A base is lost; raised before the panels stop.
        /// </summary>
        event Action<ControlPanel> baseDestroyedEvent;
        /// <summary>
        /// Raised last, when every panel has stopped and the state is Completed.
        /// </summary>
        event Action<ControlPanel> gameCompletedEvent;

        InGameState CurrentState { get; }
        List<ControlPanel> controlPanels { get; }
        List<InGameStatistic> inGameStatistics { get; }

        /// <summary>
        /// Takes the built panels, runs them and starts the battle (state Resumed).
        /// </summary>
        void run(List<ControlPanel> controlPanels);
        void pause();
        void resume();
        void notRestorBase(BaseUnit baseUnit);
    }
}
