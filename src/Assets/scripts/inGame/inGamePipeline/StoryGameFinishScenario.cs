/*
 * Finish handling for story levels, where group 1 is the player. When a base is destroyed, it
 * plays the win or loss sound and, on a win, shows the level's reward if one exists. When the game
 * completes, it scores the win or shows the loss popup. A win computes stars from the player
 * base's remaining health, takes the upgrade points as the star gain over the stored record and
 * saves an improved record. It then either hands the results to the next scene through
 * LobbyToInGamePasser or shows WinPopup, whose initFinishPopup reads the same fields.
 */
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class StoryGameFinishScenario : BaseFinishScenario
	{
		protected readonly LevelData lvlModel;		
		private readonly string rewardBlobPrefabName;
		
		/// <summary>
		/// These fields are filled by onPlayerWin or onPlayerLoss before any popup is shown, since
		/// initFinishPopup reads them.
		/// </summary>
		private int stars;
		private int times;
		private int availableUpgradePoints;
		private int gotUpgradePoints;


		public StoryGameFinishScenario(LevelData lvlModel, IInGameCycleController inGameCycleController
									  , PopupManager popupManager, ILevelLayout lvlLayout
									  , InGameModel inGameModel, string rewardBlobPrefabName)
		:base(inGameCycleController, popupManager, lvlLayout, inGameModel)
		{
			this.lvlModel=lvlModel;
			this.rewardBlobPrefabName = rewardBlobPrefabName;
		}


		private bool isPlayerWin { get { return winnerGroupIds.Contains(1); } }
		

		protected override void onBaseDestroyed(ControlPanel cp)
		{
			base.onBaseDestroyed(cp);

			if(isPlayerWin)
			{	
				MasterAudio.FireCustomEvent(WinSoundEventName, Vector3.zero);

				var rewardItemId = DataStorage.Instance.GetLevelRewardItemId(lvlModel);

				if(rewardItemId != null)
				{
					ShowRewardBlob(rewardBlobPrefabName, rewardItemId);	
				}
			}else
			{			
				MasterAudio.FireCustomEvent(LoseSoundEventName, Vector3.zero);
			}
		}

		protected override void onGameCompleted(ControlPanel cp)
		{
			base.onGameCompleted(cp);			

			if(isPlayerWin)
			{
				onPlayerWin();			
			}else
			{
				onPlayerLoss();
			}
		}

		protected override void initFinishPopup<T> (T finishPopup)
		{
			// The popup type passed in follows the same win test, so the cast matches WinPopup on
			// a win and LossPopup otherwise.
			if (isPlayerWin)
			{
				var finishPopupTemp = finishPopup as WinPopup;
				finishPopupTemp.init (lvlModel, stars, gotUpgradePoints, availableUpgradePoints, inGameCycleController.inGameStatistics.Where (stat => winnerControlPanels.Contains (stat.controlPanel)).ToList(), inGameCycleController.inGameStatistics.Where (stat => losserControlPanels.Contains (stat.controlPanel)).ToList());
			} else
			{
				var finishPopupTemp = finishPopup as LossPopup;
				finishPopupTemp.init (lvlModel, availableUpgradePoints, inGameCycleController.inGameStatistics.Where (stat => losserControlPanels.Contains (stat.controlPanel)).ToList(), inGameCycleController.inGameStatistics.Where (stat => winnerControlPanels.Contains (stat.controlPanel)).ToList());
			}			
		}

		private void onPlayerWin()
		{	
			stars = CalsStars();
			times = CalcTimes();
			// Read from storage before anything in this method is saved.
			availableUpgradePoints = UserDataStorage.Instance.AvailableUpgradePoints;
			// Must run before aplayUDModifications, which overwrites the stored star count that
			// this difference is taken against.
			gotUpgradePoints = CalcGotUpgradePoints(stars);
			aplayUDModifications(stars, times);

			if (inGameModel.nextSceneLoader != null)
			{
				var finishScenearioContext=new FinishScenearioContext()
				{
					AiStatistics=inGameCycleController.inGameStatistics.Where(stat=>losserControlPanels.Contains(stat.controlPanel)).ToList(),
					PlayerStatistaics=inGameCycleController.inGameStatistics.Where(stat=>winnerControlPanels.Contains(stat.controlPanel)).ToList(),
					AvailableUpgradePoints=availableUpgradePoints,
					GotStars=stars,
					GotUpgradePoints=gotUpgradePoints,
					IsPlayerWin=true,
					lvlModel=lvlModel
				};

				LobbyToInGamePasser passer = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<LobbyToInGamePasser>();
				passer.FnishScenearioContext = finishScenearioContext;				
				inGameModel.nextSceneLoader.LoadScene();
			}else
			{
				this.showFinishPopup<WinPopup>("WinPopup");
			}
		}


		private void onPlayerLoss()
		{
			availableUpgradePoints = UserDataStorage.Instance.AvailableUpgradePoints;
			this.showFinishPopup<LossPopup>("LosePopup");
		}

		private void aplayUDModifications(int stars, int times)
		{
			// Only a better star count is saved, and the time is stored with it, so a run with
			// equal or fewer stars leaves the record unchanged.
			if(lvlModel.LevelUD.Stars < stars)
			{
				lvlModel.LevelUD.Stars = stars;
				lvlModel.LevelUD.Times = times;
				UserDataStorage.Instance.Save();
			}
		}

		private int CalsStars()
		{
			int result = 0;

			var playerBase = winnerControlPanels.Select(cp => cp.myBase).FirstOrDefault();

			if (playerBase != null)
			{
				float baseHealthNorm = (float)playerBase.health/playerBase.startHealth;

				// Example: 70 of 100 health is 0.7 and gives 3 stars, 0.5 gives 2, 0.2 gives 1; no
				// winner base gives 0.
				if(baseHealthNorm>=2.0f/3)
				{
					result = 3;
				}
				else if(baseHealthNorm>=1.0f/3)
				{
					result = 2;
				}else
				{
					result = 1;
				}
			}

			return result;
		}

		private int CalcTimes()
		{
			int result = 0;
			var stat=inGameCycleController.inGameStatistics.FirstOrDefault(s => winnerControlPanels.Contains(s.controlPanel));

			if (stat!=null)
			{
				// Whole seconds from the first winner statistics entry, or 0 if there is none.
				result = (int)Mathf.Round(stat.InGameTime);
			}
		
			return result;
		}
			
		private int CalcGotUpgradePoints(int stars)
		{
			
			// Example: a stored 1 and a new 3 give 2 points; a stored 3 and a new 2 give 0.
			int newStars = stars - lvlModel.LevelUD.Stars;
			return Mathf.Max(0, newStars);
		}
	}
}
