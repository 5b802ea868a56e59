// The host's part: the battle prefabs (what Unity would load from prefab assets): the HUD layouts the
// level layout adds under the UI root, units, bases, pets, control panels, skills, unit views with
// their health bars and hit marks, the speech cloud, and the tutorial accent and finger.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class BattlePrefabs
    {
        #region HUD

        /// <summary>Timer, pause and (tutorial) next buttons.</summary>
        public static LevelGUILayoutMB LevelGUI()
        {
            var go = Kit.Prefab("LevelGUI");
            var layout = Kit.Add<LevelGUILayoutMB>(go);
            layout._timerLabel = Kit.Add<InGameTimeWidget>(Kit.Go("Timer", go));
            layout._timerLabel._label = Kit.Label(layout._timerLabel.gameObject, "Time", "00:00");
            layout._pauseBtn = Kit.Button(go, "PauseBtn");
            layout._nextBtn = Kit.Button(go, "NextBtn");
            Kit.Label(layout._nextBtn.gameObject, "Text", "Next");
            layout._nextBtn.gameObject.SetActive(false);
            return layout;
        }

        /// <summary>
        /// The player's controls: 4 unit buttons with bars, 5 skill slots (button + cooldown bar) and the ultra skill.
        /// </summary>
        public static PlayerGUILayoutMB PlayerGUI()
        {
            var go = Kit.Prefab("PlayerGUI");
            var layout = Kit.Add<PlayerGUILayoutMB>(go);
            var controls = Kit.Go("Controls", go);
            layout._uiRoot = controls.transform;
            layout._unitCreatorBtn = new UIButton[4];
            layout._unitCreatorBar = new UIProgressBar[4];
            layout._unitAvailableAnim = new Animator[4];
            for (var i = 0; i < 4; i++)
            {
                layout._unitCreatorBtn[i] = UnitButton(controls, i);
                layout._unitCreatorBar[i] = Kit.Bar(layout._unitCreatorBtn[i].gameObject, "Bar");
                layout._unitAvailableAnim[i] = Kit.Declare(Kit.Add<Animator>(layout._unitCreatorBtn[i].gameObject), "available");
            }
            layout._skillSlotPos = new Transform[5];
            for (var i = 0; i < 5; i++)
            {
                var slot = Kit.Button(controls, "Skill" + (i + 1) + "Btn");
                Kit.Bar(slot.gameObject, "Cooldown");
                layout._skillSlotPos[i] = slot.transform;
            }
            var ultra = Kit.Add<SkillButtonLayout>(Kit.Go("Ultra", controls));
            ultra.button = Kit.Button(ultra.gameObject, "UltraBtn");
            Kit.Add<UIEventTrigger>(ultra.button.gameObject);
            layout._ultraSkillBtn = new[] { ultra };
            layout._ultraSkillBar = new[] { Kit.Bar(ultra.gameObject, "UltraBar") };
            return layout;
        }

        /// <summary>Unit button i of a row along the bottom of the screen.</summary>
        private static UIButton UnitButton(GameObject controls, int i)
        {
            return Kit.Clicks(Kit.Go("Unit" + (i + 1) + "Btn", controls, -0.6f + 0.4f * i, -0.8f), null);
        }

        /// <summary>
        /// The helper's anchors: hidden unit buttons where the player's are, for its arrow to point at (its creators
        /// take no click of the player's).
        /// </summary>
        public static PlayerGUILayoutMB HelperGUI()
        {
            var layout = AIGUI("HelperGUI");
            var controls = Kit.Hidden("Controls", layout.gameObject);
            layout._unitCreatorBtn = new UIButton[4];
            for (var i = 0; i < 4; i++)
                layout._unitCreatorBtn[i] = UnitButton(controls, i);
            return layout;
        }

        /// <summary>The AI side's anchors: skill slots only, nothing to click.</summary>
        public static PlayerGUILayoutMB AIGUI(string name = "AIGUI")
        {
            var go = Kit.Prefab(name);
            var layout = Kit.Add<PlayerGUILayoutMB>(go);
            layout._uiRoot = go.transform;
            layout._skillSlotPos = new Transform[5];
            for (var i = 0; i < 5; i++)
                layout._skillSlotPos[i] = Kit.Go("AISkill" + (i + 1), go).transform;
            layout._unitCreatorBtn = new UIButton[0];
            layout._unitCreatorBar = new UIProgressBar[0];
            layout._unitAvailableAnim = new Animator[0];
            layout._ultraSkillBtn = new SkillButtonLayout[0];
            layout._ultraSkillBar = new UIProgressBar[0];
            return layout;
        }

        /// <summary>Control panel views by ControlPanelModel.controlPanelViewType.</summary>
        public static InGameCompositonContext.NamedPrefab[] PanelViews()
        {
            var player = Kit.Add<ControlPanelView>(Kit.Prefab("PlayerPanelView"));
            var ai = Kit.Add<HiddenControlPanelView>(Kit.Prefab("AIPanelView"));
            var helper = Kit.Add<HelperControlPanelView>(Kit.Prefab("HelperPanelView"));
            helper.arrow = Kit.Go("Arrow", helper.gameObject).transform;
            helper.arrowPosShift = new Vector3(0, 0.15f, 0);
            return new[] { Named("player", player.gameObject), Named("ai", ai.gameObject), Named("helper", helper.gameObject) };
        }

        #endregion

        #region Units

        /// <summary>A unit body: the model's modules and view are added by the unit factory.</summary>
        public static GameObject Body<T>(string name) where T : Unit
        {
            var go = Kit.Prefab(name);
            Kit.Add<T>(go);
            Kit.Add<CircleCollider2D>(go);
            Kit.Add<Rigidbody2D>(go);
            return go;
        }

        /// <summary>A base, with the spot its speech cloud points at and a highlight for lessons.</summary>
        public static GameObject BaseBody()
        {
            var go = Body<BaseUnit>("BaseUnit");
            var baseUnit = go.GetComponent<BaseUnit>();
            baseUnit.talkPoint = Kit.Go("TalkPoint", go, 0, 1.5f).transform;
            baseUnit.accent = Kit.Hidden("Accent", go);
            return go;
        }

        /// <summary>Unit views by UnitModel.unitViewType.</summary>
        public static InGameCompositonContext.NamedPrefab[] UnitViews()
        {
            var healthBar = HealthBar();
            var hit = HitMark();
            var sniper = View<UnitView>("sniper", healthBar, hit);
            var debug = Kit.Add<UnitDebugInfo>(sniper);
            Kit.Set(debug, "widgetPrefab", DebugWidget());

            var baseView = View<BigAssView>("base", healthBar, hit);
            var bigAss = baseView.GetComponent<BigAssView>();
            foreach (var type in new[] { "heal", "rocket", "mines", "bump", "enrage", "slowdown", "fly", "ultra" })
            {
                bigAss.skillViewTypes.Add(type);
                bigAss.skillPositions.Add(Kit.Go("Skill_" + type, baseView, 0.5f, 0.5f).transform);
            }

            var pet = View<UnitAssistantView>("pet", healthBar, hit);
            var petView = pet.GetComponent<UnitAssistantView>();
            Kit.Set(petView, "rangeWeaponRoot", Kit.Go("RangeWeapon", pet).transform);
            Kit.Set(petView, "sightViewPrefab", Kit.Prefab("SightView").transform);
            Kit.Set(petView, "petRailPrefab", PetRail());
            Kit.Set(petView, "warmingSound", "petWarm");

            var views = new List<InGameCompositonContext.NamedPrefab>
            {
                Named("sniper", sniper), Named("base", baseView), Named("pet", pet)
            };
            foreach (var type in new[] { "soldier", "brute", "flamer", "miniBoss" })
                views.Add(Named(type, View<UnitView>(type, healthBar, hit)));
            return views.ToArray();
        }

        private static GameObject View<T>(string type, UnitHealthBar healthBar, HitOnUnitView hit) where T : UnitView
        {
            var go = Kit.Prefab("View_" + type);
            var view = Kit.Add<T>(go);
            view.healthBarPrefab = healthBar;
            view.healthBarPosition = Kit.Go("HealthBarPos", go, 0, 0.6f).transform;
            view.hitOnUnitViewPrefab = hit;
            view.hitOnUnitViewDistance = 0.3f;
            view.deforamationRoot = go.transform;
            return go;
        }

        private static UnitHealthBar HealthBar()
        {
            var go = Kit.Prefab("HealthBar");
            var bar = Kit.Add<SimpleUnitHealthBar>(go);
            bar.healthCounter = Kit.Add<TextMesh>(Kit.Go("Counter", go));
            bar.healthBar = Kit.Go("Fill", go).transform;
            return bar;
        }

        /// <summary>Where a hit landed; its two clips end with _destroySelf, which sends it back to the pool.</summary>
        private static HitOnUnitView HitMark()
        {
            var go = Kit.Prefab("HitMark");
            var anim = Kit.Add<Animation>(go);
            foreach (var clip in new[] { "hitAnybody", "hitTarget" })
                anim.clips.Add(new AnimationClip { name = clip, length = 0.5f, endEvent = "_destroySelf" });
            return Kit.Add<HitOnUnitView>(go);
        }

        private static UnitDebugInfoWidget DebugWidget()
        {
            var go = Kit.Prefab("DebugWidget");
            var widget = Kit.Add<UnitDebugInfoWidget>(go);
            widget.Labels = new TextMesh[3];
            for (var i = 0; i < 3; i++)
                widget.Labels[i] = Kit.Add<TextMesh>(Kit.Go("Line" + (i + 1), go));
            return widget;
        }

        /// <summary>The arc the player's pet rides, with its heat gauge.</summary>
        private static PetRailsLayout PetRail()
        {
            var go = Kit.Prefab("PetRail");
            var rail = Kit.Add<SRMaskPetRailsLayout>(go);
            Kit.Set(rail, "animator", Kit.Declare(Kit.Add<Animator>(go), "grab"));
            Kit.Set(rail, "warmingLabel", Kit.Add<TextMesh>(Kit.Go("Heat", go)));
            Kit.Set(rail, "warmingBar", Kit.Go("HeatBar", go).transform);
            return rail;
        }

        #endregion

        #region Modules and skills

        /// <summary>Components that need inspector fields, by model class name.</summary>
        public static InGameCompositonContext.NamedPrefab[] Modules()
        {
            var bump = Kit.Prefab("BumpAndBuffSkill");
            Kit.Add<BumpAndBuffSkill>(bump);
            Kit.Set(Kit.Add<BumpAndBuffFxComponent>(bump), "fxPrefab", Kit.Prefab("BumpFx").transform);
            return new[] { Named("BumpAndBuffSkillModel", bump) };
        }

        #endregion

        #region Scene helpers

        /// <summary>The speech cloud bases talk through.</summary>
        public static MessageCloud MessageCloud()
        {
            var go = Kit.Prefab("MessageCloud");
            var cloud = Kit.Add<MessageCloud>(go);
            cloud._movable = go.transform;
            cloud._label = Kit.Label(go, "Text", "");
            cloud._anim = Kit.Fade(go, 0.2f);
            return cloud;
        }

        /// <summary>A lesson's highlight: it follows its target while "show" is on.</summary>
        public static GameObject Accent()
        {
            var go = Kit.Prefab("Accent");
            Kit.Declare(Kit.Add<Animator>(go), "show");
            Kit.Add<Folower>(Kit.Go("Ring", go));
            return go;
        }

        /// <summary>A lesson's finger: taps and swipes.</summary>
        public static Finger Finger()
        {
            var go = Kit.Prefab("Finger");
            var finger = Kit.Add<Finger>(go);
            Kit.Set(finger, "animator", Kit.Animator(go, "show1", "show2", "hide", "touchDown", "touchUp"));
            Kit.Set(finger, "cachedTransform", go.transform);
            Kit.Add<FingerStates>(go);
            return finger;
        }

        /// <summary>The reward shown after a level's first win.</summary>
        public static GameObject RewardBlob()
        {
            var go = Kit.Prefab("NewItemRewardBlob");
            Kit.Add<NewItemRewardBlob>(go);
            Kit.Label(go, "Title", "");
            return go;
        }

        #endregion

        private static InGameCompositonContext.NamedPrefab Named(string name, GameObject prefab)
        {
            return new InGameCompositonContext.NamedPrefab { name = name, prefab = prefab };
        }
    }

    /// <summary>
    /// What the finger's animator controller would do: "show1" (a tap) and "show2" (a drag) show the finger, "hide" hides
    /// it; each trigger is taken once, as a transition takes it.
    /// </summary>
    public class FingerStates : MonoBehaviour
    {
        public bool drag;
        private bool shown;

        public bool Shown { get { Update(); return shown; } }

        private void Update()
        {
            var animator = GetComponent<Animator>();
            if (Take(animator, "hide"))
                shown = false;
            if (Take(animator, "show1"))
            {
                shown = true;
                drag = false;
            }
            if (Take(animator, "show2"))
            {
                shown = true;
                drag = true;
            }
        }

        private static bool Take(Animator animator, string trigger)
        {
            if (!animator.GetBool(trigger))
                return false;
            animator.ResetTrigger(trigger);
            return true;
        }
    }
}
