using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.modules.utils.TimeScale;
using Assets.scripts.inGame.units.UnitSets;

namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Runs the battle for the start scenario and tells the finish scenario how it ends.
    /// Base rule: a base whose health reaches 0 is lost. baseAlmostDestroyedEvent lets listeners
    /// see the fall first and confirm it with notRestorBase (every finish scenario does); no base
    /// is refilled, so an unconfirmed base is lost as well (a warning is logged). Then
    /// baseDestroyedEvent, every panel stop(), state Completed and gameCompletedEvent follow, once
    /// per battle: a later fall is ignored. Pause sets time scale 0 and leaves the panels as they are.
    /// </summary>
    public class InGameCycleController : IInGameCycleController
    {
        #region events
        public event Action<ControlPanel> baseAlmostDestroyedEvent;
        public event Action<ControlPanel> baseDestroyedEvent;
        public event Action<ControlPanel> gameCompletedEvent;
        #endregion

        #region private members
        readonly ITimeScaleManager timeScaleManager;
        readonly IUnitSet unitSet;

        readonly HashSet<BaseUnit> confirmedLostBases = new HashSet<BaseUnit>();
        readonly HashSet<Unit> watchedUnits = new HashSet<Unit>();
        float timeScaleBeforePause = 1f;
        bool isFinishing;
        #endregion

        public InGameCycleController(ITimeScaleManager timeScaleManager, IUnitSet unitSet)
        {
            this.timeScaleManager = timeScaleManager;
            this.unitSet = unitSet;
            CurrentState = InGameState.NotStarted;
            controlPanels = new List<ControlPanel>();
            inGameStatistics = new List<InGameStatistic>();
        }

        #region api
        public InGameState CurrentState { get; private set; }
        public List<ControlPanel> controlPanels { get; private set; }
        public List<InGameStatistic> inGameStatistics { get; private set; }

        public void run(List<ControlPanel> panels)
        {
            controlPanels.AddRange(panels);
            foreach (var cp in panels)
            {
                var statistic = new InGameStatistic(cp);
                inGameStatistics.Add(statistic);

                if (cp.unitCreators != null)
                    cp.unitCreators.ForEach(creator => creator.createUnitEventHandler += unit => statistic.BuiltUnits++);

                if (cp.myBase != null)
                {
                    var panel = cp;
                    cp.myBase.HealthChanged += (unit, prevHealth) => { if (unit.health <= 0) onBaseFell(panel); };
                    cp.myBase.Destroyed += unit => onBaseFell(panel);
                }
            }

            var updater = new GameObject("InGameCycle").AddComponent<InGameCycleUpdater>();
            updater.onUpdate = update;

            CurrentState = InGameState.Resumed;
            foreach (var cp in panels)
                cp.run();
        }

        public void pause()
        {
            if (CurrentState != InGameState.Resumed)
                return;
            CurrentState = InGameState.Paused;
            // The manager would fade back toward its target, so the target goes to 0 as well.
            timeScaleBeforePause = timeScaleManager.targetTimeScale;
            timeScaleManager.targetTimeScale = 0;
            Time.timeScale = 0;
        }

        public void resume()
        {
            if (CurrentState != InGameState.Paused)
                return;
            timeScaleManager.targetTimeScale = timeScaleBeforePause;
            Time.timeScale = timeScaleBeforePause;
            CurrentState = InGameState.Resumed;
        }

        public void notRestorBase(BaseUnit baseUnit)
        {
            confirmedLostBases.Add(baseUnit);
        }
        #endregion

        #region implementation
        void onBaseFell(ControlPanel cp)
        {
            // One end per battle; a fall inside a handler below is not handled twice.
            if (isFinishing || (CurrentState != InGameState.Resumed && CurrentState != InGameState.Paused))
                return;
            isFinishing = true;

            if (baseAlmostDestroyedEvent != null)
                baseAlmostDestroyedEvent(cp);
            if (!confirmedLostBases.Contains(cp.myBase))
                Debug.LogWarning("InGameCycleController: base of group " + cp.groupId + " fell unconfirmed; it is lost anyway");

            if (baseDestroyedEvent != null)
                baseDestroyedEvent(cp);

            controlPanels.ForEach(panel => panel.stop());
            CurrentState = InGameState.Completed;

            if (gameCompletedEvent != null)
                gameCompletedEvent(cp);
        }

        void update()
        {
            if (CurrentState != InGameState.Resumed || isFinishing)
                return;

            watchNewUnits();

            float dt = Time.deltaTime;
            foreach (var statistic in inGameStatistics)
            {
                var cp = statistic.controlPanel;
                if (cp == null)
                    continue;
                statistic.addFrame(dt);

                if (cp.skillSlots != null)
                    statistic.BoosterIdle += dt * cp.skillSlots.Count(slot => slot.skill != null && slot.skill.isReady);

                if (cp.rFactory != null && cp.rFactory.Value >= cp.rFactory.ResourceLimit)
                    statistic.ResourceIdle += dt;

                var pet = cp.assistant;
                if (pet != null && pet.gameObject.activeInHierarchy && pet.rangeWeapon != null)
                {
                    if (pet.rangeWeapon.Warming > 0)
                        statistic.PetShooting += dt;
                    else
                        statistic.PetIdle += dt;
                }
            }
        }

        /// <summary>
        /// Units come and go through the shared unit set; each is watched once (pooled units come
        /// back as the same object).
        /// </summary>
        void watchNewUnits()
        {
            foreach (var unit in unitSet.units.ToList())
            {
                if (unit is BaseUnit || !watchedUnits.Add(unit))
                    continue;
                unit.Destroyed += onUnitDestroyed;
            }
        }

        void onUnitDestroyed(Unit unit)
        {
            foreach (var statistic in inGameStatistics)
            {
                if (statistic.controlPanel == null)
                    continue;
                if ((unit.groupId & statistic.controlPanel.groupId) != 0)
                    statistic.destroyedFriendUnits++;
                else
                    statistic.destroyedEnemyUnits++;
            }
        }
        #endregion
    }
}
