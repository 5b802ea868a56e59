// The host's part: the "inGame" scene (what Unity would load from inGame.unity): cameras, the NGUI
// root, the two fields, the level layout with both sides' spawn points and HUD prefabs, and the
// Zenject composition root with the battle installer and its prefabs.
using ModestTree.Zenject;
using UnityEngine;

namespace Host
{
    public static class InGameScene
    {
        /// <summary>Prefab assets the scene's fields point at (made once; assets outlive scene loads).</summary>
        private static GameObject playerGUI, aiGUI, helperGUI, levelGUI, unitBody, baseBody, petBody, cloud;
        private static InGameCompositonContext.NamedPrefab[] unitViews, panelViews, modules;

        public static void Build()
        {
            MakeAssets();
            Cameras.MainCamera();
            Cameras.UIRoot();
            var field = Kit.Root("Field");
            var hiddenField = Kit.Root("HiddenField");
            Kit.Add<MessageCloudFactory>(Kit.Root("MessageClouds"))._messageCloudPrefab = cloud.GetComponent<MessageCloud>();

            // The layout wakes before the composition root, which reads it.
            var layout = Kit.Add<LevelLayoutMB>(Kit.Root("LevelLayout"));
            layout._visibleField = field.transform;
            layout._unvisibleField = hiddenField.transform;
            layout._levelGUILayoutPrefab = levelGUI.GetComponent<LevelGUILayoutMB>();
            layout._playerLevelLayout = new[]
            {
                Side(layout.gameObject, "PlayerSide", -1, playerGUI), Side(layout.gameObject, "AISide", 1, aiGUI),
                Side(layout.gameObject, "HelperSide", -1, helperGUI)
            };

            var rootGo = Kit.Root("CompositionRoot");
            var context = Kit.Add<InGameCompositonContext>(rootGo);
            context._levelLayout = layout;
            context._unitPrefab = unitBody;
            context._baseUnitPrefab = baseBody;
            context._unitAssistantPrefab = petBody;
            context._unitViewPrefabs = unitViews;
            context._controlPanelViewPrefabs = panelViews;
            context._modulePrefabs = modules;
            context.rewardBlobPrefabName = "NewItemRewardBlob";
            Kit.Add<CompositionRoot>(rootGo).Installers = new MonoInstaller[] { context };

            Kit.ActivateRoots();
        }

        /// <summary>One side's spawn points: dir -1 is the left (player and helper), 1 the right (AI).</summary>
        private static PlayerLevelLayoutMB Side(GameObject parent, string name, int dir, GameObject gui)
        {
            var side = Kit.Add<PlayerLevelLayoutMB>(Kit.Go(name, parent));
            side._baseUnitStartPos = Kit.Go("BasePos", side.gameObject, 7f * dir, 0).transform;
            side._assistantStartPos = Kit.Go("AssistantPos", side.gameObject, 5.5f * dir, 2f).transform;
            side._unitSpawningPos = new[]
            {
                Kit.Go("Spawn1", side.gameObject, 6f * dir, -1f).transform,
                Kit.Go("Spawn2", side.gameObject, 6f * dir, 0f).transform,
                Kit.Go("Spawn3", side.gameObject, 6f * dir, 1f).transform
            };
            side._additionalUnitPos = new[]
            {
                Kit.Go("Extra1", side.gameObject, 4f * dir, -2f).transform,
                Kit.Go("Extra2", side.gameObject, 4f * dir, 2f).transform
            };
            side._playerGUILayoutPrefab = gui.GetComponent<PlayerGUILayoutMB>();
            return side;
        }

        private static void MakeAssets()
        {
            if (playerGUI != null)
                return;
            playerGUI = BattlePrefabs.PlayerGUI().gameObject;
            aiGUI = BattlePrefabs.AIGUI().gameObject;
            helperGUI = BattlePrefabs.HelperGUI().gameObject;
            levelGUI = BattlePrefabs.LevelGUI().gameObject;
            unitBody = BattlePrefabs.Body<Unit>("Unit");
            baseBody = BattlePrefabs.BaseBody();
            petBody = BattlePrefabs.Body<UnitAssistant>("UnitAssistant");
            cloud = BattlePrefabs.MessageCloud().gameObject;
            unitViews = BattlePrefabs.UnitViews();
            panelViews = BattlePrefabs.PanelViews();
            modules = BattlePrefabs.Modules();
        }
    }
}
