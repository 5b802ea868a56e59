/*
 * Plays the game through its lobby as a player would. Each test starts the game with Play.Start,
 * sometimes on a save directory so that progress can be reloaded. It then feeds Play.Do script
 * steps (clicks, waits, drags) and checks the current scene, which objects are shown, toggle
 * states and the stored level, slot and pet records. Restarting on the same directory is how a
 * test proves that something reached the disk. Tests that change the static
 * AppConstants.LobbySettings restore the old value in finally, because that state outlives the
 * test.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Utils.SingletonComponentProvider;
using Xunit;

/// <summary>The game starts, the lobby menu, level select, starting a level and saved progress.</summary>
public class LobbyTests
{
    /// <summary>
    /// A new temporary path on every call, so no test's save can feed another.
    /// </summary>
    static string NewDir() { return Path.Combine(Path.GetTempPath(), "lobbytest-" + Guid.NewGuid().ToString("N")); }

    /// <summary>
    /// True when Play.Find resolves the path to an object; this is how the tests read whether a
    /// row, button or hint is up.
    /// </summary>
    static bool Shown(string path) { return Play.Find(path) != null; }

    /// <summary>
    /// Reads a toggle's value, such as the Lock and Star toggles on a level button.
    /// </summary>
    static bool On(string path) { return Play.Find<UIToggle>(path).value; }

    /// <summary>
    /// Takes the first UIButton with exactly this name; First throws when there is none.
    /// </summary>
    static UIButton Button(string name) { return UnityEngine.Object.FindObjectsOfType<UIButton>().First(b => b.name == name); }

    static LobbyToInGamePasser Passer { get { return ComponentProvider.GetProviderComponent<LobbyToInGamePasser>(); } }

    /// <summary>A save with every level at one star (DataTest's button), then Host.exe started again on it.</summary>
    static string StartWithAllLevels()
    {
        var dir = NewDir();
        Play.Start(dir);
        // The button is pressed on a new save, and the game then restarts on the same directory so
        // that the lobby reads those levels back from disk.
        Play.Do("gui Test it");
        Play.Start(dir);
        return dir;
    }

    static LevelData Level(string id) { return DataStorage.Instance.GetData<LevelData>(id); }

    [Fact]
    public void GameStartsWithOneProviderAndStoragesThenShowsTheLobby()
    {
        Play.Start();
        Assert.Equal("lobby", EngineHost.CurrentScene);
        // Collects the scene roots that carry a ComponentProvider; exactly one must exist, with
        // the managers and settings on it.
        var providers = EngineHost.SceneRoots().Where(go => go.GetComponent<ComponentProvider>() != null).ToList();
        Assert.Single(providers);
        Assert.NotNull(providers[0].GetComponent<SceneLoaderManager>());
        Assert.NotNull(providers[0].GetComponent<PopupManager>());
        Assert.NotNull(providers[0].GetComponent<GameSettings>());
        Assert.Same(providers[0].GetComponent<LobbyToInGamePasser>(), Passer);
        // Kept so that, after the round trip through the tutorial, the storages can be shown to be
        // the same instances and not rebuilt.
        var data = DataStorage.Instance;
        var user = UserDataStorage.Instance;
        Assert.NotNull(Level("lvl_0_1").LevelUD);
        Assert.Contains("LevelSelector", Play.Show());

        // Into the tutorial and back: still one provider and the same storages; the cleaner drops the stale model.
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_0_1");
        Assert.Equal("inGame", EngineHost.CurrentScene);
        Assert.NotNull(Passer.currentInGameModel);
        // Loads the lobby directly instead of through in-game UI; two frames let the load finish.
        ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("lobby");
        Play.Do("frames 2");
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Assert.Single(EngineHost.SceneRoots(), go => go.GetComponent<ComponentProvider>() != null);
        Assert.Same(data, DataStorage.Instance);
        Assert.Same(user, UserDataStorage.Instance);
        Assert.Null(Passer.currentInGameModel);
        Assert.Null(Passer.currentLvl);
    }

    [Fact]
    public void LobbyMenuShowsRowsSwitchesAndQuitsFromTheFirstRow()
    {
        // Console output is captured only around start-up and is restored in finally, so a failure
        // still leaves standard output in place.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Play.Start(); Play.Do("frames 1"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Analytics: LobbyEnter", output.ToString());

        var title = Play.Find<Animator>("Title");
        // The title animates in first: show turns on after 0.6 seconds, and the story button
        // appears only after a further second.
        Assert.False(title.GetBool("show"));
        Assert.False(Shown("StoryBtn"));
        Play.Do("wait 0.6");
        Assert.True(title.GetBool("show"));
        Assert.False(Shown("StoryBtn"));
        Play.Do("wait 1");
        Assert.True(Shown("StoryBtn"));

        Play.Do("click VersusBtn", "wait 1");
        Assert.True(Shown("VsBotBtn"));
        Assert.False(Shown("StoryBtn"));
        Play.Do("click VsBotBtn", "wait 1");
        Assert.True(Shown("Level_lvl_pve_easy"));
        Assert.False(Shown("VsBotBtn"));
        // Two backs are needed: one from the bot level list to the versus row, and one from there
        // to the first row.
        Play.Do("click BackBtn", "wait 1", "click BackBtn", "wait 1");
        Assert.True(Shown("StoryBtn"));
        Assert.False(Shown("VsBotBtn"));

        Play.Do("click StoryBtn", "wait 1");
        Assert.True(Shown("Level_lvl_0_1"));
        Assert.False(Shown("StoryBtn"));
        Assert.True(title.GetBool("hidePrevLvlSelector"));
        Play.Do("click BackBtn", "wait 1");
        Assert.False(Shown("Level_lvl_0_1"));
        Assert.True(Shown("StoryBtn"));
        Assert.True(title.GetBool("showAfterLvlSelector"));
        // The earlier Back clicks left QuitRequested false; Back on the first row sets it.
        Assert.False(EngineHost.QuitRequested);
        Play.Do("click BackBtn");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void LevelButtonsShowSavedLocksAndStarsAndHintsRunOnce()
    {
        // Fresh progress: only the tutorial is open; the hints go story button, then level button, once.
        Play.Start();
        Play.Do("wait 2");
        Assert.True(Shown("Hint0"));
        Assert.False(Shown("Hint1"));
        Play.Do("click StoryBtn", "wait 1");
        Assert.False(Shown("Hint0"));
        Assert.True(Shown("Hint1"));
        Assert.False(On("Level_lvl_0_1/Lock"));
        Assert.True(On("Level_lvl_1_1/Lock"));
        Assert.True(On("Level_lvl_survival/Lock"));
        // Kept before the click so that its activeSelf can still be read on the same object once
        // the tutorial starts.
        var hint1 = Play.Find("Hint1");
        Play.Do("click Level_lvl_0_1");
        Assert.False(hint1.activeSelf);
        ComponentProvider.GetProviderComponent<SceneLoaderManager>().loadScene("lobby");
        Play.Do("wait 3");
        Assert.False(Shown("Hint0"));

        // Two stars on the tutorial: the story opens one level at a time; survival branches off the tutorial.
        var dir = NewDir();
        Play.Start(dir);
        // Two stars are written straight into the user record and saved, so the restart shows a
        // lobby built from that save.
        Level("lvl_0_1").LevelUD.Stars = 2;
        UserDataStorage.Instance.Save();
        Play.Start(dir);
        Play.Do("wait 2", "click StoryBtn", "wait 1");
        Assert.True(On("Level_lvl_0_1/Star2"));
        Assert.False(On("Level_lvl_0_1/Star3"));
        Assert.False(On("Level_lvl_1_1/Lock"));
        Assert.False(On("Level_lvl_1_1/Star1"));
        Assert.True(On("Level_lvl_1_2/Lock"));
        Assert.False(On("Level_lvl_survival/Lock"));

        // With story-only play on, the survival and versus buttons are disabled. lvl_1_1 is
        // enabled even though fresh progress showed it locked earlier in this test, so isEnabled
        // follows this setting, not the lock.
        AppConstants.LobbySettings.AllowRunOnlyStoryLevels = true;
        try
        {
            Play.Start();
            Play.Do("frames 1");
            Assert.False(Button("Level_lvl_survival").isEnabled);
            Assert.False(Button("Level_lvl_pve_easy").isEnabled);
            Assert.True(Button("Level_lvl_1_1").isEnabled);
        }
        finally { AppConstants.LobbySettings.AllowRunOnlyStoryLevels = false; }
    }

    [Fact]
    public void OnlyAnOpenLevelStartsThroughItsUpgradesPopup()
    {
        Play.Start();
        // On fresh progress lvl_1_1 is locked, so clicking it keeps the lobby, with no model and
        // no popup.
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_1_1", "wait 1");
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Assert.Null(Passer.currentInGameModel);
        Assert.False(Shown("UpgradesPopup(Clone)"));

        StartWithAllLevels();
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_1_1", "frames 1");
        Assert.True(Shown("UpgradesPopup(Clone)"));
        // The passer holds the chosen level and a model that is not the prefab's own component.
        Assert.Equal("lvl_1_1", Passer.currentLvl.Id);
        var prefab = Resources.Load(Levels.LevelPrefabName("lvl_1_1")) as GameObject;
        Assert.NotSame(prefab.GetComponent<InGameModel>(), Passer.currentInGameModel);
        // Backing out of the popup clears both passer fields.
        Play.Do("click UpgradesBackBtn");
        Assert.False(Shown("UpgradesPopup(Clone)"));
        Assert.Null(Passer.currentInGameModel);
        Assert.Null(Passer.currentLvl);

        // Play in the popup enters the battle, and lvl_1_2's model carries two control panel
        // models.
        Play.Do("click Level_lvl_1_2", "frames 1", "click PlayBtn", "frames 1");
        Assert.Equal("inGame", EngineHost.CurrentScene);
        Assert.Equal("lvl_1_2", Passer.currentLvl.Id);
        Assert.Equal(2, Passer.currentInGameModel.controlPanelModels.Count);
    }

    [Fact]
    public void LevelRequestsTheCodeRefusesOrQueues()
    {
        StartWithAllLevels();
        Play.Do("wait 2", "click StoryBtn", "wait 1");
        var tutorial = Play.Find<InGameLoadingTrigger>("Level_lvl_0_1");

        // A level name the data does not hold, then a prefab that does not exist: nothing starts.
        tutorial.GetComponent<LvlModelPointer>()._lvlModelName = "lvl_9_9";
        Play.Do("click Level_lvl_0_1");
        Assert.Null(Passer.currentInGameModel);
        tutorial.GetComponent<LvlModelPointer>()._lvlModelName = "lvl_0_1";
        tutorial._inGameModelPrefabName = "NoSuchLevel";
        Play.Do("click Level_lvl_0_1");
        Assert.Null(Passer.currentInGameModel);
        Assert.Equal("lobby", EngineHost.CurrentScene);

        // Levels after the last available story level are refused though open.
        AppConstants.LobbySettings.LastAvailabelStoryLevel = "lvl_1_1";
        try
        {
            // lvl_1_2 is open on this save but lies past lvl_1_1, so no popup opens; lvl_1_1
            // itself still opens one.
            Play.Do("click Level_lvl_1_2", "frames 1");
            Assert.False(Shown("UpgradesPopup(Clone)"));
            Play.Do("click Level_lvl_1_1", "frames 1");
            Assert.True(Shown("UpgradesPopup(Clone)"));
            Play.Do("click UpgradesBackBtn");
        }
        finally { AppConstants.LobbySettings.LastAvailabelStoryLevel = ""; }

        // Two panels ask for upgrades: one popup each, then the battle.
        var model = Kit.Add<InGameModel>(Kit.Prefab("TwoUpgradeSides"));
        // A model with two player panels is registered under a new prefab name, and the tutorial
        // button is pointed at it.
        model.controlPanelModels.Add(Catalog.Player(true));
        model.controlPanelModels.Add(Catalog.Player(true));
        Game.Register("TwoUpgradeSides", model.gameObject);
        tutorial._inGameModelPrefabName = "TwoUpgradeSides";
        Play.Do("click Level_lvl_0_1", "frames 1", "click PlayBtn", "frames 1");
        // After the first popup's Play the scene is still the lobby and a second popup is up; only
        // its Play enters the battle.
        Assert.Equal("lobby", EngineHost.CurrentScene);
        Assert.True(Shown("UpgradesPopup(Clone)"));
        Play.Do("click PlayBtn", "frames 1");
        Assert.Equal("inGame", EngineHost.CurrentScene);
    }

    [Fact]
    public void ProgressSurvivesARestartAndNewRecordsAreMade()
    {
        var dir = StartWithAllLevels();
        Play.Do("gui Test it");
        // In the upgrades popup, a skill is dragged to slot 0 and a pet to the pet slot, one point
        // is spent with Plus0, and then Play is pressed.
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_lvl_1_1", "frames 1",
            "drag Skill_rocketSkill Slot0", "drag Pet_healerAssistant PetSlot", "click Plus0", "click PlayBtn");
        // Restarting on the directory makes every check below read what the save wrote.
        Play.Start(dir);
        Assert.Equal(2, Level("lvl_3_6").LevelUD.Stars);
        Assert.Equal(4, Level("lvl_3_6").LevelUD.Times);
        var slot = DataStorage.Instance.GetData<SkillSlotData>("slot0").SkillSlotUD;
        Assert.Equal("rocketSkill", slot.Skill.Id);
        // Plus0 raised the slot's power from its default of 1 to 2, and the later reload of the
        // older save shows that default again.
        Assert.Equal(2, slot.Power);
        Assert.Equal("healerAssistant", DataStorage.Instance.PetSlot.PetSlotUD.Pet.Id);
        // The minus one is the point that Plus0 spent.
        Assert.Equal(25 * 2 - 1, UserDataStorage.Instance.AvailableUpgradePoints);

        // A save with an unknown id and entries missing: known records keep their type and values, the rest are new.
        var file = Path.Combine(dir, "old.xml");
        File.WriteAllText(file, "<UserDataRoot xmlns=\"http://schemas.datacontract.org/2004/07/\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"><Levels>" +
            "<UserData i:type=\"LevelUserData\"><DataId>gone</DataId><Stars>3</Stars><Times>1</Times></UserData>" +
            "<UserData i:type=\"LevelUserData\"><DataId>lvl_0_1</DataId><Stars>3</Stars><Times>1</Times></UserData></Levels><PetSlots/><Pets/><SkillSlots/><Skills/></UserDataRoot>");
        UserDataStorage.Instance.Load(file);
        Assert.Equal(3, Level("lvl_0_1").LevelUD.Stars);
        // lvl_1_1 has no saved entry, yet its new record still links back to its level data.
        Assert.Same(Level("lvl_1_1"), Level("lvl_1_1").LevelUD.Data);
        Assert.Equal(0, Level("lvl_1_1").LevelUD.Stars);
        // Three stars on the tutorial open lvl_1_1 but not lvl_1_2.
        Assert.False(Level("lvl_1_1").LevelUD.IsLocked);
        Assert.True(Level("lvl_1_2").LevelUD.IsLocked);
        // Slot power and pet fall back to their defaults, because the save's slot lists are empty.
        Assert.Equal(1, DataStorage.Instance.GetData<SkillSlotData>("slot0").SkillSlotUD.Power);
        Assert.Null(DataStorage.Instance.PetSlot.PetSlotUD.Pet);
        Assert.Equal(3, UserDataStorage.Instance.AvailableUpgradePoints);
        // Save writes to the file just loaded: the unknown id is dropped, and the record's link to
        // its data is not written as a Data element.
        UserDataStorage.Instance.Save();
        Assert.DoesNotContain("gone", File.ReadAllText(file));
        Assert.DoesNotContain("<Data>", File.ReadAllText(file));
    }
}
