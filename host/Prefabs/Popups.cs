// The host's part: the popup prefabs PopupManager loads from Resources by name (what Unity would
// load from the prefab assets in a Resources folder).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Each constant is passed to Kit.Prefab by Root and is also the name registered with Game.
    /// </summary>
    public static class Popups
    {
        public const string Pause = "PausePopup";
        public const string Win = "WinPopup";
        public const string Lose = "LosePopup";
        public const string SurvivalFinish = "SurvivalFinishPopup";
        public const string Upgrades = "UpgradesPopup";
        public const string HowToPlay = "HowToPlayPopup";
        public const string About = "AboutPopup";

        /// <summary>
        /// Each builder runs once here, so every name maps to one built object; Upgrades comes from
        /// UpgradesPopup.Build.
        /// </summary>
        public static void Register()
        {
            Game.Register(Pause, PausePopup());
            Game.Register(Win, WinPopup());
            Game.Register(Lose, LosePopup());
            Game.Register(SurvivalFinish, SurvivalPopup());
            Game.Register(HowToPlay, HowToPlayPopup());
            Game.Register(About, AboutPopup());
            Game.Register(Upgrades, UpgradesPopup.Build());
        }

        /// <summary>The popup object with its component, a title and a show tween (unscaled, as popups run while paused).</summary>
        public static T Root<T>(string name, string title) where T : BaseNGUIPopup
        {
            var go = Kit.Prefab(name);
            var popup = Kit.Add<T>(go);
            // The title is a label child named Title.
            Kit.Label(go, "Title", title);
            // Kit.Set fills a field by its name, here showTweener.
            Kit.Set(popup, "showTweener", Kit.Pop(go, 0.8f));
            return popup;
        }

        private static GameObject PausePopup()
        {
            var popup = Root<PausePopup>(Pause, "Pause");
            // The three buttons share one parent, so hideOnPause lists that single object.
            var buttons = Kit.Go("Buttons", popup.gameObject);
            // Each button names the popup method to call as a string, e.g. onResumeBtn.
            Kit.Button(buttons, "ResumeBtn", popup, "onResumeBtn");
            Kit.Button(buttons, "RestartBtn", popup, "onRestartGameBtn");
            Kit.Button(buttons, "ExitBtn", popup, "onExitGameBtn");
            Kit.Set(popup, "hideOnPause", new List<GameObject> { buttons });
            return popup.gameObject;
        }

        private static GameObject WinPopup()
        {
            var popup = Root<WinPopup>(Win, "Victory");
            FinishButtonsAndStatistics(popup);
            var stars = Kit.Go("Stars", popup.gameObject);
            // Three toggles in star order.
            popup._starToogles = new[] { Kit.Toggle(stars, "Star1"), Kit.Toggle(stars, "Star2"), Kit.Toggle(stars, "Star3") };
            popup._upgradePointLabel = Kit.Label(popup.gameObject, "UpgradePoints", "0");
            popup._upgradePointsTweener = Kit.Pop(popup._upgradePointLabel.gameObject, 1.3f);
            popup._starAnimDelay1 = 0.5f;
            popup._starAnimDelay2 = 0.3f;
            popup._upgradePointsAnimDelay1 = 0.3f;
            popup._upgradePointsAnimDelay2 = 0.2f;

            // A first win shows a hint on the upgrade points after a while.
            var hints = Kit.Add<WinPopupHintController>(popup.gameObject);
            Kit.Set(hints, "delay", 5f);
            Kit.Set(hints, "blackoutAnim", Kit.Blackout(popup.gameObject));
            Kit.Set(hints, "hint1", Kit.Hint(popup.gameObject, "Hint1", "Spend the new points in the upgrades before the next level"));
            return popup.gameObject;
        }

        private static GameObject LosePopup()
        {
            // Registered as Lose but built on LossPopup. Its extra label shows the available
            // upgrade points.
            var popup = Root<LossPopup>(Lose, "Defeat");
            FinishButtonsAndStatistics(popup);
            Kit.Set(popup, "availableUpgradePointsLabel", Kit.Label(popup.gameObject, "UpgradePoints", "0"));
            return popup.gameObject;
        }

        private static GameObject SurvivalPopup()
        {
            var popup = Root<SurvivalGameFinishPopup>(SurvivalFinish, "Survival");
            FinishButtonsAndStatistics(popup);
            // Both time labels start empty.
            popup._bestTimeLabel = Kit.Label(popup.gameObject, "BestTime", "");
            popup._currentTimeLabel = Kit.Label(popup.gameObject, "CurrentTime", "");
            return popup.gameObject;
        }

        private static void FinishButtonsAndStatistics(BaseGameFinishPopup popup)
        {
            // Every finish popup gets the same two buttons and two statistic widgets, the player's
            // first and the enemy's second.
            Kit.Button(popup.gameObject, "ToLobbyBtn", popup, "onGoToLobbyBtn");
            Kit.Button(popup.gameObject, "RestartBtn", popup, "onRestartGameBtn");
            popup._player1StatisticWidget = StatisticWidget(popup.gameObject, "PlayerStatistics");
            popup._player2StatisticWidget = StatisticWidget(popup.gameObject, "EnemyStatistics");
        }

        private static InGameStatisticWidget StatisticWidget(GameObject parent, string name)
        {
            var widget = Kit.Add<InGameStatisticWidget>(Kit.Go(name, parent));
            widget._destroyedUnitsLabel = Kit.Label(widget.gameObject, "Destroyed", "");
            // Lost units take a list of labels, and one is built here.
            widget._lostUnitsLabel = new List<UILabel> { Kit.Label(widget.gameObject, "Lost", "") };
            widget._durationLabel = Kit.Label(widget.gameObject, "Duration", "");
            return widget;
        }

        /// <summary>How to play: a main page with two tab buttons; a tab swaps the page for its content.</summary>
        private static GameObject HowToPlayPopup()
        {
            var popup = Root<HowToPlayPopup>(HowToPlay, "How to play");
            var go = popup.gameObject;
            Kit.Button(go, "HowToPlayBackBtn", popup, "OnBackButton");
            Kit.Set(popup, "closeButtonToggle", Kit.Toggle(go, "CloseIcon", true));
            var main = Kit.Go("MainTab", go);
            // TabRoot starts hidden while MainTab stays visible.
            var tabRoot = Kit.Hidden("TabRoot", go);
            Kit.Set(popup, "tabTitleLabel", Kit.Label(tabRoot, "TabTitle", ""));
            var content = Kit.Go("Content", tabRoot);
            Kit.Set(popup, "contentScrollView", Kit.Add<UIScrollView>(content));
            Kit.Set(popup, "mainTabRoot", main);
            Kit.Set(popup, "tabRoot", tabRoot);
            Kit.Set(popup, "tabs", new List<HowToPlayPopup.HowToPlayTab> { Tab(main, content, "Units", 1), Tab(main, content, "Skills", 2) });
            return go;
        }

        private static HowToPlayPopup.HowToPlayTab Tab(GameObject main, GameObject content, string name, int n)
        {
            // Pages start hidden. The page text is localized when the popup is built, while the
            // tab keeps only the title's key.
            var page = Kit.Hidden(name + "Page", content);
            Kit.Label(page, "Text", Localization.Get("howto_tab" + n + "_text"));
            return new HowToPlayPopup.HowToPlayTab
            {
                Title = "howto_tab" + n + "_title",
                Content = page,
                Button = Kit.Button(main, name + "TabBtn")
            };
        }

        /// <summary>A plain popup the lobby opens with PopupOpener.</summary>
        private static GameObject AboutPopup()
        {
            // Uses only the base popup component: a text and a close button wired to
            // onCloseButton.
            var popup = Root<BaseNGUIPopup>(About, "About");
            Kit.Label(popup.gameObject, "Text", "A battle of two bases. Build units, use skills, bring your pet.");
            Kit.Button(popup.gameObject, "CloseBtn", popup, "onCloseButton");
            return popup.gameObject;
        }
    }
}
