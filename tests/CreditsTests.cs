/*
 * Wins the last story level from the lobby, then Watch steps the credits in waits of 0.1 until a
 * WinPopup exists, recording each caption and helper page once, as it changes. A helper page is
 * recorded as its three labels joined by '|', so the expected lists are built from the same
 * helpers file the credits read. The second test rewrites that file and puts its bytes back in
 * finally, because the other test reads it too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The credits the last story level's win moves to, with the finish popup.</summary>
public class CreditsTests
{
    /// <summary>The helper file LastCutsceneController reads: English only when no language is set.</summary>
    private static string HelpersFile()
    {
        return Path.Combine(Application.streamingAssetsPath, Localization.language == "" ? "credits_helpers_en.txt" : "credits_helpers_ru.txt");
    }

    /// <summary>Unlocks every level, starts the last one from the lobby and wins it: the credits scene loads.</summary>
    private static void WinLastLevel()
    {
        Play.Start();
        Play.Do("wait 2", "gui Test it", "click StoryBtn", "wait 1", "click Level_lvl_4_1", "wait 1", "click PlayBtn", "wait 2");
        // Wins by dealing one Damage to the base of the panel in group 2, with the last argument
        // equal to that base's startHealth.
        var aiBase = Object.FindObjectsOfType<ControlPanel>().First(p => p.groupId == 2).myBase;
        aiBase.damage(null, new Bullet.Damage(0, 0, 0, 0, aiBase.startHealth));
        Play.Do("wait 1");
        Assert.Equal("credits", EngineHost.CurrentScene);
    }

    private static string Text(string path)
    {
        var go = Play.Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    /// <summary>Runs the credits until the win popup opens, noting each caption and helper page as it shows.</summary>
    private static List<string> Watch(Action onHelpers = null)
    {
        var seen = new List<string>();
        for (var i = 0; Object.FindObjectsOfType<WinPopup>().Length == 0; i++)
        {
            // Fails after 300 polls instead of looping forever when the popup never opens.
            Assert.True(i < 300, "timed out");
            var shown = Text("ThanksAndDevelopers/Line1") ?? Text("Girlfriends/Line1")
                ?? (Play.Find("HelpersPage") != null ? Text("Helper1") + "|" + Text("Helper2") + "|" + Text("Helper3") : null);
            // An entry is added only when it differs from the last one, so a caption that stays up
            // over many polls counts once.
            if (shown != null && (seen.Count == 0 || seen.Last() != shown))
                seen.Add(shown);
            if (shown != null && shown.Contains("|") && onHelpers != null)
            {
                // The callback runs on the first helper page only and is then cleared.
                onHelpers();
                onHelpers = null;
            }
            Play.Do("wait 0.1");
        }
        return seen;
    }

    [Fact]
    public void Captions_and_helper_pages_run_then_the_win_popup_opens_once()
    {
        WinLastLevel();
        var names = File.ReadAllLines(HelpersFile());
        Assert.Equal(5, names.Length);

        // With five names, the first page shows names 0 to 2 and the second page shows names 3 and
        // 4. On that second page Helper3 gives null, which concatenation turns into nothing, hence
        // the trailing '|'.
        Assert.Equal(new[] { "Thanks for playing!", "Special thanks to our girlfriends",
            string.Join("|", names.Take(3)), names[3] + "|" + names[4] + "|" }, Watch());
        Play.Do("wait 3");
        var popup = Object.FindObjectsOfType<WinPopup>().Single();
        Assert.Equal("Victory", Text("WinPopup(Clone)/Title"));
        Assert.False(Play.Find("SkipBtn").GetComponent<UIButton>().isEnabled);

        Play.Do("click ToLobbyBtn", "wait 1");
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Assert.True(popup == null);
    }

    [Fact]
    public void Skip_while_a_short_helper_list_shows_opens_the_popup_once()
    {
        var file = HelpersFile();
        var original = File.ReadAllBytes(file);
        try
        {
            File.WriteAllLines(file, new[] { "Anna", "Boris" });
            WinLastLevel();
            Assert.False(Play.Find("SkipBtn").GetComponent<UIButton>().isEnabled);

            // Skip(2) drops the two captions and leaves only the helper page on which the skip
            // click lands.
            Assert.Equal(new[] { "Anna|Boris|" }, Watch(() => Play.Do("click SkipBtn")).Skip(2));
            Assert.False(Play.Find("SkipBtn").GetComponent<UIButton>().isEnabled);
            Play.Do("wait 5");
            Assert.Null(Play.Find("HelpersPage"));
            Assert.Single(Object.FindObjectsOfType<WinPopup>());
        }
        finally
        {
            File.WriteAllBytes(file, original);
        }
    }
}
