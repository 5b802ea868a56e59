/*
 * Scripts the ultra-skill lesson as a chain of steps, each started by a delayed callback, a button
 * or unit event, or a readiness check in Update. After the level runs, it halves the ultra skill's
 * damage, stops the enemy AI and locks all input, has the enemy spawn units, and freezes play
 * until the player builds eight units of the first type. It then watches the readiness of the
 * first ultra slot: at 65% it pauses with a message and a next button, at 80% the enemy spawns
 * more units, and at 100% only the ultra button is left unlocked. Pressing it restores all input
 * except pause, empties the enemy's resources, starts the enemy AI and reports early completion to
 * the base class.
 */
using System;
using ModestTree.Zenject;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class UltraSkillTutorialProcessingScenario : TutorialProcessingScenario
	{
		/// <summary>
		/// Number of first-type units the player must create before the lesson moves on.
		/// </summary>
		int requiredCreatedFirstUnitCount = 8;
		int createdFirstUnitCount;

		/// <summary>
		/// These four fields describe one pending readiness wait that Update checks every frame;
		/// set the target and callback before setting this flag.
		/// </summary>
		bool ultraSkillAwaiting;
		float ultraSkillAwaitingTargetProgress;
		System.Action ultraSkillAwaitingCallback;
		Skill targetUltraSkill;

		EventDelegate ultraSkillPressDelegate;
      
		protected override void OnLvlRunned()
		{
			base.OnLvlRunned();

			preWinPhrases = new System.Collections.Generic.List<string>
			{
				Localization.Get("tutor_ulta_finish1Msg"),
				Localization.Get("tutor_ulta_finish2Msg"),
				Localization.Get("tutor_ulta_finish3Msg")
			};

			// меняем урон юлты, на сниженный
			var ultra = (UltraSkillController)playerControlPanel.ultraSkillSlots[0].skill;
			ultra.targetSumDmg = ultra.targetSumDmg / 2;

			StopEnemyAI();
			LockPlayerInput(PlayerInput.All);

			Invoke(CreateFirstPackUnit, 2.0f);
		}

		private void CreateFirstPackUnit()
		{
			// Filling the enemy's resource to its limit before each createUnit lets the fourth
			// creator spawn a unit regardless of what the enemy has earned.
			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[3].createUnit();

			Invoke(() =>
			{
				enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
				enemyControlPanel.unitCreators[3].createUnit();
			}, 1.5f);

			Invoke(() =>
			{
				enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
				enemyControlPanel.unitCreators[3].createUnit();
			}, 1.5f);

			// Player resources also start full, so the first units can be built straight away.
			playerControlPanel.rFactory.Value = playerControlPanel.rFactory.ResourceLimit;


			Invoke(FirstPause, 0.5f);
		}

		private void FirstPause()
		{
			ShowMessageToPlayer(Localization.Get("tutor_ulta_startMsg"));

			var pos = levelLayout.playerLevelLayout[0].unitCreatorBtn[0].transform;

			AddAccentOnWhatever(pos, 1);
			ShowGesture(pos.position);

			UnlockPlayerInput(PlayerInput.Unit1);
			playerControlPanel.unitCreators[0].createUnitEventHandler += OnCreateFirstUnit;

			// Play is frozen while the player builds units; later delayed steps still run because
			// Invoke waits on real time.
			SetTimeScale(0);
		}

		private void OnCreateFirstUnit(Unit newUnit)
		{
			createdFirstUnitCount++;
			// Each new unit gets a small highlight; eight of these plus the button highlight use
			// nine of the ten pooled markers.
			AddAccentOnWhatever(newUnit.transform, 0.5f, false);

			if (createdFirstUnitCount >= requiredCreatedFirstUnitCount)
			{
				playerControlPanel.unitCreators[0].createUnitEventHandler -= OnCreateFirstUnit;

				HideMessageToPlayer();
				HideAccentOnWhatever();
				HideGesture();

				SetTimeScale(1);

				ultraSkillAwaitingTargetProgress = 0.65f;
				targetUltraSkill = playerControlPanel.ultraSkillSlots[0].skill;
				ultraSkillAwaitingCallback = UltraSkillOn65ProcentReady;
				ultraSkillAwaiting = true;
				UnlockPlayerInput(
					PlayerInput.PetSwitchMode
					| PlayerInput.PetMove
					);
			}
		}

		private void Update()
		{
			// The flag is cleared before the callback runs, because a callback may start the next
			// wait by setting it again.
			if (ultraSkillAwaiting
				&& targetUltraSkill.readyProgress >= ultraSkillAwaitingTargetProgress)
			{
				ultraSkillAwaiting = false;
				ultraSkillAwaitingCallback();
			}
		}

		private void UltraSkillOn65ProcentReady()
		{
			ShowMessageToPlayer(Localization.Get("tutor_ulta_almostMsg"));

			var pos = levelLayout.playerLevelLayout[0].ultraSkillBtn[0].transform;

			AddAccentOnWhatever(pos, 0.7f);

			SetTimeScale(0);

			Invoke(() =>
			{
				var nextButton = ShowNextButton(string.Empty);
				nextButton.onClick.Add(new EventDelegate(HideSecondMessage));
			}, 2);
		}

		private void HideSecondMessage()
		{
			UIButton.current.onClick.Clear();

			HideMessageToPlayer();
			HideAccentOnWhatever();
			HideNextButton();

			SetTimeScale(1);

			ultraSkillAwaitingTargetProgress = 0.8f;
			targetUltraSkill = playerControlPanel.ultraSkillSlots[0].skill;
			ultraSkillAwaitingCallback = UltraSkillOn80ProcentReady;
			ultraSkillAwaiting = true;
		}

		private void UltraSkillOn80ProcentReady()
		{
			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[3].createUnit();

			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[3].createUnit();

			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[3].createUnit();
			
			// A target of 1 waits for the skill to be fully ready.
			ultraSkillAwaitingTargetProgress = 1;
			targetUltraSkill = playerControlPanel.ultraSkillSlots[0].skill;
			ultraSkillAwaitingCallback = UltraSkillOn100ProcentReady;
			ultraSkillAwaiting = true;
		}

		private void UltraSkillOn100ProcentReady()
		{
			ShowMessageToPlayer(Localization.Get("tutor_ulta_useUltaMsg"));

			var pos = levelLayout.playerLevelLayout[0].ultraSkillBtn[0].transform;

			AddAccentOnWhatever(pos, 0.7f);
			ShowGesture(pos.position);

			// While time is stopped, only the ultra button stays usable.
			LockPlayerInput(PlayerInput.Unit1 | PlayerInput.PetSwitchMode | PlayerInput.PetMove);
			UnlockPlayerInput(PlayerInput.UltraSkill1);
			SetTimeScale(0);

			ultraSkillPressDelegate = new EventDelegate(onUltraSkill);
			levelLayout.playerLevelLayout[0].ultraSkillBtn[0].button.GetComponent<UIEventTrigger>().onPress.Add(ultraSkillPressDelegate);
		}

		private void onUltraSkill()
		{
			// Removes the press handler so later presses of the button do not rerun this step.
			levelLayout.playerLevelLayout[0].ultraSkillBtn[0].button.GetComponent<UIEventTrigger>().onPress.Remove(ultraSkillPressDelegate);
			
			HideMessageToPlayer();
			HideAccentOnWhatever();
			HideGesture();
			SetTimeScale(1);

			UnlockPlayerInput(PlayerInput.All & ~PlayerInput.PauseButton);

			enemyControlPanel.rFactory.Value = 0;
			RunEnemyAI();

			// Hands over to the base class, which starts the ending once the enemy base falls to
			// 90% health.
			OnLessonComplete(true);
		}
	}
}
