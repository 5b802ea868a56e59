/*
 * Finish handling for tutorial levels, which shows no popup and loads the in-game scene again on
 * completion. When group 1, the player, has won, the next tutorial's in-game model is loaded from
 * its prefab name and placed in LobbyToInGamePasser first, so the reloaded scene runs that model.
 */
using UnityEngine;
using DarkTonic.MasterAudio;	
using Assets.scripts.lobby;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class TutorialFinishScenario :BaseFinishScenario
	{
		private SceneLoaderManager sceneLoaderManager;
		private InGameModelLoader inGameModelLoader;
		private LobbyToInGamePasser passer;
		private SceneLoaderFactory _sceneLoaderFactory;

		public TutorialFinishScenario(SceneLoaderFactory _sceneLoaderFactory, LobbyToInGamePasser passer, InGameModelLoader inGameModelLoader, SceneLoaderManager sceneLoaderManager
			, IInGameCycleController inGameCycleController, PopupManager popupManager, ILevelLayout lvlLayout, InGameModel inGameModel)
			:base( inGameCycleController, popupManager, lvlLayout, inGameModel)
		{
			this._sceneLoaderFactory=_sceneLoaderFactory;
			this.passer=passer;
			this.sceneLoaderManager = sceneLoaderManager;
			this.inGameModelLoader = inGameModelLoader;
		}

		private bool isPlayerWin { get { return winnerGroupIds.Contains(1); } }

		/// <summary>
		/// Left empty because this class shows no finish popup.
		/// </summary>
		protected override void initFinishPopup<T> (T finishPopup)
		{
		}

		protected override void onGameCompleted(ControlPanel cp)
		{
			base.onGameCompleted(cp);

			if(isPlayerWin)
			{
				passer.setInGameModelFromPrefab(inGameModelLoader.LoadInGameModel(inGameModel.nextInGameModelPrefabName));
			}
			sceneLoaderManager.loadScene("inGame", false, _sceneLoaderFactory);
		}
	}
}
