// The host's part: the credits scene the last story level loads (what Unity would load from
// credits.unity): the closing captions, a skip button and the finish popup controller.
using Assets.scripts.inGame.inGamePipeline;
using Assets.scripts.lobby;
using UnityEngine;

namespace Host
{
    public static class CreditsScene
    {
        public const string Name = "credits";

        public static void Build()
        {
            Cameras.MainCamera();
            var ui = Cameras.UIRoot();

            var credits = Kit.Go("Credits", ui);
            var cutscene = Kit.Add<LastCutsceneController>(credits);
            Kit.Set(cutscene, "finishPopupController", Kit.Add<FinishPopupController>(Kit.Go("FinishPopup", credits)));
            var skip = Kit.Button(credits, "SkipBtn");
            skip.isEnabled = false;
            Kit.Set(cutscene, "skipButton", skip);

            Kit.Set(cutscene, "thanksAndDevelopersDelay", 0.5f);
            Kit.Set(cutscene, "thanksAndDevelopersAnim", Block(credits, "ThanksAndDevelopers", "Thanks for playing!", "Made by the developers"));
            Kit.Set(cutscene, "thanksAndDevelopersTime", 2f);
            Kit.Set(cutscene, "girlfriendsDelay", 0.5f);
            Kit.Set(cutscene, "girlfriendsAnim", Block(credits, "Girlfriends", "Special thanks to our girlfriends"));
            Kit.Set(cutscene, "girlfriendsTime", 2f);

            var helpersRoot = Kit.Go("Helpers", credits);
            Kit.Label(helpersRoot, "Caption", "Helpers");
            var page = Kit.Go("HelpersPage", helpersRoot);
            for (var i = 1; i <= 3; i++)
                Kit.Label(page, "Helper" + i, "");
            Kit.Set(cutscene, "helpersRootDelay", 0.5f);
            Kit.Set(cutscene, "helpersRootAnim", Kit.Fade(helpersRoot, 0.3f));
            Kit.Set(cutscene, "helpersDelay", 0.2f);
            Kit.Set(cutscene, "helpersAnim", Kit.Fade(page, 0.3f));
            Kit.Set(cutscene, "helpersTime", 1.5f);
            // Helper name lists, one name a line, in StreamingAssets (shipped with Host.exe).
            Kit.Set(cutscene, "enHelpersFileName", "credits_helpers_en.txt");
            Kit.Set(cutscene, "ruHelpersFileName", "credits_helpers_ru.txt");

            // The opening fade plays on load; the captions start when it ends.
            var intro = Kit.Fade(Kit.Go("Intro", credits), 1f);
            intro.AddOnFinished(new EventDelegate(cutscene.RunCaptions));
            intro.enabled = true;

            Kit.ActivateRoots();
        }

        private static UITweener Block(GameObject parent, string name, params string[] lines)
        {
            var block = Kit.Go(name, parent);
            for (var i = 0; i < lines.Length; i++)
                Kit.Label(block, "Line" + (i + 1), lines[i]);
            return Kit.Fade(block, 0.3f);
        }
    }
}
