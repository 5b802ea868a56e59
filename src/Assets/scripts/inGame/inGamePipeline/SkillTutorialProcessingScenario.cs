/*
 * Tutorial for skills. Three enemy units spawn while enemy AI is stopped and all input is locked,
 * and the first one becomes the target of the rocket skill in slot 0. Two polling loops drive the
 * timing: one waits until that target is within the rocket weapon's radius, and the other, started
 * once free play begins, waits for a wounded friendly unit near the heal skill. Each skill step
 * pauses time, points a gesture at the target, resets the skill's cooldown, sets the base's
 * SkillPass and waits for UsingStartedEvent before clearing SkillPass and resuming.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class SkillTutorialProcessingScenario : TutorialProcessingScenario
	{		
		/// <summary>
		/// Weapon of the slot 1 skill, cached at start; its radius bounds the search for a unit to
		/// heal.
		/// </summary>
		private SimpleWeapon healSkillWeapon;
		/// <summary>
		/// Only the first unit of the first pack; the other two are not tracked.
		/// </summary>
		private Unit unitRocketTarget;
		
		public SkillTutorialProcessingScenario()
		{
		}

		protected override void OnLvlRunned()
		{
			base.OnLvlRunned();

			preWinPhrases = new List<string>() { Localization.Get("tutor_skill_finishMsg")};
			healSkillWeapon = (SimpleWeapon)((WeaponSkill)playerControlPanel.skillSlots[1].skill).weapon;
			StopEnemyAI();
			LockPlayerInput(PlayerInput.All);
			FirstUnitPack();
		}

		private void FirstUnitPack()
		{
			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			// The handler unsubscribes on its first call, so the later two spawns do not replace
			// the target.
			enemyControlPanel.unitCreators[1].createUnitEventHandler += OnUnitCreated;
			enemyControlPanel.unitCreators[1].createUnit();

			// The second and third units follow one and two seconds later, each after refilling
			// the enemy resource.
			Invoke(() =>
			       	{
						enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
						enemyControlPanel.unitCreators[1].createUnit();
			       	}, 1);

			Invoke(() =>
			       	{
			       		enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
						enemyControlPanel.unitCreators[1].createUnit();
			       	}, 2);

			Invoke(FirstMessage, 3);
		}

		private void OnUnitCreated(Unit newUnit)
		{
			enemyControlPanel.unitCreators[1].createUnitEventHandler -= OnUnitCreated;
			unitRocketTarget = newUnit;
		}

		private void FirstMessage()
		{

			// Polls once a second until the target is in range of the slot 0 skill's weapon.
			if (!(playerControlPanel.skillSlots[0].skill as WeaponSkill).weapon.inRadius(unitRocketTarget))
			{
				Invoke(FirstMessage, 1);
				return;
			}

			SetTimeScale(0);
			ShowMessageToPlayer(Localization.Get("tutor_skill_startMsg"));

			Invoke(() =>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideFirstMessage));
			}, 2);
		}

		private void HideFirstMessage()
		{
			UIButton.current.onClick.Clear();

			HideNextButton();
			HideMessageToPlayer();
			ShowFirstSkill();
		}

		private void ShowFirstSkill()
		{
			Transform targetAim = levelLayout.playerLevelLayout[0].skillSlotPos[0];
			ShowGesture(targetAim.position, UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(unitRocketTarget.transform.position)), 1);
			ShowMessageToPlayer(Localization.Get("tutor_skill_rocketMsg"));
			UnlockPlayerInput(PlayerInput.Skill1);
			// The cooldown is reset so the skill can be used at once.
			playerControlPanel.skillSlots[0].skill.ResetCooldown();
			// SkillPass is set only while the player is asked to use the skill and is cleared in
			// OnFirstSkill.
			playerControlPanel.myBase.SkillPass = true;
			playerControlPanel.skillSlots[0].skill.UsingStartedEvent += OnFirstSkill;
		}

		private void OnFirstSkill(Skill sender)
		{
			playerControlPanel.skillSlots[0].skill.UsingStartedEvent -= OnFirstSkill;
			playerControlPanel.myBase.SkillPass = false;
			HideMessageToPlayer();
			HideGesture();
			SetTimeScale(1);
			Invoke(ShowUseAllMessage, 2);
		}

		private void ShowUseAllMessage()
		{
			SetTimeScale(0);
			AddAccentOnWhatever(playerControlPanel.assistant.transform, 1, false);

			AddAccentOnWhatever(levelLayout.playerLevelLayout[0].skillSlotPos[0], 1, true);
			AddAccentOnWhatever(levelLayout.playerLevelLayout[0].unitCreatorBtn[0].transform, 1.5f, true);
			AddAccentOnWhatever(levelLayout.playerLevelLayout[0].unitCreatorBtn[1].transform, 1.5f, true);
			AddAccentOnWhatever(levelLayout.playerLevelLayout[0].unitCreatorBtn[2].transform, 1.5f, true);
			AddAccentOnWhatever(levelLayout.playerLevelLayout[0].unitCreatorBtn[3].transform, 1.5f, true);

			ShowMessageToPlayer(Localization.Get("tutor_skill_useAllMsg"));

			Invoke(() =>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideUseAllMessage));
			}, 2);
		}
			

		private void HideUseAllMessage()
		{
			UIButton.current.onClick.Clear();

			HideNextButton();
			HideMessageToPlayer();
			HideAccentOnWhatever();
			// Every input is unlocked except PauseButton and Skill2; Skill2 is opened later
			// for the heal lesson.
			UnlockPlayerInput(PlayerInput.All & ~(PlayerInput.PauseButton | PlayerInput.Skill2));
			SetTimeScale(1);
			// Enemy resource starts from zero when the enemy AI is switched on.
			enemyControlPanel.rFactory.Value = 0;
			RunEnemyAI();
			OnLessonComplete(true);
			// The heal lesson search starts five seconds into free play.
			Invoke(FindAlmostDeathUnits, 5);
		}

		private void FindAlmostDeathUnits()
		{
			// Polling stops for good once the level is almost over, so no heal lesson starts then.
			if (IsLevelAlmostCompleted) return;

			// Picks the first regular unit, neither the base nor the assistant, that is below half
			// health and within 60% of the heal radius from the heal skill. Example: health 40 of
			// 100 gives 0.4, and with a radius of 10 the distance must be under 6.
			var unit = playerControlPanel.myUnits.FirstOrDefault(unitO => !(unitO is BaseUnit) && !(unitO is UnitAssistant) &&
																		  ((float) unitO.health/unitO.startHealth)<0.5f &&
																		  ((playerControlPanel.skillSlots[1].skill.transform.position - unitO.transform.position).magnitude <
			                                                                healSkillWeapon.radius*0.6f));

			if (unit != null)
			{
				ShowSecondMessage(unit);
				
			}else
			{
				// Retries every two seconds until a unit qualifies.
				Invoke(FindAlmostDeathUnits, 2);
			}
		}

		private void ShowSecondMessage(Unit almostDeathUnit)
		{
			SetTimeScale(0);
			// Locking everything and then unlocking Skill2 leaves the heal skill as the only
			// usable input.
			LockPlayerInput(PlayerInput.All);
			UnlockPlayerInput(PlayerInput.Skill2); 
			Vector3 skillPos = levelLayout.playerLevelLayout[0].skillSlotPos[1].position;
			ShowGesture(skillPos, UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(almostDeathUnit.transform.position)), 1);
			ShowMessageToPlayer(Localization.Get("tutor_skill_healMsg"));

			// The cooldown is reset so the heal can be used at once.
			playerControlPanel.skillSlots[1].skill.ResetCooldown();
			
			playerControlPanel.myBase.SkillPass = true;
			
			playerControlPanel.skillSlots[1].skill.UsingStartedEvent += OnHealUsing;
		}


		private void OnHealUsing(Skill sender)
		{
			sender.UsingStartedEvent -= OnHealUsing;
			playerControlPanel.myBase.SkillPass = false;			
			HideMessageToPlayer();
			HideGesture();
			SetTimeScale(1);
			// The enemy resource is emptied again as free play resumes.
			enemyControlPanel.rFactory.Value = 0;
			// Everything is unlocked except PauseButton, which stays locked for the rest of the lesson.
			UnlockPlayerInput(PlayerInput.All & ~PlayerInput.PauseButton);
		}
	}
}
