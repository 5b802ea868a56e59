/*
 * Scripts a unit tutorial as a chain of timed steps, where each step shows a message or prefab and
 * moves on after an Invoke delay, a Next click or a unit event. At start the enemy AI is stopped
 * and all input is locked. The enemy then spawns four damaged units, and time freezes after the
 * second so the player must order unit 2. When all four are destroyed, one more enemy unit starts
 * a quiz in which only the fourth unit button counts as right. Choosing it restores the buttons,
 * unlocks input except pause, resumes the enemy AI and completes the lesson.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.inGame.inGamePipeline
{
	public class UnitTutorialProcessingScenario : TutorialProcessingScenario
    {
        public Animator _roboDiagramPrefab;
        public AudioClip _rightSound;

        /// <summary>
        /// Hint messages shown in turn when the player picks a wrong unit during the quiz; they are
        /// looked up once, when the scenario object is constructed.
        /// </summary>
        private readonly string[] wrongPhrase =
        {
            Localization.Get("tutor_unit_wrong1Msg"),
            Localization.Get("tutor_unit_wrong2Msg"),
            Localization.Get("tutor_unit_wrong3Msg"),
            Localization.Get("tutor_unit_wrong4Msg"),
            Localization.Get("tutor_unit_wrong5Msg")
        };

        private Animator roboDiagram;

        /// <summary>
        /// Counts of first-pack enemy units spawned so far and still alive; the pack ends when the
        /// alive count reaches zero.
        /// </summary>
        private int firstUnitPack_created;
        private int firstUnitPack_left;
        private int wrongPhraseIndex;

        /// <summary>
        /// Stops the delayed hide of the pet hint once the first pack is over, so it does not hide
        /// the messages that come after it.
        /// </summary>
        private bool IsShowAssistantNote;

        private EventDelegate wrongUnitDelegate;
        private EventDelegate rightUnitDelegate;
        private bool isRightUnit;
        /// <summary>
        /// Copies of the four unit buttons' original onClick lists, saved before the quiz replaces
        /// them and put back in OnRightUnit.
        /// </summary>
        private Dictionary<UIButton, List<EventDelegate>> unitButtonHandlers = new Dictionary<UIButton, List<EventDelegate>>();

        protected override void OnLvlRunned()
        {
            base.OnLvlRunned();
            preWinPhrases = new List<string> {Localization.Get("tutor_unit_finishMsg")};

            StopEnemyAI();
            // All locks every input; individual buttons are unlocked later as each step needs them.
            LockPlayerInput(PlayerInput.All);
            Invoke(TutorEnter, 1);
        }

        private void TutorEnter()
        {
            ShowAccentOnMainPersons();
            Invoke(ShowMessage1, 1);
        }

        private void ShowMessage1()
        {
            ShowMessageToPlayer(Localization.Get("tutor_unit_startMsg"));
            Invoke(()=>
			{
				var btn = ShowNextButton();
				btn.onClick.Add(new EventDelegate(HideMessage1));
			}, 2);
        }

        private void HideMessage1()
        {
            // UIButton.current is the Next button being clicked; clearing its handlers stops this
            // step from firing again when a later step reuses the same button.
            UIButton.current.onClick.Clear();
            HideNextButton();
            HideMessageToPlayer();
            ShowRoboDiagram();
        }

        private void ShowRoboDiagram()
        {
            roboDiagram = Instantiate(_roboDiagramPrefab);
            Invoke(ShowMessage2, 2);
        }

        private void ShowMessage2()
        {
            ShowMessageToPlayer(Localization.Get("tutor_unit_foodChainMsg"));
            Invoke(() =>
            {
                var btn = ShowNextButton();
                btn.onClick.Add(new EventDelegate(HideMessage2));
            }, 2);
        }

        private void HideMessage2()
        {
            UIButton.current.onClick.Clear();

            // The diagram is not destroyed here; its animator gets the destroy trigger and the
            // reference is dropped.
            roboDiagram.SetTrigger("destroy");
            roboDiagram = null;

            HideNextButton();
            HideMessageToPlayer();
            HideAccentOnMainPersons();
            CreateFirstPackUnit();
        }

        private void CreateFirstPackUnit()
        {
            // Four spawns are scheduled at 2, 4, 6 and 8 seconds, and the enemy resource is
            // refilled to its limit before each createUnit call.
            firstUnitPack_left = 4;
            firstUnitPack_created = 0;
            enemyControlPanel.unitCreators[0].createUnitEventHandler += OnCreateUnitFromFirstPackEvent;
            for (int i = 0; i < 4; i++)
            {
                Invoke(
                    () =>
                    {
                        enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
                        enemyControlPanel.unitCreators[0].createUnit();
                    }
                    , 2 * (i + 1));
            }
        }

        private void OnCreateUnitFromFirstPackEvent(Unit unit)
        {
            firstUnitPack_created++;
            unit.Destroyed += OnFirstUnitPackDestroyed;
            // Each first-pack unit loses a third of its starting health as soon as it is created.
            unit.damage(null, new Bullet.Damage(0, 0, 0, 0, healthDmg: unit.startHealth/3f));
            // After the second spawn, time is frozen and the player is prompted to order unit 2.
            if (firstUnitPack_created == 2)
            {
                SetTimeScale(0);
                ShowFirstFinger();
            }
            // Unsubscribes after the fourth spawn, so later units from this creator are not
            // counted.
            if (firstUnitPack_created >= 4)
            {
                enemyControlPanel.unitCreators[0].createUnitEventHandler -= OnCreateUnitFromFirstPackEvent;
            }
        }

        private void ShowFirstFinger()
        {
            var tr = levelLayout.playerLevelLayout[0].unitCreatorBtn[1].transform;
            AddAccentOnWhatever(tr, 1);
            ShowGesture(tr.position);
            ShowMessageToPlayer(Localization.Get("tutor_unit_firstPackMsg"));
            // Only the second unit button is opened, and its order event, not the click, ends this
            // step.
            UnlockPlayerInput(PlayerInput.Unit2);
            playerControlPanel.unitCreators[1].orderOnUnitCreatingEventHandler += OnCreateUnitAgainstFromFirstPackEvent;
            IsShowAssistantNote = true;
            playerControlPanel.myBase.GotDamage += OnPlayerBaseDamage;
        }

        /// <summary>
        /// Shows the pet hint when the player base is hit while the assistant holds a fixed
        /// position, its weapon warming is zero and no message is shown; the hint hides after 2 s
        /// unless the first pack has ended by then.
        /// </summary>
        private void OnPlayerBaseDamage(Unit sender, Bullet bullet, Bullet.Damage dmg)
        {
            if (playerControlPanel.assistant != null && playerControlPanel.assistant.controlType == UnitAssistant.ControlType.fixedPos && !IsMessage())
            {
                var weapon = playerControlPanel.assistant.rangeWeapon;
                if (weapon.Warming <= float.Epsilon)
                {
                    ShowMessageToPlayer(Localization.Get("tutor_unit_petNoteMsg"));
                    Invoke(() =>
                    {
                        if(IsShowAssistantNote)
                            HideMessageToPlayer();
                    }, 2);
                }
            }
        }

        private void OnCreateUnitAgainstFromFirstPackEvent(Transform unitPlace)
        {
            // One-shot: it unsubscribes first, then moves the unlocked button from unit 2 to unit
            // 1 and resumes time.
            playerControlPanel.unitCreators[1].orderOnUnitCreatingEventHandler -= OnCreateUnitAgainstFromFirstPackEvent;
            LockPlayerInput(PlayerInput.Unit2);
            UnlockPlayerInput(PlayerInput.Unit1);
            HideMessageToPlayer();
            HideAccentOnWhatever();
            HideGesture();
            SetTimeScale(1);
        }

        /// <summary>
        /// Runs on each first-pack unit's destruction; when the alive count reaches zero, the pet
        /// hint stops and the quiz step begins.
        /// </summary>
        private void OnFirstUnitPackDestroyed(Unit sender)
        {
            sender.Destroyed -= OnFirstUnitPackDestroyed;
            firstUnitPack_left--;
            if (firstUnitPack_left == 0)
            {
                IsShowAssistantNote = false;
                playerControlPanel.myBase.GotDamage -= OnPlayerBaseDamage;
                ShowMessage3();
            }
        }

        private void ShowMessage3()
        {
            // Refills the enemy resource and spawns one unit from the third enemy creator; one
            // second later time freezes and the quiz starts.
            enemyControlPanel.rFactory.Value = enemyControlPanel.rFactory.ResourceLimit;
            enemyControlPanel.unitCreators[2].createUnit();
            Invoke(() =>
            {
                SetTimeScale(0);
                UnlockPlayerInput(PlayerInput.Unit1 | PlayerInput.Unit2 | PlayerInput.Unit3 | PlayerInput.Unit4);
                ShowMessageToPlayer(Localization.Get("tutor_unit_secondPackMsg"));

                wrongUnitDelegate = new EventDelegate(OnWrongUnit);
                rightUnitDelegate = new EventDelegate(OnRightUnit);
                // Dictionary.Add throws on a key already present, so this block must not run again
                // before OnRightUnit clears the dictionary.
                unitButtonHandlers.Add(levelLayout.playerLevelLayout[0].unitCreatorBtn[0],
                    new List<EventDelegate>(levelLayout.playerLevelLayout[0].unitCreatorBtn[0].onClick));
                unitButtonHandlers.Add(levelLayout.playerLevelLayout[0].unitCreatorBtn[1],
                    new List<EventDelegate>(levelLayout.playerLevelLayout[0].unitCreatorBtn[1].onClick));
                unitButtonHandlers.Add(levelLayout.playerLevelLayout[0].unitCreatorBtn[2],
                    new List<EventDelegate>(levelLayout.playerLevelLayout[0].unitCreatorBtn[2].onClick));
                unitButtonHandlers.Add(levelLayout.playerLevelLayout[0].unitCreatorBtn[3],
                    new List<EventDelegate>(levelLayout.playerLevelLayout[0].unitCreatorBtn[3].onClick));

                levelLayout.playerLevelLayout[0].unitCreatorBtn[0].onClick.Clear();
                levelLayout.playerLevelLayout[0].unitCreatorBtn[0].onClick.Add(wrongUnitDelegate);

                levelLayout.playerLevelLayout[0].unitCreatorBtn[1].onClick.Clear();
                levelLayout.playerLevelLayout[0].unitCreatorBtn[1].onClick.Add(wrongUnitDelegate);

                levelLayout.playerLevelLayout[0].unitCreatorBtn[2].onClick.Clear();
                levelLayout.playerLevelLayout[0].unitCreatorBtn[2].onClick.Add(wrongUnitDelegate);

                // The fourth button keeps its own handlers and gains the right-answer handler, so
                // choosing it also places the normal unit order.
                levelLayout.playerLevelLayout[0].unitCreatorBtn[3].onClick.Add(rightUnitDelegate);

            }, 1);
            
        }

        private void OnWrongUnit()
        {
            ShowMessageToPlayer(wrongPhrase[wrongPhraseIndex]);
            // The index wraps around, so after the fifth phrase it returns to 0.
            wrongPhraseIndex = (wrongPhraseIndex + 1)%wrongPhrase.Length;
            // The captured index lets a delayed hide act only if no newer wrong pick has replaced
            // the message; picks at 0 s and 1 s mean the first hide, at 2 s, is skipped.
            var wrongPhraseIndexCopy = wrongPhraseIndex;
            Invoke(()=>
			{
				if(!isRightUnit && wrongPhraseIndexCopy == wrongPhraseIndex)
					HideMessageToPlayer();
			},2);
        }

        private void OnRightUnit()
        {
            isRightUnit = true;
            // Assigning the saved lists back restores the original handlers and removes the wrong
            // and right delegates.
            levelLayout.playerLevelLayout[0].unitCreatorBtn[0].onClick = unitButtonHandlers[levelLayout.playerLevelLayout[0].unitCreatorBtn[0]];
            levelLayout.playerLevelLayout[0].unitCreatorBtn[1].onClick = unitButtonHandlers[levelLayout.playerLevelLayout[0].unitCreatorBtn[1]];
            levelLayout.playerLevelLayout[0].unitCreatorBtn[2].onClick = unitButtonHandlers[levelLayout.playerLevelLayout[0].unitCreatorBtn[2]];
            levelLayout.playerLevelLayout[0].unitCreatorBtn[3].onClick = unitButtonHandlers[levelLayout.playerLevelLayout[0].unitCreatorBtn[3]];
            
            unitButtonHandlers.Clear();
            ShowMessageToPlayer(Localization.Get("tutor_unit_rightMsg"));
            Invoke(()=>
			{
				HideMessageToPlayer();
			},3f);
            SetTimeScale(1);
            AudioSource.PlayClipAtPoint(_rightSound, Camera.main.transform.position, 0.5f);

            // Every input except the pause button is unlocked.
            UnlockPlayerInput(PlayerInput.All & ~PlayerInput.PauseButton);
            // The enemy resource is emptied before its AI resumes.
            enemyControlPanel.rFactory.Value = 0;
            RunEnemyAI();
            OnLessonComplete(true);
        }
    }
}
