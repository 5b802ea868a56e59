// The host's part: the "lobby" scene (what Unity would load from lobby.unity): cameras, the NGUI root,
// the menu rows, the level selector, settings buttons, popup openers and the first-run hints.
using System.Collections.Generic;
using Assets.scripts.lobby;
using Assets.scripts.ZenviTia.Controllers;
using UnityEngine;

namespace Host
{
    public static class LobbyScene
    {
        public static void Build()
        {
            Cameras.MainCamera();
            var ui = Cameras.UIRoot();
            Kit.Add<LobbyToInGamePasserCleaner>(Kit.Root("PasserCleaner"));
            Kit.Add<DataTest>(Kit.Root("DataTest"));

            var lobby = Kit.Add<LobbyController>(Kit.Go("Lobby", ui));
            lobby._titleAnimator = Kit.Animator(Kit.Go("Title", ui), "show", "hidePrevLvlSelector", "showAfterLvlSelector");
            lobby._startShowTitleDelay = 0.5f;
            lobby._startShowFirstRowDelay = 1f;
            lobby._publicShowRowDelay = 0.3f;
            lobby._publicHideRowDelay = 0f;
            lobby._prevLvlSelectorHideRowDelay = 0f;
            lobby._afterLvlSelectorShowRowDelay = 0.3f;
            lobby._showLvlSelectorDelay = 0.3f;
            lobby._hideLvlSelectorDelay = 0f;

            // Back works on every row (and quits from the first one).
            Kit.Button(ui, "BackBtn", lobby.onBackBtn);

            var mainRow = Kit.Go("MainRow", ui);
            var storyBtn = Kit.Button(mainRow, "StoryBtn", lobby.onStoryBtn);
            Kit.Button(mainRow, "VersusBtn", lobby.onVersusBtn);
            SettingsButtons(mainRow);
            PopupButtons(mainRow);

            var versusRow = Kit.Go("VersusRow", ui);
            Kit.Button(versusRow, "VsBotBtn", lobby.onVsBotBtn);
            Kit.Label(versusRow, "VersusTitle", "versus");

            var vsBotRow = Kit.Go("VsBotRow", ui);
            Kit.Label(vsBotRow, "VsBotTitle", "vs bot");
            foreach (var level in Levels.BotLevels)
                BotLevelButton(vsBotRow, level);

            lobby._lobbyRowTweeners = new UITweener[] { Kit.Fade(mainRow, 0.3f), Kit.Fade(versusRow, 0.3f), Kit.Fade(vsBotRow, 0.3f) };

            var selector = Kit.Go("LevelSelector", ui);
            lobby._lvlSelectorTweener = Kit.Fade(selector, 0.3f);
            var caption = Kit.Go("Caption", selector);
            Kit.Add<TextMesh>(caption);
            Kit.Set(Kit.Add<TextMeshLocalize>(caption), "stringKey", "lvl_0_1_dscr");
            var loading = Kit.Add<StoryInGameLoadingController>(selector);
            // The level buttons: the tutorial, the story, survival.
            loading._inGameLoadingTriggers = new List<InGameLoadingTrigger> { LevelButton(selector, "lvl_0_1", Levels.TutorialNames[0]) };
            foreach (var id in Levels.StoryLevelIds)
                loading._inGameLoadingTriggers.Add(LevelButton(selector, id, Levels.LevelPrefabName(id)));
            loading._inGameLoadingTriggers.Add(LevelButton(selector, "lvl_survival", Levels.SurvivalName));

            // The first-run hints start once the first menu row has shown.
            var hints = Kit.Add<LobbyHintController>(Kit.Go("LobbyHints", ui));
            Kit.Set(hints, "blackoutAnim", Kit.Blackout(hints.gameObject));
            Kit.Set(hints, "hint0", Kit.Hint(hints.gameObject, "Hint0", "Tap Story to choose a level"));
            Kit.Set(hints, "storyModeButton", storyBtn);
            Kit.Set(hints, "hint1", Kit.Hint(hints.gameObject, "Hint1", "Start with the tutorial"));
            Kit.Set(hints, "levelButton", loading._inGameLoadingTriggers[0].GetComponent<UIButton>());
            lobby._lobbyRowTweeners[0].AddOnFinished(new EventDelegate(hints.TryShowHint));

            Kit.ActivateRoots();
        }

        private static void SettingsButtons(GameObject row)
        {
            var music = Kit.Add<MusicButtonController>(Kit.Go("MusicBtn", row));
            music._isMusicToggle = Kit.Add<UIToggle>(music.gameObject);
            Kit.Clicks(music.gameObject, music.onButton);

            var sound = Kit.Add<SoundButtonController>(Kit.Go("SoundBtn", row));
            sound._isSoundToggle = Kit.Add<UIToggle>(sound.gameObject);
            Kit.Clicks(sound.gameObject, sound.onButton);
        }

        private static void PopupButtons(GameObject row)
        {
            var howToPlay = Kit.Add<ShowConcretePopupController>(Kit.Go("HowToPlayBtn", row));
            howToPlay._popupName = Popups.HowToPlay;
            Kit.Clicks(howToPlay.gameObject, howToPlay.onButton);

            var about = Kit.Set(Kit.Add<PopupOpener>(Kit.Go("AboutBtn", row)), "popupName", Popups.About);
            Kit.Clicks(about.gameObject, about.OpenPopup);

            // NGUI's "OnClick" message already reaches OpenURLButton.OnClick; its required UIButton is left
            // unchecked so the onClick list (where OpenURLButton adds OnClick again) does not open the link twice.
            var rate = Kit.Go("RateBtn", row);
            Kit.Add<UIButton>(rate).enabled = false;
            Kit.Set(Kit.Add<OpenURLButton>(rate), "url", "https://play.google.com/store/apps");
        }

        /// <summary>A quick battle against the bot: loads its model straight into the battle (no upgrades popup).</summary>
        private static void BotLevelButton(GameObject row, string levelId)
        {
            var go = Kit.Go("Level_" + levelId, row);
            Kit.Label(go, "Title", Localization.Get(levelId + "_title"));
            var loader = Kit.Add<SceneLoaderController>(go);
            loader._inGameModelPrefabName = Levels.LevelPrefabName(levelId);
            loader._lvlModelName = levelId;
            loader._hint = true;
            Kit.Clicks(go, loader.LoadInGame);
            Kit.Add<LevelButtonLocker>(go);
        }

        /// <summary>
        /// A level button: lock and stars from saved progress, and a trigger that starts the level's model.
        /// Survival also gets the locker that disables it when only story levels may run.
        /// </summary>
        private static InGameLoadingTrigger LevelButton(GameObject selector, string levelId, string prefabName)
        {
            var go = Kit.Go("Level_" + levelId, selector);
            Kit.Add<UIButton>(go);
            Kit.Add<LvlModelPointer>(go)._lvlModelName = levelId;
            Kit.Label(go, "Title", Localization.Get(levelId + "_title"));
            var button = Kit.Add<StoryLevelButton>(go);
            Kit.Set(button, "lockToggle", Kit.Toggle(go, "Lock"));
            Kit.Set(button, "starToggles", new[] { Kit.Toggle(go, "Star1"), Kit.Toggle(go, "Star2"), Kit.Toggle(go, "Star3") });
            if (prefabName == Levels.SurvivalName)
                Kit.Add<LevelButtonLocker>(go);
            var trigger = Kit.Add<InGameLoadingTrigger>(go);
            trigger._inGameModelPrefabName = prefabName;
            return trigger;
        }
    }
}
