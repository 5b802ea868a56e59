/*
 * Drives the end of a battle and the pause menu for one match. The constructor hooks three
 * cycle-controller events, and private forwarders pass them to protected virtual handlers that
 * subclasses can override. When a base is destroyed, every control panel is sorted into winner and
 * loser sets by its group bits. Subclasses then read those sets, open a finish popup through
 * showFinishPopup and their own initFinishPopup, and may queue a delayed reward blob. Battle
 * analytics are fired on normal completion and also when the player exits or restarts from the
 * pause popup. Initialize must run for the pause button to work.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using SingletonComponentProvider = Utils.SingletonComponentProvider;
using ModestTree.Zenject;
using MVVMUtils;
using Assets.scripts.inGame.inGamePipeline;

namespace Assets.scripts.inGame.inGamePipeline
{
    public abstract class BaseFinishScenario : IInitializable, IFinishScenario
    {
        /// <summary>
        /// Sound event names shared with subclasses for the win and lose outcomes; this class does
        /// not play them.
        /// </summary>
        protected const string WinSoundEventName = "win";
        protected const string LoseSoundEventName = "lose";

        protected readonly IInGameCycleController inGameCycleController;
        protected readonly PopupManager popupManager;
        protected readonly ILevelLayout lvlLayout;
        protected readonly InGameModel inGameModel;

        /// <summary>
        /// These four sets are null until onBaseDestroyed runs, and each call to it replaces them
        /// with fresh sets.
        /// </summary>
        protected HashSet<int> losserGroupIds { get; private set; }
        protected HashSet<ControlPanel> losserControlPanels { get; private set; }

        protected HashSet<int> winnerGroupIds { get; private set; }
        protected HashSet<ControlPanel> winnerControlPanels { get; private set; }

        public BaseFinishScenario(IInGameCycleController inGameCycleController, PopupManager popupManager, 
                                    ILevelLayout lvlLayout, InGameModel inGameModel)
        {
            this.inGameModel = inGameModel;
            this.inGameCycleController = inGameCycleController;
            this.popupManager = popupManager;
            this.lvlLayout = lvlLayout;
            // Subscribed at construction, so the handlers are live even before Initialize is
            // called.
            inGameCycleController.baseAlmostDestroyedEvent += onBaseAlmostDestroyedEvent;
            inGameCycleController.baseDestroyedEvent += onBaseDestroyedEvent;
            inGameCycleController.gameCompletedEvent += onGameCompletedEvent;
        }

        public void Initialize()
        {
            lvlLayout.pauseBtn.onClick.Add(new EventDelegate(pause));
        }

        public void pause()
        {
            // Ignores the button in any state other than Resumed, so a second press while the
            // popup is open does nothing.
            if ( inGameCycleController.CurrentState != InGameState.Resumed )
                return;
            inGameCycleController.pause();
            popupManager.OpenPopup("PausePopup",
                delegate(Popup aPopup){ 
                    var pausePopup = aPopup as PausePopup;
                    pausePopup.init();
                }, 
                delegate(Popup aPopup){ 
                    var pausePopup = aPopup as PausePopup;
                    // The flags are checked in this order; if none is set, the game is neither
                    // resumed nor is a scene loaded.
                    if ( pausePopup.IsResumeGameRequest )
                        inGameCycleController.resume();
                    else if ( pausePopup.IsExitGameRequest )
                    {
                        // Analytics are sent before the scene load and count the exit as leaving
                        // the battle.
                        SendBattleCompletedStatistics(leaveBattle: true);
                        SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("lobby", true, null);
                    }
                    else if ( pausePopup.IsRestartGameRequest ) 
                    {
                        SendBattleCompletedStatistics(leaveBattle: true);
                        SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("inGame", true, null);
                    }
                }
            ); 
        }

        private void onBaseAlmostDestroyedEvent(ControlPanel cp)
        {
            onBaseAlmostDestroyed(cp);
        }
        private void onBaseDestroyedEvent(ControlPanel cp)
        {
            onBaseDestroyed(cp);
        }
        private void onGameCompletedEvent(ControlPanel cp)
        {
            onGameCompleted(cp);
        }


        /// <summary>
        /// The default reaction stops base restoration for the panel whose base is nearly gone, so
        /// an override that skips the base call loses this.
        /// </summary>
        protected virtual void onBaseAlmostDestroyed(ControlPanel cp)
        {
            inGameCycleController.notRestorBase(cp.myBase);
        }

        protected virtual void onBaseDestroyed(ControlPanel cp)
        {
            losserGroupIds = new HashSet<int>();
            winnerGroupIds = new HashSet<int>();
            
            losserControlPanels = new HashSet<ControlPanel>();
            winnerControlPanels = new HashSet<ControlPanel>();

            // A panel loses if its groupId shares any bit with the destroyed panel's groupId.
            // Example: destroyed groupId 1 (01); a panel with 2 (10) gives 0 and wins, and one
            // with 3 (11) gives 1 and loses. The destroyed panel itself lands among the losers,
            // unless its groupId is 0, in which case every panel wins.
            inGameCycleController.controlPanels.ForEach(delegate(ControlPanel aCp){
                if ((aCp.groupId & cp.groupId) == 0)
                {
                    winnerGroupIds.Add(aCp.groupId);
                    winnerControlPanels.Add(aCp);
                }
                else
                {
                    losserGroupIds.Add(aCp.groupId);
                    losserControlPanels.Add(aCp);
                }
            });
        }
        protected virtual void onGameCompleted(ControlPanel cp)
        {
            // Completion analytics read winnerControlPanels, so onBaseDestroyed must have run
            // earlier in the same battle.
            SendBattleCompletedStatistics(leaveBattle: false);
        }
        /// <summary>
        /// Subclasses fill the finish popup with outcome data; showFinishPopup calls this from its
        /// open callback with the popup cast to T.
        /// </summary>
        protected abstract void initFinishPopup<T>(T finishPopup) where T : BaseGameFinishPopup;

        protected void showFinishPopup<T>(string popupName) where T : BaseGameFinishPopup
        {
            popupManager.OpenPopup(popupName,
                delegate(Popup aPopup){ 
                    // The as cast yields null when the opened popup is not a T, and
                    // initFinishPopup then receives null.
                    var finishPopup = aPopup as T;
                    this.initFinishPopup(finishPopup);
                }, 
                delegate(Popup aPopup){ 
                    var finishPopup = aPopup as T;
                    // Going to the lobby takes precedence over restarting; with neither flag set,
                    // the popup closes without a scene change.
                    if ( finishPopup.IsGoToLobbyRequest )
                        SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("lobby", true, null);
                    else if ( finishPopup.IsRestartGameRequest )
                        SingletonComponentProvider.ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("inGame", true, null);
                }
            );
        }

        protected List<InGameStatistic> getInGameStatistics(HashSet<ControlPanel> controlPanels)
        {
            var statistics = new List<InGameStatistic>();
            // Keeps the controller's statistics in their original order, filtered to the given
            // panels; an empty set gives an empty list.
            inGameCycleController.inGameStatistics.ForEach(delegate(InGameStatistic stat){
                if ( controlPanels.Contains(stat.controlPanel) )
                    statistics.Add(stat);
            });

            return statistics;
        }

        protected void ShowRewardBlob(string blobPrefabName, string itemName)
        {
            // Runs on the shared coroutine runner, because this class is not a MonoBehaviour and
            // cannot start coroutines itself.
            CoroutineRunner.instance.runCoroutine(() => LoadRewardBlob(blobPrefabName, itemName));
        }

        private IEnumerator LoadRewardBlob(string blobPrefabName, string itemName)
        {
            // WaitForSeconds uses scaled time, so this two-second delay stretches or stops with
            // Time.timeScale.
            yield return new WaitForSeconds(2);
            // Loads the prefab by path from a Resources folder without blocking, then instantiates
            // it and passes the item name to its NewItemRewardBlob component.
            ResourceRequest result = Resources.LoadAsync(blobPrefabName);
            yield return result;
            GameObject blobPrefab = (GameObject)result.asset;
            var blob = GameObject.Instantiate(blobPrefab).GetComponent<NewItemRewardBlob>();
            blob.Init(itemName);
        }

        private void SendBattleCompletedStatistics(bool leaveBattle)
        {
            ControlPanel winner = null;
            // The player is the statistic whose panel has groupId 1; First throws if no such
            // statistic exists.
            var player = inGameCycleController.inGameStatistics.First(s => s.controlPanel.groupId == 1);

            // Leaving mid-battle has no decided winner, so the first panel outside group 1 is
            // reported; a normal finish uses the set built in onBaseDestroyed.
            if ( leaveBattle )
            {
                winner = inGameCycleController.controlPanels.FirstOrDefault(cp => cp.groupId != 1);
            }
            else
            {
                winner = winnerControlPanels.First();
            }

            // WinnerHealth is -1 when the winner has no base object. Example: a winner with
            // groupId 2 is reported as Player2.
            var paramsDict = new Dictionary<string, object>()
                            {
                                {"Winner", "Player" + winner.groupId},
                                {"WinnerHealth", winner.myBase != null ? winner.myBase.health : -1},
                                {"Time", player.InGameTime},
                                {"BoostersIdle", player.BoosterIdle},
                                {"PetIdle", player.PetIdle},
                                {"PetShooting", player.PetShooting},
                                {"ResourceIdle", player.ResourceIdle},
                                {"UnitBuildingEstimate", player.UnitBuildingEstimate},
                                {"AvarageDeltaTime", player.AvarageDeltaTime},
                                {"LeaveBattle", leaveBattle}
                            };

            AnalyticsWrapper.FireEvent("BattleCompleted", paramsDict);
        }

    }
}
