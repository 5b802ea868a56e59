// The host's part: the InGameModel level prefabs the level buttons name (what Unity would load
// from the level prefab assets in a Resources folder).
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.inGame.inGamePipeline;
using Assets.scripts.lobby;
using UnityEngine;

namespace Host
{
    public static class Levels
    {
        public const string SurvivalName = "Level_survival";

        /// <summary>
        /// The five lessons, played in this order, then a plain battle (with a helper that points at the unit
        /// buttons) whose win completes the tutorial level (lvl_0_1) and unlocks the story.
        /// </summary>
        public static readonly string[] TutorialNames =
        {
            "Tutorial_1_Unit", "Tutorial_2_Skill", "Tutorial_3_Assistant", "Tutorial_4_UltraSkill", "Tutorial_5_Runner", "Tutorial_6_Battle"
        };

        /// <summary>Story levels: lvl_1_1 .. lvl_3_6 and lvl_4_1, the last one before the credits.</summary>
        public static readonly List<string> StoryLevelIds =
            Enumerable.Range(1, 3).SelectMany(chapter => Enumerable.Range(1, 6).Select(n => "lvl_" + chapter + "_" + n))
                .Concat(new[] { "lvl_4_1" }).ToList();

        /// <summary>Quick battles against the bot, by growing strength.</summary>
        public static readonly string[] BotLevels = { "lvl_pve_easy", "lvl_pve_medium", "lvl_pve_hard" };

        public static string LevelPrefabName(string levelId)
        {
            return "Level_" + levelId.Substring(4);
        }

        public static void Register()
        {
            for (var i = 0; i < StoryLevelIds.Count; i++)
                StoryLevel(LevelPrefabName(StoryLevelIds[i]), i, i == StoryLevelIds.Count - 1);
            SurvivalLevel();
            for (var i = 0; i < BotLevels.Length; i++)
                BotLevel(LevelPrefabName(BotLevels[i]), i);

            var lessons = new TutorialProcessingScenario[] { Lesson<UnitTutorialProcessingScenario>(), Lesson<SkillTutorialProcessingScenario>(),
                Lesson<AssistantTutorialProcessingScenario>(), Lesson<UltraSkillTutorialProcessingScenario>(), Lesson<RunnerTutorialProcessingScenario>() };
            for (var i = 0; i < lessons.Length; i++)
                TutorialLevel(TutorialNames[i], lessons[i], TutorialNames[i + 1]);
            Model(TutorialNames[5], Catalog.Player(false, "rocketSkill", "healSkill"), Catalog.AI<StupidAIControlPanelModel>(0.8f, 600), Catalog.Helper());
        }

        /// <summary>A level prefab (registered under its name) with its sides, the player first.</summary>
        private static InGameModel Model(string name, params ControlPanelModel[] sides)
        {
            var model = Kit.Add<InGameModel>(Kit.Prefab(name));
            model.controlPanelModels = sides.ToList();
            Game.Register(name, model.gameObject);
            return model;
        }

        /// <summary>
        /// Story level n (0-based): the AI grows stronger and uses more skills; the player picks skills
        /// and pet in the upgrades popup. The last one hands its win over to the credits scene.
        /// </summary>
        private static void StoryLevel(string name, int n, bool last)
        {
            var skills = new[] { "rocketSkill", "healSkill", "fly", "bumpAndBuffSkill" }.Take(n / 4).ToArray();
            var ai = Catalog.AI<StupidAIControlPanelModel>(1f + 0.03f * n, 800 + 20 * n, skills);
            ai.stupidChance = Mathf.Max(0.3f - 0.015f * n, 0.02f);
            if (n >= 6)
                ai.assistantUnitModel = Catalog.AIPet();
            if (n >= 10)
                ai.switchAssistantControlType = true;
            ai.minSwitchAssistantControlTypeT = 10f;
            ai.maxSwitchAssistantControlTypeT = 20f;
            var model = Model(name, Catalog.Player(true), ai);
            if (last)
            {
                var credits = Kit.Add<SceneLoaderController>(Kit.Go("NextScene", model.gameObject));
                credits._sceneName = CreditsScene.Name;
                credits._hint = true;
                model.nextSceneLoader = credits;
            }
        }

        /// <summary>A quick battle: the player with rocket and heal against a bot of strength n (0 easy .. 2 hard).</summary>
        private static void BotLevel(string name, int n)
        {
            var bot = Catalog.AI<StupidAIControlPanelModel>(0.8f + 0.3f * n, 800 + 200 * n, new[] { "rocketSkill", "healSkill", "fly" }.Take(n + 1).ToArray());
            bot.stupidChance = 0.2f - 0.08f * n;
            Model(name, Catalog.Player(false, "rocketSkill", "healSkill"), bot);
        }

        /// <summary>Waves of a survival AI that grows resources and unit power, with a mini-boss every third wave.</summary>
        private static void SurvivalLevel()
        {
            var ai = Catalog.AI<SurvivalAIControlPanelModel>(1f, 1500, "rocketSkill");
            ai.MiniBossModel = Catalog.MiniBoss();
            ai.MiniBossWave = 3;
            ai.WavePeriod = 20f;
            ai.gameDurationLimit = 0f;
            var player = Catalog.Player(true);
            player.gameDurationLimit = 0f;
            Model(SurvivalName, player, ai);
        }

        /// <summary>
        /// A lesson: the player has all the tools it teaches (rocket and heal skills, the base's jump in slot 4 of 5,
        /// the ultra skill and a pet, upgraded in the pet lesson so that its one throw beats the lesson's last unit and
        /// brings the enemy base below 90 %); the AI side is driven by the lesson and holds a base killer in the runner.
        /// </summary>
        private static void TutorialLevel(string name, BaseProcessingScenario lesson, string next)
        {
            var player = Catalog.Player(false, "rocketSkill", "healSkill");
            player.skillSlotModels[2].skill = null;
            player.skillSlotModels.Add(new SkillSlotModel { skill = Catalog.BaseFly(new Vector3(0, 2.5f, 0)), power = 1f });
            player.skillSlotModels.Add(new SkillSlotModel { power = 1f });
            player.assistantUnitModel = Catalog.Pet("corrodeArmorAssistant");
            var ai = Catalog.AI<StupidAIControlPanelModel>(0.7f, 600);
            if (lesson is RunnerTutorialProcessingScenario)
                ai.additionalVisibleUnitModels.Add(Catalog.Sniper());
            if (lesson is AssistantTutorialProcessingScenario)
                player.assistantUnitPower = 4f;
            var model = Model(name, player, ai);
            model.nextInGameModelPrefabName = next;
            lesson.transform.parent = model.transform;
        }

        private static T Lesson<T>() where T : TutorialProcessingScenario
        {
            var lesson = Kit.Add<T>(Kit.Prefab(typeof(T).Name));
            lesson._accent = BattlePrefabs.Accent();
            lesson._finger = BattlePrefabs.Finger();
            var unitLesson = lesson as UnitTutorialProcessingScenario;
            if (unitLesson != null)
            {
                unitLesson._roboDiagramPrefab = Kit.Animator(Kit.Prefab("RoboDiagram"), "destroy");
                unitLesson._rightSound = new AudioClip { name = "right" };
            }
            return lesson;
        }
    }
}
