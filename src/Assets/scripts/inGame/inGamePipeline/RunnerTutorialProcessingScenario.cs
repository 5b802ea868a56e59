/*
 * Tutorial step chain for a level with an enemy unit that attacks the base. After a delayed intro,
 * the first shot from the first enemy additional unit pauses the game, locks input and walks the
 * player to the fourth skill slot. Using that skill unlocks all input at half speed. The first
 * damage to the enemy base brings a last message, after which time runs normally and the lesson is
 * reported complete. Each event handler removes itself when it fires.
 */
using System.Linq;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class RunnerTutorialProcessingScenario : TutorialProcessingScenario
	{
		public RunnerTutorialProcessingScenario()
		{
		}

		protected override void OnLvlRunned()
		{
			base.OnLvlRunned();

			// Only Skill4 and Skill5 are locked at the start; the rest of the input stays usable.
			LockPlayerInput(PlayerInput.Skill4 | PlayerInput.Skill5);

			Invoke(ShowMessage1, 9);
		}		
		
		private void ShowMessage1()
		{			
			SetTimeScale(0);
			ShowMessageToPlayer(Localization.Get("tutor_runner_startMsg"));			
			
			Invoke(() =>
			       	{
			       		var btn = ShowNextButton();
			       		btn.onClick.Add(new EventDelegate(HideMessage1));
			       	}, 1);
		}

		private void HideMessage1()
		{
			UIButton.current.onClick.Clear();
				
			HideNextButton();
			HideMessageToPlayer();
			SetTimeScale(1);

			// Needs at least one enemy additional unit; only the first one's weapon is watched.
			enemyControlPanel.AdditionalUnits.FirstOrDefault().weapon.fireEventHandler += OnBaseKillerFire;
		}

		private void OnBaseKillerFire(object sender, Weapon.FireEventArgs eArgs)
		{
			Weapon weapon = (Weapon)sender;			
			weapon.fireEventHandler -= OnBaseKillerFire;

			Invoke(ShowMessage2, 1);
		}

		private void ShowMessage2()
		{		
			SetTimeScale(0);
			// All input is locked, and ShowMessage3 then reopens only Skill4 for the skill.
			LockPlayerInput(PlayerInput.All);
			ShowMessageToPlayer(Localization.Get("tutor_runner_trashMsg"));

			Invoke(() =>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideMessage2));
			}, 1);
		}

		private void HideMessage2()
		{
			UIButton.current.onClick.Clear();
			
			HideNextButton();
			HideMessageToPlayer();
			ShowMessage3();
		}

		private void ShowMessage3()
		{
			ShowMessageToPlayer(Localization.Get("tutor_runner_goAwayMsg"));

			// Index 3 is the fourth slot, the one controlled by Skill4.
			Transform targetAim = levelLayout.playerLevelLayout[0].skillSlotPos[3];
			AddAccentOnWhatever(targetAim, 1, true);
			ShowGesture(targetAim.position);
			UnlockPlayerInput(PlayerInput.Skill4);
			// Time is still paused here, so the next step waits for the player to actually start
			// this skill.
			playerControlPanel.skillSlots[3].skill.UsingStartedEvent += OnUseSkill;
		}

		private void OnUseSkill(Skill sender)
		{
			playerControlPanel.skillSlots[3].skill.UsingStartedEvent -= OnUseSkill;	
			HideMessageToPlayer();
			HideAccentOnWhatever();
			HideGesture();
			// Passing All unlocks every input bit.
			UnlockPlayerInput(PlayerInput.All);
			// Play resumes at half speed until the enemy base first takes damage.
			SetTimeScale(0.5f);
			enemyControlPanel.myBase.GotDamage+=OnDamageBigAss;
		}

		private void OnDamageBigAss(Unit sender, Bullet bullet, Bullet.Damage dmg)
		{
			sender.GotDamage-=OnDamageBigAss;

			Invoke(ShowMessage4, 1);
		}

		private void ShowMessage4()
		{		
			SetTimeScale(0);
			ShowMessageToPlayer(Localization.Get("tutor_runner_damageBossMsg"));

			Invoke(() =>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideMessage4));
			}, 1);
		}

		private void HideMessage4()
		{		
			UIButton.current.onClick.Clear();
			
			HideNextButton();
			HideMessageToPlayer();
			SetTimeScale(1);
			OnLessonComplete(false);
		}
	}
}
