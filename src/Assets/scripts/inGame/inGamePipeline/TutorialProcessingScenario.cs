/*
 * Base class for scripted tutorial levels. It builds a pool of highlight markers and a
 * finger-gesture widget under the first NGUI root. It then waits for the start scenario's
 * level-run event, picks up the player and enemy control panels, and calls the OnLvlRunned hook
 * that subclasses use to drive their lessons. Subclasses steer play through the protected helpers,
 * which lock or unlock input by bit mask, change the time scale, speak through the enemy base,
 * toggle the next button and schedule callbacks on real time. When a lesson reports early
 * completion, the class waits for the enemy base to fall to 90% health, then freezes play, shows
 * the pre-win phrases one click at a time and destroys the enemy base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ModestTree.Zenject;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class TutorialProcessingScenario : BaseProcessingScenario
	{
		/// <summary>
		/// Prefab cloned ten times in InitAccent to build the highlight pool.
		/// </summary>
		public GameObject _accent;
		/// <summary>
		/// Prefab for the gesture widget; the instance actually used is the private finger field.
		/// </summary>
		public Finger _finger;

		/// <summary>
		/// Both panels stay null until the level-run event fires, so helpers that touch them must
		/// not be called from Initialize.
		/// </summary>
		protected ControlPanel playerControlPanel;
		protected ControlPanel enemyControlPanel;

		private Finger finger;

		protected IInGameCycleController inGameCycleController;

		[Inject] protected IStartScenario startScenario;
      
		[Inject] protected ILevelLayout levelLayout;

		[Inject] private Assets.modules.utils.TimeScale.ITimeScaleManager timeScaleManager;

		/// <summary>
		/// Position in preWinPhrases of the next phrase to show; it only moves forward, so the
		/// pre-win sequence plays once.
		/// </summary>
		private int preWinPhraseIndex;

		/// <summary>
		/// Highlights not in use sit in freeAccent at zero scale. AddAccentOnWhatever moves one
		/// into busyAccent and HideAccentOnWhatever moves them all back, so the two lists together
		/// hold the ten pooled items.
		/// </summary>
		private List<Folower> freeAccent = new List<Folower>();
		private List<Folower> busyAccent = new List<Folower>();
		/// <summary>
		/// Maps each pooled highlight to the Animator found under the same instance, so its show
		/// flag can be toggled without searching again.
		/// </summary>
		private Dictionary<Folower, Animator> accentAnimators = new Dictionary<Folower, Animator>();

		/// <summary>
		/// Default text for a single pre-win step; subclasses may replace the list before the
		/// lesson completes.
		/// </summary>
		protected List<string> preWinPhrases = new List<string>
		{
			"Excellent! Lets go!"
		};


		/// <summary>
		/// Set once the enemy base reaches the 90% threshold, so subclasses can tell that the
		/// ending has started.
		/// </summary>
		protected bool IsLevelAlmostCompleted { get; private set; }

		public override void Initialize()
		{
			base.Initialize();

			InitAccent();
			InitFinger();

			// Subscribing here means the panels are assigned only when the level actually runs.
			startScenario.lvlRunedEvent += OnLvlRunnedEvent;
		}

		private void OnLvlRunnedEvent(InGameModel inGameModel, IInGameCycleController inGameCycleController)
		{
			// Unsubscribes first so the handler runs once even if the event fires again.
			startScenario.lvlRunedEvent -= OnLvlRunnedEvent;
			this.inGameCycleController = inGameCycleController;

			// Index 0 is treated as the player side and index 1 as the enemy side throughout the
			// class.
			playerControlPanel = inGameCycleController.controlPanels[0];
			enemyControlPanel = inGameCycleController.controlPanels[1];

			OnLvlRunned();
		}

		/// <summary>
		/// Инициализация всего что связано с подсветкой объектов
		/// </summary>
		private void InitAccent()
		{
			var uiRoot = UIRoot.list[0];

			// All ten highlights are created up front; no more than ten can be shown at once.
			for (int i = 0; i < 10; i++)
			{
				var obj = NGUITools.AddChild(uiRoot.gameObject, _accent);
				var folower = obj.GetComponentInChildren<Folower>();

				// Zero scale keeps a pooled highlight invisible until it is taken from the pool.
				folower.transform.localScale = Vector3.zero;

				freeAccent.Add(folower);

				var animator = obj.GetComponentInChildren<Animator>();

				accentAnimators.Add(folower, animator);
			}
		}

		/// <summary>
		/// Инициализация анимации пальца
		/// </summary>
		private void InitFinger()
		{
			var uiRoot = UIRoot.list[0];

			finger = NGUITools.AddChild(uiRoot.gameObject, _finger.gameObject)
				.GetComponent<Finger>();
		}

		/// <summary>
		/// Колбэк после того как уровнь запустился
		/// </summary>
		protected virtual void OnLvlRunned()
		{
		}

		/// <summary>
		/// Only early completion starts the ending; with false the method does nothing. If the
		/// enemy base is already at or below 90% of its start health, the ending begins at once;
		/// otherwise the damage handler checks again on each hit.
		/// </summary>
		protected virtual void OnLessonComplete(bool isEarlyComplete)
		{
			if (isEarlyComplete)
			{
				var baseUnit = enemyControlPanel.myBase;
				if (baseUnit != null)
				{
					// Multiplying by 1.0f makes the ratio floating point. For example, 90 of 100
					// health gives 0.9, which meets the threshold, while 91 gives 0.91 and waits
					// for more damage.
					if (1.0f * baseUnit.health / baseUnit.startHealth <= 0.9f)
						OnLvlAlmostComplete();
					else
						baseUnit.GotDamage += OnEnemyBaseDamage;
				}
			}
		}

		/// <summary>
		/// Unsubscribes as soon as the threshold is crossed, so OnLvlAlmostComplete runs once.
		/// </summary>
		private void OnEnemyBaseDamage(Unit sender, Bullet bullet, Bullet.Damage dmg)
		{
			if (1.0f * sender.health / sender.startHealth <= 0.9f)
			{
				sender.GotDamage -= OnEnemyBaseDamage;
				OnLvlAlmostComplete();
			}
		}

		/// <summary>
		/// Slows play to 0.3, locks every input and stops the enemy AI, clears every tutorial
		/// prompt, then starts the phrase sequence.
		/// </summary>
		protected virtual void OnLvlAlmostComplete()
		{
			IsLevelAlmostCompleted = true;
			SetTimeScale(0.3f);
			LockPlayerInput(PlayerInput.All);
			StopEnemyAI();

			HideAccentOnMainPersons();
			HideAccentOnWhatever();
			HideMessageToPlayer();
			HideNextButton();
			HideGesture();

			ShowNextPreWinPhrase();
		}

		private void ShowNextPreWinPhrase()
		{
			// From the second call on, this runs as the next button's click handler. Hiding the
			// button also clears its onClick, so the handler added below is the only one attached
			// each time.
			if (preWinPhraseIndex > 0) HideNextButton();

			if (preWinPhraseIndex < preWinPhrases.Count)
			{
				ShowMessageToPlayer(preWinPhrases[preWinPhraseIndex++]);
				// The button appears one real second after each phrase, and each click calls this
				// method again. With three phrases, three clicks lead to KillEnemy.
				Invoke(() =>
				{
					var nextButton = ShowNextButton(string.Empty);
					nextButton.onClick.Add(new EventDelegate(ShowNextPreWinPhrase));
				}, 1);
			}
			else KillEnemy();
		}

		private void KillEnemy()
		{
			HideMessageToPlayer();
			// Deals damage equal to the base's start health with no bullet, which is enough to
			// remove a base at full health.
			enemyControlPanel.myBase.damage(null, new Bullet.Damage(0, 0, 0, 0, enemyControlPanel.myBase.startHealth));
		}

		/// <summary>
		/// включить управляющий ИИ
		/// </summary>
		protected void RunEnemyAI()
		{
			// Only a StupidAIControlPanel can be started; any other panel type just logs a
			// warning.
			var enemyAi = enemyControlPanel as StupidAIControlPanel;
			if (enemyAi != null)
			{
				enemyAi.RunAI();
			}
			else Debug.LogWarning("enemyControlPanel is not StupidAIControlPanel");
		}

		/// <summary>
		/// выключить управляющий ИИ
		/// </summary>
		protected void StopEnemyAI()
		{
			var enemyAi = enemyControlPanel as StupidAIControlPanel;
			if (enemyAi != null)
			{
				enemyAi.StopAI();
			}
			else Debug.LogWarning("enemyControlPanel is not StupidAIControlPanel");
		}

		/// <summary>
		/// Runs the action after a delay in real seconds, so callbacks still fire while the
		/// tutorial holds the time scale at zero.
		/// </summary>
		protected void Invoke(Action action, float delay)
		{
			StartCoroutine(_Invoke(action, delay));
		}

		/// <summary>
		/// Custom wait based on Time.unscaledTime, which keeps advancing when Time.timeScale is
		/// zero.
		/// </summary>
		private class WaitForRealSeconds : CustomYieldInstruction
		{
			private float targetTime;

			public WaitForRealSeconds(float delay)
			{
				targetTime = Time.unscaledTime + delay;
			}

			public override bool keepWaiting
			{
				get
				{
					// Keeps the coroutine waiting until the deadline fixed in the constructor; a
					// delay of 1 set at unscaled time 10 releases at 11.
					return Time.unscaledTime < targetTime;
				}
			}
		}

		IEnumerator _Invoke(Action cb, float delay)
		{
			yield return new WaitForRealSeconds(delay);
			// A null action is skipped, so a call with only a delay ends quietly.
			if (cb != null) cb();
		}

		/// <summary>
		/// показать сообщение
		/// </summary>
		/// <param name="message"> Сообщение </param>
		protected void ShowMessageToPlayer(string message)
		{
			// Messages are spoken by the enemy base; if it no longer exists, the message is
			// dropped.
			if (enemyControlPanel.myBase != null) enemyControlPanel.myBase.Talk(message);
		}

		/// <summary>
		/// Скрыть сообщение
		/// </summary>
		protected void HideMessageToPlayer()
		{
			if (enemyControlPanel.myBase != null) enemyControlPanel.myBase.ShutUp();
		}

		protected bool IsMessage()
		{
			// Reports false when there is no enemy base.
			if (enemyControlPanel.myBase != null) return enemyControlPanel.myBase.IsTalk;
			return false;
		}

		/// <summary>
		/// Включить подсвеку у главных перосонажей
		/// </summary>
		protected void ShowAccentOnMainPersons()
		{
			if (enemyControlPanel.myBase != null)
				enemyControlPanel.myBase.SetAccent(true);
			if (playerControlPanel.myBase != null)
				playerControlPanel.myBase.SetAccent(true);
		}

		/// <summary>
		/// Выключить подсвеку у главных перосонажей
		/// </summary>
		protected void HideAccentOnMainPersons()
		{
			if (enemyControlPanel.myBase != null)
				enemyControlPanel.myBase.SetAccent(false);
			if (playerControlPanel.myBase != null)
				playerControlPanel.myBase.SetAccent(false);
		}

		/// <summary>
		/// Задает общий таймСкейл. Для замедления или остановки игрового таймер
		/// </summary>
		/// <param name="timeScale"> величина таймскейла </param>
		protected void SetTimeScale(float timeScale)
		{
			// Only sets the target on the time-scale manager; how the actual scale follows is up
			// to that manager.
			timeScaleManager.targetTimeScale = timeScale;
		}

		/// <summary>
		/// Bit flags for LockPlayerInput and UnlockPlayerInput: combine them with | and remove one
		/// with &amp; ~. Bit 0 is unused, so Unit1 is 2, and All is -1, which sets every bit.
		/// </summary>
		public static class PlayerInput
		{
			public const int Nothing = 0;
			public const int Unit1 = 1 << 1;
			public const int Unit2 = 1 << 2;
			public const int Unit3 = 1 << 3;
			public const int Unit4 = 1 << 4;
			public const int UltraSkill1 = 1 << 5;
			public const int UltraSkill2 = 1 << 6;
			public const int UltraSkill3 = 1 << 7;
			public const int UltraSkill4 = 1 << 8;
			public const int Skill1 = 1 << 9;
			public const int Skill2 = 1 << 10;
			public const int Skill3 = 1 << 11;
			public const int Skill4 = 1 << 12;
			public const int Skill5 = 1 << 13;
			public const int PetTarget = 1 << 14;
			public const int PetSwitchMode = 1 << 15;
			public const int PetMove = 1 << 16;
			public const int PauseButton = 1 << 17;
			public const int All = -1;
		}

		/// <summary>
		/// Запретить действия игрока
		/// </summary>
		/// <param name="playerInput"> маска действий </param>
		protected void LockPlayerInput(int playerInput)
		{
			SetLock(playerInput, true);
		}

		/// <summary>
		/// Разрешить действия игрока
		/// </summary>
		/// <param name="playerInput"> маска действий </param>
		protected void UnlockPlayerInput(int playerInput)
		{
			SetLock(playerInput, false);
		}

		/// <summary>
		/// Each flag in the mask is handled on its own. It applies isLock to the matching slot and
		/// hides that slot's layout controls when locking, or shows them when unlocking. Slots
		/// beyond the panel's count are skipped, so a mask like All works on panels with fewer
		/// slots.
		/// </summary>
		private void SetLock(int playerInput, bool isLock)
		{
			// Index i in unitCreators lines up with index i in the first player layout's bars and
			// buttons.
			if ((playerInput & PlayerInput.Unit1) > 0 && playerControlPanel.unitCreators.Count > 0)
			{
				playerControlPanel.unitCreators[0].locked = isLock;
				levelLayout.playerLevelLayout[0].unitCreatorBar[0].gameObject.SetActive(!isLock);
				levelLayout.playerLevelLayout[0].unitCreatorBtn[0].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Unit2) > 0 && playerControlPanel.unitCreators.Count > 1)
			{
				playerControlPanel.unitCreators[1].locked = isLock;
				levelLayout.playerLevelLayout[0].unitCreatorBar[1].gameObject.SetActive(!isLock);
				levelLayout.playerLevelLayout[0].unitCreatorBtn[1].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Unit3) > 0 && playerControlPanel.unitCreators.Count > 2)
			{
				playerControlPanel.unitCreators[2].locked = isLock;
				levelLayout.playerLevelLayout[0].unitCreatorBar[2].gameObject.SetActive(!isLock);
				levelLayout.playerLevelLayout[0].unitCreatorBtn[2].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Unit4) > 0 && playerControlPanel.unitCreators.Count > 3)
			{
				playerControlPanel.unitCreators[3].locked = isLock;
				levelLayout.playerLevelLayout[0].unitCreatorBar[3].gameObject.SetActive(!isLock);
				levelLayout.playerLevelLayout[0].unitCreatorBtn[3].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.UltraSkill1) > 0 && playerControlPanel.ultraSkillSlots.Count > 0)
			{
				playerControlPanel.ultraSkillSlots[0].locked = isLock;
				levelLayout.playerLevelLayout[0].ultraSkillBtn[0].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.UltraSkill2) > 0 && playerControlPanel.ultraSkillSlots.Count > 1)
			{
				playerControlPanel.ultraSkillSlots[1].locked = isLock;
				levelLayout.playerLevelLayout[0].ultraSkillBtn[1].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.UltraSkill3) > 0 && playerControlPanel.ultraSkillSlots.Count > 2)
			{
				playerControlPanel.ultraSkillSlots[2].locked = isLock;
				levelLayout.playerLevelLayout[0].ultraSkillBtn[2].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.UltraSkill4) > 0 && playerControlPanel.ultraSkillSlots.Count > 3)
			{
				playerControlPanel.ultraSkillSlots[3].locked = isLock;
				levelLayout.playerLevelLayout[0].ultraSkillBtn[3].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Skill1) > 0 && playerControlPanel.skillSlots.Count > 0)
			{
				playerControlPanel.skillSlots[0].locked = isLock;
				levelLayout.playerLevelLayout[0].skillSlotPos[0].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Skill2) > 0 && playerControlPanel.skillSlots.Count > 1)
			{
				playerControlPanel.skillSlots[1].locked = isLock;
				levelLayout.playerLevelLayout[0].skillSlotPos[1].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Skill3) > 0 && playerControlPanel.skillSlots.Count > 2)
			{
				playerControlPanel.skillSlots[2].locked = isLock;
				levelLayout.playerLevelLayout[0].skillSlotPos[2].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Skill4) > 0 && playerControlPanel.skillSlots.Count > 3)
			{
				playerControlPanel.skillSlots[3].locked = isLock;
				levelLayout.playerLevelLayout[0].skillSlotPos[3].gameObject.SetActive(!isLock);
			}

			if ((playerInput & PlayerInput.Skill5) > 0 && playerControlPanel.skillSlots.Count > 4)
			{
				playerControlPanel.skillSlots[4].locked = isLock;
				levelLayout.playerLevelLayout[0].skillSlotPos[4].gameObject.SetActive(!isLock);
			}

			// Pet flags only set lock properties on the panel and have no layout element to
			// toggle.
			if ((playerInput & PlayerInput.PetTarget) > 0)
			{
				playerControlPanel.IsLockAssistantSetTarget = isLock;
			}

			if ((playerInput & PlayerInput.PetSwitchMode) > 0)
			{
				playerControlPanel.IsLockAssistantSwitchControlType = isLock;
			}

			if ((playerInput & PlayerInput.PetMove) > 0)
			{
				playerControlPanel.IsLockAssistantGrab = isLock;
			}

			// The pause button is touched only if the layout has one; its enabled and active
			// states change together.
			if ((playerInput & PlayerInput.PauseButton) > 0 && levelLayout.pauseBtn != null)
			{
				levelLayout.pauseBtn.isEnabled = !isLock;
				levelLayout.pauseBtn.gameObject.SetActive(!isLock);
			}
		}

		/// <summary>
		/// Подсветить объект
		/// </summary>
		/// <param name="target"> объект </param>
		/// <param name="r"> радиус подсветки </param>
		/// <param name="isTargetUi"> объект является графическим элементом интерфейса? </param>
		protected void AddAccentOnWhatever(Transform target, float r, bool isTargetUi = true)
		{
			// Takes the first free highlight. When all ten are in use the list is empty and the
			// index throws, so hide the current set before adding more.
			var newAccent = freeAccent[0];

			// Each highlight has its own animator, so each one taken from the pool is shown.
			var anim = accentAnimators[newAccent];
			anim.SetBool("show", true);

			freeAccent.RemoveAt(0);
			busyAccent.Add(newAccent);

			// r scales the highlight uniformly; for example, 0.5 gives half the prefab's unit
			// size.
			newAccent.transform.localScale = new Vector3(r, r, r);

			// UI targets are followed directly; other targets are also passed the NGUI camera and
			// the main camera.
			if (isTargetUi)
			{
				newAccent.Folow(target);
			}
			else
			{
				newAccent.Folow(target, UICamera.mainCamera, Camera.main);
			}
		}

		/// <summary>
		/// Выключить всю подсветку
		/// </summary>
		protected void HideAccentOnWhatever()
		{
			// Loops over busyAccent before moving it to the free list, since changing a list
			// during foreach throws.
			foreach (var folower in busyAccent)
			{
				accentAnimators[folower].SetBool("show", false);

				folower.StopFolowing();
				folower.transform.localScale = Vector3.zero;
			}

			// Returns every highlight to the pool at once; calling this with nothing shown does
			// nothing.
			freeAccent.AddRange(busyAccent);
			busyAccent.Clear();
		}

		/// <summary>
		/// Показать жест пальцем для наглядности действия
		/// </summary>
		/// <param name="src"> Откуда </param>
		/// <param name="dst"> Куда </param>
		/// <param name="moveTime"> Скорость </param>
		protected void ShowGesture(Vector2 src, Vector2 dst, float moveTime = 1)
		{
			finger.ShowGesture(src, dst, moveTime);
		}

		/// <summary>
		/// Показать жест пальцем для наглядности действия
		/// </summary>
		/// <param name="pos"> где проиграть анимацию нажатия </param>
		protected void ShowGesture(Vector2 pos)
		{
			finger.ShowGesture(pos);
		}

		/// <summary>
		/// Скрыть жест пальцем
		/// </summary>
		protected void HideGesture()
		{
			finger.HideGesture();
		}

		/// <summary>
		/// Показать кнопку "Далее"
		/// </summary>
		protected UIButton ShowNextButton(string buttonLabel = "")
		{
			// Returns the button so callers can attach their click handler after showing it.
			levelLayout.nextBtn.gameObject.SetActive(true);
			return levelLayout.nextBtn;
		}

		/// <summary>
		/// Скрыть кнопку "Далее"
		/// </summary>
		protected void HideNextButton()
		{
			// Clearing onClick means each step attaches a fresh handler and older ones cannot fire
			// later.
			levelLayout.nextBtn.onClick.Clear();
			levelLayout.nextBtn.gameObject.SetActive(false);
		}
	}
}
