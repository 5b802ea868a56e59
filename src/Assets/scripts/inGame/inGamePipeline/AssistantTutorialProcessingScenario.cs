/*
 * Scripted tutorial for the player's assistant pet, run as a chain of timed calls and one-shot
 * event handlers. The level starts with enemy AI stopped and all input locked. Each step pauses or
 * resumes time, shows a message or finger gesture, opens one input bit and subscribes to the event
 * that triggers the next step, then unsubscribes as soon as that event fires. The pet first moves
 * and fires at one spawned unit, and a second unit follows when that one dies. After the second
 * dies, the player is taught to switch the pet's control mode, then a pre-damaged third unit
 * appears and the lesson is reported complete.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class AssistantTutorialProcessingScenario : TutorialProcessingScenario
	{
		/// <summary>
		/// The first spawned enemy, held only until BeginUsePet has aimed the gesture at it.
		/// </summary>
		private Unit firstUnit;
		private bool isWeaponWarmingNote;
		/// <summary>
		/// Stays true until the first WarmingChanged, which ends the paused gesture step.
		/// </summary>
		private bool isFirstPetShoot = true;

		public AssistantTutorialProcessingScenario()
		{
		}

		protected override void OnLvlRunned()
		{
			base.OnLvlRunned();

			preWinPhrases = new List<string>() { Localization.Get("tutor_pet_finishMsg") };
			StopEnemyAI();
			// All sets every bit, so all input is locked until the tutorial unlocks specific bits.
			LockPlayerInput(PlayerInput.All);
			Invoke(TutorEnter, 3);
		}

		private void TutorEnter()
		{
			SetTimeScale(0);
			AddAccentOnWhatever(playerControlPanel.assistant.transform, 1, false);
			ShowMessageToPlayer(Localization.Get("tutor_pet_startMsg"));

			Invoke(() =>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideFirstMessage));
			}, 1);
		}

		private void HideFirstMessage()
		{
			// Removes the handler from the Next button that was just clicked, so the button can be
			// shown again later without also calling this method.
			UIButton.current.onClick.Clear();

			HideNextButton();
			HideMessageToPlayer();
			HideAccentOnWhatever();
			SetTimeScale(1);
			SpawnUnitPack1();
		}

		private void SpawnUnitPack1()
		{
			// Fills the enemy resource to its limit so the enemy has its full resource when
			// createUnit runs.
			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			// Subscribing before createUnit catches this very unit; the handler unsubscribes
			// itself, so only one unit is handled.
			enemyControlPanel.unitCreators[1].createUnitEventHandler += OnCreateUnitEvent1;
			enemyControlPanel.unitCreators[1].createUnit();
		}

		private void OnCreateUnitEvent1(Unit newUnit)
		{
			enemyControlPanel.unitCreators[1].createUnitEventHandler -= OnCreateUnitEvent1;
			newUnit.Destroyed += OnUnitDestroyed1;
			firstUnit = newUnit;
			Invoke(BeginUsePet, 2);
		}

		private void OnUnitDestroyed1(Unit sender)
		{
			sender.Destroyed -= OnUnitDestroyed1;
			SpawnUnitPack2();
		}

		private void BeginUsePet()
		{
			SetTimeScale(0);

			Vector3 gestureSrc = playerControlPanel.assistant.transform.position;
			Vector3 gestureDst = firstUnit.transform.position;
			float radius = playerControlPanel.assistant.Radius;
			Vector3 anchor = playerControlPanel.assistant.Anchor;
			// The gesture end lies on the circle of Radius around Anchor, at the unit's height, on
			// the side of larger x. Example: radius 5, anchor (0,0) and unit y 3 give sqrt(25 - 9)
			// + 0 = 4.
			float dstX = Mathf.Sqrt(radius*radius - (gestureDst.y - anchor.y)*(gestureDst.y - anchor.y)) + anchor.x;
			gestureDst.Set(dstX, gestureDst.y, gestureSrc.z);

			// Main-camera world positions go through screen space into the UI camera's world
			// space, so the gesture lines up with what is on screen.
			gestureSrc = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(gestureSrc));
			gestureDst = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(gestureDst));
			firstUnit = null;
			ShowGesture(gestureSrc, gestureDst, 1);

			AssistantWeapon weapon = playerControlPanel.assistant.rangeWeapon;
			// Halves both the restore time and its delay, e.g. 4 s becomes 2 s, so warming drops
			// faster during the lesson.
			weapon.RestoringTime *= 0.5f;
			weapon.RestoringDelay *= 0.5f;
			weapon.WarmingChanged += OnAssistantWeaponWarmingChanged;
			UnlockPlayerInput(PlayerInput.PetMove);
		}

		private void OnAssistantWeaponWarmingChanged(AssistantWeapon sender, float prevWarmin)
		{
			if (isFirstPetShoot)
			{
				isFirstPetShoot = false;
				HideGesture();
				SetTimeScale(1);
			}

			// Reacts only as warming rises to full, e.g. from 0.95 to 1.0, and not while it stays
			// at the top or falls from it.
			if (sender.Warming > 0.999f && prevWarmin < sender.Warming)
			{
				ShowMessageToPlayer(Localization.Get("tutor_pet_restMsg"));
				isWeaponWarmingNote = true;

				Invoke(() =>
				{
					// ShowSecondMessage clears this flag before showing its own message, so this
					// delayed hide leaves that message on screen.
					if (isWeaponWarmingNote)
					{
						HideMessageToPlayer();
					}
				}, 3);
			}
		}

		private void SpawnUnitPack2()
		{
			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[3].createUnitEventHandler += OnCreateUnitEvent2;
			enemyControlPanel.unitCreators[3].createUnit();
		}

		private void OnCreateUnitEvent2(Unit newUnit)
		{
			enemyControlPanel.unitCreators[3].createUnitEventHandler -= OnCreateUnitEvent2;
			newUnit.Destroyed += OnUnitDestroyed2;
		}

		private void OnUnitDestroyed2(Unit sender)
		{
			sender.Destroyed -= OnUnitDestroyed2;
			// Pet movement is locked again before the control-mode step, which opens only
			// PetSwitchMode.
			LockPlayerInput(PlayerInput.PetMove);
			Invoke(ShowSecondMessage, 2);
		}

		private void ShowSecondMessage()
		{
			SetTimeScale(0);

			AssistantWeapon weapon = playerControlPanel.assistant.rangeWeapon;
			weapon.WarmingChanged -= OnAssistantWeaponWarmingChanged;
			UnlockPlayerInput(PlayerInput.PetSwitchMode);

			Vector3 petPos = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(playerControlPanel.assistant.transform.position));
			// A short leftward swipe from the pet, 0.5 world units long, as the hint for switching
			// control mode.
			ShowGesture(petPos, petPos + Vector3.left * 0.5f, 0.3f);
			isWeaponWarmingNote = false;
			ShowMessageToPlayer(Localization.Get("tutor_pet_attackMsg"));
			playerControlPanel.assistant.ControlModeChanged += OnAssistantControlChanged;
		}

		private void OnAssistantControlChanged(UnitAssistant sender)
		{
			playerControlPanel.assistant.ControlModeChanged -= OnAssistantControlChanged;
			HideGesture();
			HideMessageToPlayer();
			ShowMessageToPlayer(Localization.Get("tutor_pet_longMsg"));
			SetTimeScale(1);

			enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
			enemyControlPanel.unitCreators[2].createUnitEventHandler += OnCreateUnitEvent3;
			enemyControlPanel.unitCreators[2].createUnit();
			// The lesson is reported complete right after the third unit is requested, without
			// waiting for it to die.
			OnLessonComplete(true);
		}

		private void OnCreateUnitEvent3(Unit newUnit)
		{
			// The fifth Damage value is 40% of the unit's start health, e.g. 80 for 200, and no
			// attacker is passed.
			newUnit.damage(null, new Bullet.Damage(0, 0, 0, 0, newUnit.startHealth * 0.4f));
			enemyControlPanel.unitCreators[2].createUnitEventHandler -= OnCreateUnitEvent3;
		}
	}
}
