/*
 * Drives the lobby with scripted play commands and checks what the menus change in the in-game
 * model, the battle scene and the saved data. The small helpers find objects by path, read label
 * text and load slot data. Restart throws away the engine and both data stores before starting
 * again, so only what was written to the save folder and prefs can survive. OpenUpgrades either
 * starts a fresh game with two tutorial stars or reuses the running one, and then opens the
 * lvl_1_1 upgrades popup. Static settings that a test changes are put back in finally blocks,
 * because later tests share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.ZenviTia.Controllers;
using DarkTonic.MasterAudio;
using Host;
using UnityEngine;
using Utils.SingletonComponentProvider;
using Xunit;

/// <summary>The upgrades popup, sound and music, language, and the menu popups and links.</summary>
public class MenuTests
{
    /// <summary>
    /// True when an object exists at the path, since Play.Find gives null when it finds none.
    /// </summary>
    static bool Shown(string path) { return Play.Find(path) != null; }

    static string Text(string path) { return Play.Find<UILabel>(path).text; }

    /// <summary>
    /// Reads from whatever DataStorage.Instance is current, so after Restart it shows the data
    /// reloaded from the save.
    /// </summary>
    static SkillSlotData Slot(string id) { return DataStorage.Instance.GetData<SkillSlotData>(id); }

    /// <summary>Host.exe started again on the same save folder and player prefs.</summary>
    static void Restart()
    {
        // The engine is reset first, and then both stores are nulled so that Game.Start has to
        // build them again; otherwise the old in-memory objects could pass the checks even if
        // nothing had been saved.
        EngineHost.Reset();
        DataStorage.Instance = null;
        UserDataStorage.Instance = null;
        Game.Start();
    }

    /// <summary>Tutorial won with two stars (two points; lvl_1_1 open, mines and most pets still locked), then the popup of lvl_1_1.</summary>
    static void OpenUpgrades(bool fresh = true)
    {
        // Pass false after Restart, when the game is already running and the saved stars must not
        // be overwritten.
        if (fresh)
        {
            Play.Start();
            // Two stars on the tutorial level give the two upgrade points that the popup tests
            // count on.
            DataStorage.Instance.GetData<LevelData>("lvl_0_1").LevelUD.Stars = 2;
        }
        // The waits give the lobby, the story screen and the popup time to finish their
        // transitions before the next click.
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_1_1", "wait 1");
    }

    static ControlPanelModel PlayerPanel
    {
        // This is the player's panel, the first one, of the model handed from the lobby to the
        // battle; reading it before PlayBtn fails because currentInGameModel is still null.
        get { return ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().currentInGameModel.controlPanelModels[0]; }
    }

    [Fact]
    public void UpgradesPopupWalksThroughPointsSlotsAndPetThenWritesTheBattleAndTheSave()
    {
        // Starts with two points, heal unlocked, mines locked and the first hint shown.
        OpenUpgrades();
        Assert.Equal("2", Text("Points/Value"));
        Assert.False(Play.Find<UIToggle>("Skill_healSkill/Lock").value);
        Assert.True(Play.Find<UIToggle>("Skill_mineSetterSkill/Lock").value);
        Assert.True(Shown("Hint1"));

        // The first two clicks spend both points, and the third finds none left, so the counter
        // reads 0 and the bar stops at 2/9.
        Play.Do("click Plus0", "click Plus0", "click Plus0");
        Assert.Equal("0", Text("Points/Value"));
        Assert.Equal(2f / 9f, Play.Find<UIProgressBar>("Slot0/Power").value, 3);
        Assert.True(Shown("Hint2"));
        // Minus gives back one point, which Plus1 then spends on slot 1, so slot 0 ends at power 2
        // as the battle check expects.
        Play.Do("click Minus0");
        Assert.Equal("1", Text("Points/Value"));
        Play.Do("click Plus1");

        // Dropping a skill on a slot puts the item's object name into the slot's Selected label.
        Play.Do("drag Skill_healSkill Slot0");
        Assert.Equal("Skill_healSkill", Text("Slot0/Selected"));
        Assert.True(Shown("Hint3"));
        Play.Do("drag Skill_rocketSkill Slot1", "drag Pet_corrodeArmorAssistant PetSlot");
        Assert.True(Shown("Hint5"));

        // The first click shows the item as title, colon and description; the second click on the
        // same item hides the description again.
        Play.Do("click Skill_healSkill");
        Assert.Equal(Localization.Get("healSkill_title") + ": " + Localization.Get("healSkill_dscr"), Text("Description/Text"));
        Play.Do("click Skill_healSkill");
        Assert.False(Shown("Description"));

        // PlayBtn builds the in-game model from the popup's choices and loads the inGame scene.
        Play.Do("click PlayBtn", "wait 2");
        Assert.Equal("inGame", EngineHost.CurrentScene);
        Assert.Equal("heal", PlayerPanel.skillSlotModels[0].skill.skillViewType);
        Assert.Equal(2f, PlayerPanel.skillSlotModels[0].power);
        Assert.Equal("rocket", PlayerPanel.skillSlotModels[1].skill.skillViewType);
        // Checks the scene objects, not only the model: a SkillSlot holding heal, and an assistant
        // in group 1 for the chosen pet.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<SkillSlot>(), s => s.skillSlotModel.skill != null && s.skillSlotModel.skill.skillViewType == "heal");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UnitAssistant>(), a => a.groupId == 1);

        // After the restart, the slot, power and pet checks can only pass if PlayBtn wrote them to
        // the save.
        Restart();
        Assert.Equal("healSkill", Slot("slot0").SkillSlotUD.Skill.Id);
        Assert.Equal(2, Slot("slot0").SkillSlotUD.Power);
        Assert.Equal("corrodeArmorAssistant", DataStorage.Instance.PetSlot.PetSlotUD.Pet.Id);
        OpenUpgrades(false);
        Assert.Equal("Skill_healSkill", Text("Slot0/Selected"));
        Assert.Equal("Pet_corrodeArmorAssistant", Text("PetSlot/Selected"));
        Assert.Equal("0", Text("Points/Value"));
        // The hints are not shown again once the walkthrough has been finished.
        Assert.False(Shown("Hint1") || Shown("Hint5"));
        // Bought power is kept: minus stops at the saved power.
        Play.Do("click Minus0");
        Assert.Equal("0", Text("Points/Value"));
    }

    [Fact]
    public void UpgradesBackLeavesModelAndSaveAndLockedItemsFollowTheSetting()
    {
        OpenUpgrades();
        // Commands.Run reports a refused drag as a string starting with "error:", whereas Play.Do
        // would fail the test.
        Assert.StartsWith("error:", Commands.Run("drag Skill_mineSetterSkill Slot0"));
        Play.Do("click Skill_mineSetterSkill");
        // A locked item shows "???" in place of its title, followed by the unlocking text
        // formatted with 3.
        Assert.Equal("???: " + string.Format(Localization.Get("popup_upgrades_item_unlocking"), "3"), Text("Description/Text"));

        // Back is pressed after a drag and a plus, to show that popup changes are dropped when
        // Play is not pressed.
        Play.Do("drag Skill_healSkill Slot0", "click Plus0", "click UpgradesBackBtn", "wait 1");
        Assert.False(Shown("UpgradesPopup(Clone)"));
        Assert.Null(ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().currentInGameModel);
        // The slot is still empty with power 1 and both points unspent, so nothing reached the
        // save.
        Assert.Null(Slot("slot0").SkillSlotUD.Skill);
        Assert.Equal(1, Slot("slot0").SkillSlotUD.Power);
        Assert.Equal(2, UserDataStorage.Instance.AvailableUpgradePoints);

        // This static lobby setting lets locked items be dragged; it is reset in finally so other
        // tests still see locked items refused.
        AppConstants.LobbySettings.AllowTakeLockedItems = true;
        try
        {
            Play.Do("click Level_lvl_1_1", "wait 1", "drag Skill_mineSetterSkill Slot2", "click PlayBtn", "wait 1");
            // Slot 2 gets the mines view type even though the skill is still locked.
            Assert.Equal("mines", PlayerPanel.skillSlotModels[2].skill.skillViewType);
        }
        finally
        {
            AppConstants.LobbySettings.AllowTakeLockedItems = false;
        }
    }

    [Fact]
    public void MusicAndSoundTogglesFlipMuteAndSurviveARestart()
    {
        Play.Start();
        Play.Do("wait 2");
        // On a fresh start both music and sound are on and nothing is muted.
        Assert.True(Play.Find<UIToggle>("MusicBtn").value);
        Assert.False(MasterAudio.PlaylistsMuted || MasterAudio.MixerMuted);

        // The music toggle mutes only the playlists; the sound toggle mutes only the mixer.
        Play.Do("click MusicBtn");
        Assert.False(Play.Find<UIToggle>("MusicBtn").value);
        Assert.True(MasterAudio.PlaylistsMuted);
        Assert.False(MasterAudio.MixerMuted);
        Play.Do("click SoundBtn");
        Assert.False(Play.Find<UIToggle>("SoundBtn").value);
        Assert.True(MasterAudio.MixerMuted);

        // Both mute flags are cleared by hand before the restart, so the muting checked afterwards
        // must come from the saved settings.
        MasterAudio.PlaylistsMuted = MasterAudio.MixerMuted = false;
        Restart();
        Play.Do("wait 2");
        Assert.False(Play.Find<UIToggle>("MusicBtn").value);
        Assert.False(Play.Find<UIToggle>("SoundBtn").value);
        Assert.True(MasterAudio.PlaylistsMuted && MasterAudio.MixerMuted);

        // A change made elsewhere reaches the toggle through the settings event.
        ComponentProvider.GetProviderComponent<GameSettings>().music = true;
        Assert.True(Play.Find<UIToggle>("MusicBtn").value);
        // Setting music back on also unmutes the playlists, not just the toggle.
        Assert.False(MasterAudio.PlaylistsMuted);
    }

    [Fact]
    public void LanguageIsChosenWithFallbacksAndTextsComeFromTheCsv()
    {
        Play.Start();
        Play.Do("wait 2", "click StoryBtn", "wait 1");
        // The lobby texts come from the English column of the localization CSV.
        Assert.Contains("English", Localization.knownLanguages);
        Assert.Equal("Learn how to play.", Play.Find<TextMesh>("Caption").text);
        Assert.Equal("Level 1", Text("Level_lvl_1_1/Title"));
        // An unknown key comes back unchanged as its own text.
        Assert.Equal("no_such_key", Localization.Get("no_such_key"));

        // Both settings are kept as ints so the finally block can put them back, since they are
        // static and shared.
        var settings = new[] { AppConstants.LocalizationSettings.UseSystemLanguage ? 1 : 0, (int)AppConstants.LocalizationSettings.Language };
        try
        {
            AppConstants.LocalizationSettings.UseSystemLanguage = false;
            // For each chosen language, MasterAudio follows the setting, while
            // Localization.language stays English in both cases.
            foreach (var language in new[] { SystemLanguage.English, SystemLanguage.Japanese })
            {
                AppConstants.LocalizationSettings.Language = language;
                // A new LocalizationSelector applies the setting; one frame is stepped so it can
                // run before the checks.
                new GameObject("Selector").AddComponent<LocalizationSelector>();
                Play.Do("frames 1");
                Assert.Equal(language, MasterAudio.DynamicLanguage);
                Assert.Equal("English", Localization.language);
            }
        }
        finally
        {
            AppConstants.LocalizationSettings.UseSystemLanguage = settings[0] != 0;
            AppConstants.LocalizationSettings.Language = (SystemLanguage)settings[1];
        }
    }

    [Fact]
    public void TheFirstLobbyIsInTheLanguageOfLang()
    {
        // LANG is saved so it can be put back, because the environment is shared by the whole test
        // process.
        var lang = Environment.GetEnvironmentVariable("LANG");
        // Registers a Localization CSV with an extra Russian column, so the first lobby can be
        // shown in Russian.
        EngineHost.RegisterPrefab("Localization", new TextAsset("KEY,English,Russian\nlvl_0_1_dscr,Learn how to play.,Учись играть.\n"));
        // With LANG set to ru_RU, the first lobby is expected to pick the Russian column.
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        try
        {
            Play.Start();
            Play.Do("wait 2", "click StoryBtn", "wait 1");
            Assert.Equal("Учись играть.", Play.Find<TextMesh>("Caption").text);
        }
        finally
        {
            // LANG and the registered localization are put back even if an assertion fails.
            Environment.SetEnvironmentVariable("LANG", lang);
            EngineHost.RegisterPrefab("Localization", null);
        }
    }

    [Fact]
    public void HowToPlayTabsAndBackAboutPopupAndLink()
    {
        Play.Start();
        Play.Do("wait 2", "click HowToPlayBtn", "wait 1");
        Assert.True(Shown("HowToPlayPopup(Clone)/MainTab"));
        // Opening a tab hides MainTab and shows the tab root with its title and only its own page.
        Play.Do("click SkillsTabBtn");
        Assert.False(Shown("MainTab"));
        Assert.Equal(Localization.Get("howto_tab2_title"), Text("TabRoot/TabTitle"));
        Assert.True(Shown("SkillsPage") && !Shown("UnitsPage"));
        Assert.False(Play.Find<UIToggle>("CloseIcon").value);

        // Back from a tab returns to MainTab and removes the tab root.
        Play.Do("click HowToPlayBackBtn");
        Assert.True(Shown("MainTab") && !Shown("TabRoot"));
        Play.Do("click UnitsTabBtn");
        Assert.True(Shown("UnitsPage"));
        // Here the first Back leaves the Units tab and the second closes the popup.
        Play.Do("click HowToPlayBackBtn", "click HowToPlayBackBtn", "wait 1");
        Assert.False(Shown("HowToPlayPopup(Clone)"));

        Play.Do("click AboutBtn", "wait 1");
        Assert.True(Shown("AboutPopup(Clone)"));
        Play.Do("click CloseBtn", "wait 1");
        Assert.False(Shown("AboutPopup(Clone)"));

        var urls = new List<string>();
        // The engine's URL hook is swapped for a collector and put back in finally, so other tests
        // keep the original hook.
        var print = EngineHost.OpenedUrl;
        EngineHost.OpenedUrl = urls.Add;
        try { Play.Do("click RateBtn"); }
        finally { EngineHost.OpenedUrl = print; }
        // The rate button opens exactly one URL, the store address.
        Assert.Equal(new[] { "https://play.google.com/store/apps" }, urls);
    }
}
