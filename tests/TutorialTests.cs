/*
 * Plays the tutorial chain from the lobby's first tutorial level and checks each lesson's
 * messages, highlights, time stops, locked buttons and gestures, then wins to the next lesson by
 * killing the enemy base. The current lesson is the BaseProcessingScenario component under the
 * in-game model held by LobbyToInGamePasser, so a lesson change shows as a change of that type.
 * Because lessons advance over several frames and scene reloads, helpers poll with Until in 0.1 s
 * waits rather than waiting a fixed time. Highlights, finger hints and helper arrows are checked
 * as markers in the text returned by Play.Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.inGame.inGamePipeline;
using UnityEngine;
using Utils.SingletonComponentProvider;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The five lessons, played from the lobby's tutorial button.</summary>
public class TutorialTests
{
    /// <summary>
    /// Localized text, compared with what the message cloud shows.
    /// </summary>
    private static string L(string key) { return Localization.Get(key); }

    /// <summary>What the enemy base says, or null while its cloud is hidden.</summary>
    private static string Msg()
    {
        var text = Play.Find("MessageCloud(Clone)/Text");
        return text == null ? null : text.GetComponent<UILabel>().text;
    }

    private static void Until(Func<bool> done)
    {
        // At most 300 polls of 0.1 s, about 30 seconds of waits, before failing.
        for (var i = 0; !done(); i++)
        {
            Assert.True(i < 300, "timed out");
            Play.Do("wait 0.1");
        }
    }

    private static void Says(string key) { Until(() => Msg() == L(key)); }

    private static void Next()
    {
        // NextBtn can appear after the message, so it is awaited before the click.
        Until(() => Play.Find("NextBtn") != null);
        Play.Do("click NextBtn");
    }

    /// <summary>The lesson has stopped the time (the time scale manager moves it there over a few frames).</summary>
    private static void Stopped()
    {
        Play.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
    }

    private static ControlPanel Side(int group) { return Object.FindObjectsOfType<ControlPanel>().First(p => p.groupId == group); }

    private static Type Lesson()
    {
        var model = ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().currentInGameModel;
        var lesson = model.GetComponentInChildren<BaseProcessingScenario>();
        // Null when the model has no lesson, as in the battle after the last one.
        return lesson == null ? null : lesson.GetType();
    }

    /// <summary>The highlight of that size stands where the world target is on the screen (through the two cameras).</summary>
    private static void Highlights(Transform target, float size)
    {
        // Rings are told apart by their x scale; Single throws unless exactly one has this size.
        var ring = Object.FindObjectsOfType<Folower>().Single(f => f.transform.localScale.x == size);
        var at = Camera.main.WorldToScreenPoint(target.position);
        var shown = UICamera.mainCamera.WorldToScreenPoint(ring.transform.position);
        // The target goes through the main camera and the ring through the UI camera; both screen
        // points must agree within one pixel.
        Assert.True(Mathf.Abs(at.x - shown.x) < 1 && Mathf.Abs(at.y - shown.y) < 1, at + " " + shown);
    }

    private static string ScreenAt(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        // Truncated to whole pixels for the touch command.
        return (int)p.x + " " + (int)p.y;
    }

    /// <summary>The enemy base falls; the scene reloads with the lesson that follows.</summary>
    private static void Win(Type next)
    {
        var enemyBase = Side(2).myBase;
        // Damage equal to startHealth ends the base from full health.
        enemyBase.damage(null, new Bullet.Damage(0, 0, 0, 0, enemyBase.startHealth));
        // Waiting for a live enemy base as well as the new lesson type makes sure the next scene
        // has loaded.
        Until(() => Lesson() == next && Side(2).myBase != null && Side(2).myBase.health > 0);
    }

    private static void StartTutorial()
    {
        Play.Start();
        // Selecting this level starts the tutorial directly, with no PlayBtn.
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_0_1");
    }

    [Fact]
    public void Each_lesson_steps_through_its_first_steps_and_a_win_loads_the_next()
    {
        StartTutorial();
        Assert.Equal(typeof(UnitTutorialProcessingScenario), Lesson());
        Says("tutor_unit_startMsg");
        Assert.True(Side(1).myBase.IsAccent && Side(2).myBase.IsAccent);
        Assert.Null(Play.Find("Unit1Btn"));
        Assert.Null(Play.Find("PauseBtn"));
        Next();
        Says("tutor_unit_foodChainMsg");
        Next();
        Says("tutor_unit_firstPackMsg");
        Stopped();
        Assert.Contains("[highlight on Unit2Btn", Play.Show());
        Assert.Contains("[finger taps at", Play.Show());
        Assert.Null(Play.Find("Unit1Btn"));
        // The click resumes time, spawns one brute and swaps Unit2Btn for Unit1Btn.
        Play.Do("click Unit2Btn", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Single(Side(1).myUnits, u => u.unitModel.unitViewType == "brute");
        Assert.NotNull(Play.Find("Unit1Btn"));
        Assert.Null(Play.Find("Unit2Btn"));
        Win(typeof(SkillTutorialProcessingScenario));

        Says("tutor_skill_startMsg");
        Stopped();
        Next();
        Says("tutor_skill_rocketMsg");
        Assert.Contains("[finger drags from", Play.Show());
        Assert.Null(Play.Find("Skill2Btn"));
        // The enemy non-base unit with the smallest x is the rocket's target.
        var target = Side(2).myUnits.Where(u => !(u is BaseUnit)).OrderBy(u => u.transform.position.x).First();
        // The skill is aimed by touching the target's screen point and ending the touch.
        Play.Do("click Skill1Btn", "touch " + ScreenAt(target.transform.position), "touch end", "wait 1");
        Assert.Null(Msg());
        Assert.Equal(1f, Time.timeScale);
        // The pet, the skill slot and the four unit buttons are all highlighted at once.
        Says("tutor_skill_useAllMsg");
        // Splitting on the marker gives one more piece than there are highlights.
        Assert.Equal(6, Play.Show().Split(new[] { "[highlight on" }, StringSplitOptions.None).Length - 1);
        Win(typeof(AssistantTutorialProcessingScenario));

        Says("tutor_pet_startMsg");
        Highlights(Side(1).assistant.transform, 1);
        Next();
        Until(() => Play.Show().Contains("[finger drags from"));
        Stopped();
        var pet = Side(1).assistant;
        var from = pet.transform.position;
        var at = Camera.main.WorldToScreenPoint(from);
        // Dragging 200 pixels down the screen must move the held pet more than one world unit
        // down.
        Play.Do("touch " + (int)at.x + " " + (int)at.y, "touch " + (int)at.x + " " + (int)(at.y - 100) + " moved",
            "touch " + (int)at.x + " " + (int)(at.y - 200) + " moved");
        Assert.True(pet.transform.position.y < from.y - 1);
        Says("tutor_pet_attackMsg");
        // The held pet has shot both units; one fast swipe throws it, and alone it brings the base below its mark.
        at = Camera.main.WorldToScreenPoint(pet.transform.position);
        Play.Do("touch end", "touch " + (int)at.x + " " + (int)at.y, "touch " + (int)(at.x - 90) + " " + (int)at.y + " moved",
            "touch " + (int)(at.x - 180) + " " + (int)at.y + " moved", "touch end");
        Says("tutor_pet_finishMsg");
        Next();
        // No Win here: the pet's attack alone moves the lesson on.
        Until(() => Lesson() == typeof(UltraSkillTutorialProcessingScenario) && Side(2).myBase != null);

        Says("tutor_ulta_startMsg");
        Stopped();
        Assert.Null(Play.Find("Unit2Btn"));
        Play.Do("click Unit1Btn");
        // The single player unit spawned by the click gets the 0.5 ring.
        Highlights(Side(1).myUnits.Single(u => !(u is BaseUnit) && !(u is UnitAssistant)).transform, 0.5f);
        // Seven more clicks, eight in all, complete the lesson.
        for (var i = 1; i < 8; i++)
            Play.Do("click Unit1Btn");
        Play.Do("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Msg());
        Assert.DoesNotContain("[highlight", Play.Show());
        Win(typeof(RunnerTutorialProcessingScenario));

        Assert.NotNull(Play.Find("Skill1Btn"));
        Assert.Null(Play.Find("Skill4Btn"));
        Says("tutor_runner_startMsg");
        Stopped();
        Next();
        Play.Do("wait 1");
        Assert.Equal(1f, Time.timeScale);
        // The final battle has no lesson component, so the wait ends on null.
        Win(null);
        Assert.Equal("Tutorial_6_Battle(Clone)", ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().currentInGameModel.name);
    }

    [Fact]
    public void In_the_battle_after_the_lessons_the_helpers_arrow_goes_to_each_unit_button_it_picks_and_it_adds_no_units()
    {
        StartTutorial();
        Play.Do("wait 1");
        foreach (var next in new[] { typeof(SkillTutorialProcessingScenario), typeof(AssistantTutorialProcessingScenario),
            typeof(UltraSkillTutorialProcessingScenario), typeof(RunnerTutorialProcessingScenario), null })
            Win(next);
        var helper = Object.FindObjectOfType<HelperControlPanel>();
        var picks = new List<string>();
        // Index i is zero-based, so pick 0 is expected as an arrow on Unit1Btn.
        helper.fakeCreateUnitEventHandler += i => picks.Add("[arrow on Unit" + (i + 1) + "Btn at");
        Play.Do("click Unit1Btn");
        Assert.Single(Object.FindObjectsOfType<Unit>(), u => u.groupId == 1 && u.unitModel.unitViewType == "soldier");
        // Each of the first eight picks must have its arrow in the shown output.
        for (var n = 1; n <= 8; n++)
        {
            Until(() => picks.Count >= n);
            Assert.Contains(picks.Last(), Play.Show());
        }
        Assert.True(picks.Distinct().Count() > 1);
        // The helper's picks only move the arrow; it never creates units.
        Assert.Empty(helper.myUnits);
    }

    [Fact]
    public void Locked_input_is_refused_and_a_lost_lesson_replays()
    {
        StartTutorial();
        Says("tutor_unit_startMsg");
        var creator = Side(1).unitCreators[0];
        Assert.True(creator.locked);
        var button = Object.FindObjectOfType<LevelLayoutMB>().playerLevelLayout[0].unitCreatorBtn[0];
        // The first unit button is clicked on its object; the locked creator must not spawn
        // anything.
        NGUIHost.Click(button.gameObject);
        var pet = Side(1).assistant;
        var from = pet.transform.position;
        var at = Camera.main.WorldToScreenPoint(from);
        Play.Do("touch " + (int)at.x + " " + (int)at.y, "touch " + (int)at.x + " " + (int)(at.y - 150) + " moved", "touch end");
        // The refused drag leaves the pet where it was.
        Assert.Equal(from, pet.transform.position);
        Assert.DoesNotContain(Side(1).myUnits, u => !(u is BaseUnit) && !(u is UnitAssistant));

        var myBase = Side(1).myBase;
        // Killing the player's base loses the lesson, which then replays from its start message
        // with a full base.
        myBase.damage(null, new Bullet.Damage(0, 0, 0, 0, myBase.startHealth));
        Until(() => Msg() == null);
        Says("tutor_unit_startMsg");
        Assert.Equal(typeof(UnitTutorialProcessingScenario), Lesson());
        Assert.Equal(1000, Side(1).myBase.health);
    }
}
