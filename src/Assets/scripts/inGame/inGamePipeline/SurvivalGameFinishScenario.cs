/*
 * Finish handling for survival levels, where a run is measured by how long the player lasted, read
 * from the first statistics entry. Base destruction always plays the loss sound, and it grants the
 * level's reward once the required time was reached. On completion, a time longer than the stored
 * best is saved. If no star was held and the required time was reached, a first star is saved with
 * it. The popup then compares the old best with this run.
 */
using UnityEngine;
using System.Linq;
using DarkTonic.MasterAudio;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class SurvivalGameFinishScenario : BaseFinishScenario
	{	
		private const float requeiredLvlTime=300;	//! 5 мин.
		protected readonly LevelData lvlModel;
		
		private readonly string rewardBlobPrefabName;

		private float prevTheBestLvlTime;
		private float currentLvlTime;


		public SurvivalGameFinishScenario(LevelData lvlModel, IInGameCycleController inGameCycleController
			,PopupManager popupManager, ILevelLayout lvlLayout, InGameModel inGameModel, string rewardBlobPrefabName)
			:base(inGameCycleController, popupManager, lvlLayout, inGameModel)
		{
			this.lvlModel=lvlModel;
			this.rewardBlobPrefabName = rewardBlobPrefabName;
		}


		protected override void onBaseDestroyed(ControlPanel cp)
		{
			base.onBaseDestroyed(cp);
			MasterAudio.FireCustomEvent(LoseSoundEventName, Vector3.zero);

			float inGameTime=inGameCycleController.inGameStatistics[0].InGameTime;

			if(inGameTime>=requeiredLvlTime)
			{
				string rewardItemId = DataStorage.Instance.GetLevelRewardItemId(lvlModel);

				if(rewardItemId!=null)
				{
					ShowRewardBlob(rewardBlobPrefabName, rewardItemId);	
				}
			}
		}

		protected override void onGameCompleted(ControlPanel cp)
		{
			base.onGameCompleted(cp);
			prevTheBestLvlTime=lvlModel.LevelUD.Times;
			currentLvlTime=inGameCycleController.inGameStatistics[0].InGameTime;

			// Example: a best of 250 and a run of 310.4 with no star give Stars 1 and Times 310; a
			// best of 320 and a run of 310 save nothing.
			if(currentLvlTime>prevTheBestLvlTime)
			{
				if(lvlModel.LevelUD.Stars<=0 && currentLvlTime>=requeiredLvlTime)
				{
					lvlModel.LevelUD.Stars=1;
					lvlModel.LevelUD.Times=Mathf.RoundToInt(currentLvlTime);
				}else
				{
					lvlModel.LevelUD.Times=Mathf.RoundToInt(currentLvlTime);
				}
				UserDataStorage.Instance.Save();
			}

			this.showFinishPopup<SurvivalGameFinishPopup>("SurvivalFinishPopup");
		}

		protected override void initFinishPopup<T> (T finishPopup)
		{
			// prevTheBestLvlTime and currentLvlTime are set by onGameCompleted just before the
			// popup is shown; group 1 statistics go first and the rest second.
			var finishPopupTemp=finishPopup as SurvivalGameFinishPopup;
			finishPopupTemp.init(prevTheBestLvlTime, currentLvlTime, inGameCycleController.inGameStatistics.Where(stat=>stat.controlPanel.groupId==1).ToList(), inGameCycleController.inGameStatistics.Where(stat=>stat.controlPanel.groupId!=1).ToList());			
		}
	}
}
