/*
 * Plays one level from the lobby on a fresh temporary save, forces the outcome by setting a base's
 * health, then checks the result popups, stars, upgrade points, saved results and scene changes.
 * Enter must run first in every test, because it creates the save, unlocks levels through the
 * lobby's test button, reloads, sets the level's prior stars and seeds Random before clicking
 * through to the battle. The other helpers only read or change the running game: they find a
 * side's ControlPanel by group, read popup labels and star toggles, and capture console output.
 * Play.Start(save) later reloads the same save to prove what was persisted.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Survival, the story result and pause, played from the lobby.</summary>
public class ResultTests
{
    /// <summary>
    /// Temporary save folder set by Enter, reused by Play.Start to reload the same data.
    /// </summary>
    private string save;

    /// <summary>Every level unlocked with one star (DataTest's button), the restarted game, then the level started from the lobby.</summary>
    private void Enter(string level, int stars = 1)
    {
        // A new Guid per call keeps each test's save data apart.
        save = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Play.Start(save);
        Play.Do("wait 1", "gui Test it");
        Play.Start(save);
        // Set after the reload and before entering, so the result logic compares against this
        // value; 0 makes the win count as the level's first.
        Level(level).Stars = stars;
        // Fixed seed so random draws during the level repeat from run to run.
        UnityEngine.Random.InitState(7);
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_" + level, "wait 1", "click PlayBtn", "wait 1");
    }

    private static LevelUserData Level(string id) { return DataStorage.Instance.GetData<LevelData>(id).LevelUD; }

    /// <summary>
    /// First throws if no panel has that group; in these tests group 1 is the player and group 2
    /// the enemy.
    /// </summary>
    private static ControlPanel Panel(int group) { return Object.FindObjectsOfType<ControlPanel>().First(p => p.groupId == group); }

    /// <summary>Sets a base's health (a negative change heals) as a hit straight to health would.</summary>
    private static void SetHealth(int group, int health)
    {
        var b = Panel(group).myBase;
        // The damage is the current health minus the target: from 1000 to 334 deals 666, and a
        // target above the current health gives a negative amount.
        b.damage(null, new Bullet.Damage(0, 0, 0, 0, b.health - health));
    }

    private static string Text(string path) { return Play.Find<UILabel>(path).text; }

    /// <summary>
    /// Star1 to Star3 of the result popup, in that order.
    /// </summary>
    private static bool[] Stars() { return new[] { 1, 2, 3 }.Select(i => Play.Find<UIToggle>("Stars/Star" + i).value).ToArray(); }

    private static string Output(params string[] lines)
    {
        // Output from the commands is collected here; the finally restores the previous writer
        // even if a command throws.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Play.Do(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void A_first_story_win_gives_stars_points_and_the_reward_and_is_saved()
    {
        Enter("lvl_1_3", 0);
        int points = UserDataStorage.Instance.AvailableUpgradePoints;
        // Killing the enemy base at full own health gives three stars; from 0 saved stars that is
        // 3 new points.
        SetHealth(2, 0);
        Play.Do("wait 3");
        Assert.Equal(new[] { true, true, true }, Stars());
        Assert.Equal((points + 3).ToString(), Text("WinPopup(Clone)/UpgradePoints"));
        Assert.NotEqual("", Text("WinPopup(Clone)/PlayerStatistics/Duration"));
        Assert.Equal("Mine setter", Text("NewItemRewardBlob(Clone)/Title"));
        // After this further wait the reward blob has closed and Hint1 is shown.
        Play.Do("wait 3.5");
        Assert.Null(Play.Find("NewItemRewardBlob(Clone)"));
        Assert.NotNull(Play.Find("WinPopup(Clone)/Hint1"));

        // Leaving and reloading proves the stars were written to the save.
        Play.Do("click ToLobbyBtn", "wait 1");
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Play.Start(save);
        Assert.Equal(3, Level("lvl_1_3").Stars);
        // Times is only bounded here, since its exact value depends on timing.
        Assert.InRange(Level("lvl_1_3").Times, 1, 3);
    }

    [Fact]
    public void Stars_follow_the_base_health_and_only_a_better_result_is_saved_until_a_loss()
    {
        Enter("lvl_1_1");
        int points = UserDataStorage.Instance.AvailableUpgradePoints;
        // The star thresholds are thirds of this 1000 start health.
        Assert.Equal(1000, Panel(1).myBase.startHealth);

        // 334/1000 is at least a third: 2 stars, one new point, saved.
        SetHealth(1, 334);
        SetHealth(2, 0);
        Play.Do("wait 3");
        Assert.Equal(new[] { true, true, false }, Stars());
        Assert.Equal((points + 1).ToString(), Text("WinPopup(Clone)/UpgradePoints"));
        Assert.Equal(2, Level("lvl_1_1").Stars);
        // Kept to show that a worse result later leaves Times unchanged.
        int times = Level("lvl_1_1").Times;

        // Restart; 333/1000: 1 star, no point, nothing saved; no reward (the level has none).
        Play.Do("wait 5");
        // Hint1 appears after this saved result and is checked absent after the worse run below.
        Assert.NotNull(Play.Find("WinPopup(Clone)/Hint1"));
        Play.Do("click RestartBtn", "wait 1");
        Assert.Equal("inGame", EngineHost.CurrentScene);
        Assert.Equal(1000, Panel(1).myBase.health);
        SetHealth(1, 333);
        Play.Do("wait 1");
        SetHealth(2, 0);
        Play.Do("wait 3");
        Assert.Equal(new[] { true, false, false }, Stars());
        // Points equal the stars gained over the saved best: 2 to 1 adds none, so the total stays
        // at points + 1.
        Assert.Equal((points + 1).ToString(), Text("WinPopup(Clone)/UpgradePoints"));
        Assert.Equal(2, Level("lvl_1_1").Stars);
        Assert.Equal(times, Level("lvl_1_1").Times);
        Play.Do("wait 5");
        Assert.Null(Play.Find("WinPopup(Clone)/Hint1"));

        // 667/1000 is two thirds: 3 stars, one more point.
        Play.Do("click RestartBtn", "wait 1");
        SetHealth(1, 667);
        SetHealth(2, 0);
        Play.Do("wait 3");
        Assert.Equal(new[] { true, true, true }, Stars());
        // Saved 2 stars, 3 earned: one more point, points + 2.
        Assert.Equal((points + 2).ToString(), Text("WinPopup(Clone)/UpgradePoints"));
        Assert.Null(Play.Find("NewItemRewardBlob(Clone)"));

        // A loss: the loss popup with the points to spend and statistics; the result stays.
        Play.Do("click RestartBtn", "wait 1");
        // The player's own base falling is a loss, shown with LosePopup instead of WinPopup.
        SetHealth(1, 0);
        Play.Do("wait 1");
        Assert.Null(Play.Find("WinPopup(Clone)"));
        Assert.Equal((points + 2).ToString(), Text("LosePopup(Clone)/UpgradePoints"));
        // The one-second wait before the loss is the whole recorded duration.
        Assert.Equal("00:00:01", Text("LosePopup(Clone)/EnemyStatistics/Duration"));
        Play.Do("click ToLobbyBtn", "wait 1");
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Play.Start(save);
        Assert.Equal(3, Level("lvl_1_1").Stars);
    }

    [Fact]
    public void The_last_level_hands_its_win_to_the_credits()
    {
        Enter("lvl_4_1");
        SetHealth(2, 0);
        // Two frames are enough for the last level to go to the credits scene.
        Play.Do("frames 2");
        Assert.Equal("credits", EngineHost.CurrentScene);
        // The finish result is read from the LobbyToInGamePasser component after the scene change.
        var context = Utils.SingletonComponentProvider.ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().FnishScenearioContext;
        Assert.True(context.IsPlayerWin);
        // Three stars at full health; from the 1 star set by Enter that gives 2 points.
        Assert.Equal(new[] { 3, 2 }, new[] { context.GotStars, context.GotUpgradePoints });
        Assert.Equal("lvl_4_1", context.lvlModel.Id);
        Assert.Single(context.PlayerStatistaics, s => s.controlPanel.groupId == 1);
        Assert.Equal(3, Level("lvl_4_1").Stars);
    }

    [Fact]
    public void Pause_stops_the_battle_and_resumes_restarts_or_leaves_with_analytics()
    {
        Enter("lvl_1_1");
        var ai = Panel(2).rFactory;
        Func<int> mine = () => Object.FindObjectsOfType<Unit>().Count(u => u.groupId == 1);
        int units = mine();
        Play.Do("click PauseBtn");
        // Host.Commands.Run returns this error text instead of clicking while the pause popup
        // covers the button.
        Assert.Equal("error: Unit1Btn is behind a popup", Host.Commands.Run("click Unit1Btn"));
        Assert.Equal(units, mine());
        float time = Time.time, resources = ai.Value;
        Play.Do("wait 2");
        Assert.Equal(0, Time.timeScale);
        // With timeScale 0 neither the game clock nor the AI's resource value moves during the
        // wait.
        Assert.Equal(new[] { time, resources }, new[] { Time.time, ai.Value });

        Play.Do("click ResumeBtn", "wait 1");
        Assert.Null(Play.Find("PausePopup(Clone)"));
        Assert.Equal(1, Time.timeScale);
        // The resumed clock has advanced by most of the one-second wait.
        Assert.True(Time.time > time + 0.9f);
        Play.Do("click Unit1Btn");
        Assert.Equal(units + 1, mine());

        // Restarting from pause reports a completed battle that the player left, with Player2 as
        // winner.
        var output = Output("click PauseBtn", "click RestartBtn", "wait 1");
        Assert.Contains("Analytics: BattleCompleted {Winner=Player2", output);
        Assert.Contains("LeaveBattle=True}", output);
        Assert.Equal("inGame", EngineHost.CurrentScene);
        // The reload builds a new enemy resource factory.
        Assert.NotSame(ai, Panel(2).rFactory);

        // Both restarting and exiting from pause leave timeScale back at 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("LeaveBattle=True}", Output("click PauseBtn", "click ExitBtn", "wait 1"));
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Survival_waves_grow_the_AI_and_the_end_keeps_the_best_time()
    {
        Enter("lvl_survival", 0);
        var ai = (SurvivalAIControlPanel)Panel(2);
        float perSecond = ai.rFactory.ResourcePerSecond, power = ai.unitCreators[0].unitStartPower;
        // Each wave is four 5-second waits, 20 s, with the player base healed to 1000 before each
        // so the run does not end.
        for (int wave = 1; wave <= 4; wave++)
        {
            for (int i = 0; i < 4; i++)
            {
                SetHealth(1, 1000);
                Play.Do("wait 5");
            }
            Assert.Equal(wave, ai.Wave);
            // One more resource per second each wave, capped at three extra: wave 4 gives
            // perSecond + 3.
            Assert.Equal(perSecond + Math.Min(wave, 3), ai.rFactory.ResourcePerSecond);
            // Unit start power stays the same until wave 4, then rises by 0.05, compared to three
            // decimals.
            Assert.Equal(power + (wave < 4 ? 0 : 0.05f), ai.unitCreators[0].unitStartPower, 3);
            // One miniBoss on the enemy side from wave 3 onwards.
            Assert.Equal(wave < 3 ? 0 : 1, Object.FindObjectsOfType<Unit>().Count(u => u.groupId == 2 && u.unitModel.unitViewType == "miniBoss"));
        }

        // Beaten after 80.9 s: a new best time (saved rounded) (no star under five minutes), shown with the old one.
        SetHealth(1, 0);
        Play.Do("wait 1");
        // BestTime shows the previous best, CurrentTime this run; Times is saved as 81 from 80.9
        // seconds.
        Assert.Equal("00:00:02", Text("SurvivalFinishPopup(Clone)/BestTime"));
        Assert.Equal("00:01:20", Text("SurvivalFinishPopup(Clone)/CurrentTime"));
        Assert.Equal(new[] { 0, 81 }, new[] { Level("lvl_survival").Stars, Level("lvl_survival").Times });

        // A shorter run keeps the best time.
        Play.Do("click RestartBtn", "wait 3");
        SetHealth(1, 0);
        Play.Do("wait 1");
        // A 3-second run does not replace the 81-second best.
        Assert.Equal("00:01:21", Text("SurvivalFinishPopup(Clone)/BestTime"));
        Assert.Equal("00:00:03", Text("SurvivalFinishPopup(Clone)/CurrentTime"));
        Play.Start(save);
        Assert.Equal(81, Level("lvl_survival").Times);
    }
    [Fact]
    public void Survival_gives_its_first_star_and_reward_at_five_minutes()
    {
        Enter("lvl_survival", 0);
        // StopAI keeps the enemy from acting, so only the forced health changes decide the run.
        var ai = (StupidAIControlPanel)Panel(2);
        ai.StopAI();
        // 150 waits of 2 seconds make 300 seconds; with the second already spent in Enter the run
        // passes five minutes and is saved as 301.
        for (int i = 0; i < 150; i++)
        {
            SetHealth(1, 1000);
            Play.Do("wait 2");
        }
        SetHealth(1, 0);
        Play.Do("wait 2.5");
        Assert.Equal(new[] { 1, 301 }, new[] { Level("lvl_survival").Stars, Level("lvl_survival").Times });
        Assert.Equal("Freezer", Text("NewItemRewardBlob(Clone)/Title"));
        Assert.Equal("00:05:01", Text("SurvivalFinishPopup(Clone)/CurrentTime"));
    }
}
