using System;
using System.IO;
using System.Linq;
using Utils.SingletonComponentProvider;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Skills from their slots and the pet, played in story levels and the runner lesson.</summary>
public class SkillsAndPetTests
{
    /// <summary>Opens a story level with every level unlocked (DataTest's button), drops the items on their slots, plays.</summary>
    private static ControlPanel Enter(string level, params string[] drags)
    {
        var save = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Play.Start(save);
        Play.Do("wait 1", "gui Test it");
        Play.Start(save);
        UnityEngine.Random.InitState(3);
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_" + level, "wait 1");
        Play.Do(drags.Select(d => "drag " + d).ToArray());
        Play.Do("click PlayBtn", "wait 3");
        return Panel(1);
    }

    /// <summary>The AI side, its own play stopped and its units gone.</summary>
    private static ControlPanel QuietAI()
    {
        var ai = (StupidAIControlPanel)Panel(2);
        ai.StopAI();
        foreach (var u in Fighters(ai))
            u.damage(null, new Bullet.Damage(0, 0, 0, 0, 10000));
        Play.Do("frames 1");
        return ai;
    }

    private static ControlPanel Panel(int group) { return Object.FindObjectsOfType<ControlPanel>().First(p => p.groupId == group); }

    private static string At(Vector3 world, string phase = "began")
    {
        var s = Camera.main.WorldToScreenPoint(world);
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1} {2}", s.x, s.y, phase);
    }

    private static Unit[] Fighters(ControlPanel p) { return p.myUnits.Where(u => !(u is BaseUnit) && !(u is UnitAssistant)).ToArray(); }

    private static Bullet[] Shots(Func<Bullet, bool> which) { return Object.FindObjectsOfType<Bullet>().Where(b => b.gameObject.activeInHierarchy && which(b)).ToArray(); }

    [Fact]
    public void Skills_are_used_from_their_slots_hit_and_cool_down()
    {
        var me = Enter("lvl_1_1", "Skill_healSkill Slot0", "Skill_rocketSkill Slot1", "Skill_mineSetterSkill Slot2");
        var ai = QuietAI();
        me.skillSlots.ForEach(s => s.skill.ResetCooldown());
        var ultra = (UltraSkillController)me.ultraSkillSlots[0].skill;
        var charge = Play.Find<UIProgressBar>("UltraBar");
        float charged = charge.value;

        // Heal: every hurt friend near the point gets health back.
        Play.Do("click Unit1Btn", "click Unit1Btn");
        var friends = Fighters(me);
        Assert.Equal(2, friends.Length);
        foreach (var f in friends)
            f.damage(null, new Bullet.Damage(0, 0, 0, 0, 30));
        // Armed after the mines, the heal takes the touch alone.
        Play.Do("click Skill3Btn", "click Skill1Btn", At(friends[0].transform.position), "touch end");
        Assert.All(friends, f => Assert.Equal(f.startHealth, f.health));
        Assert.Equal(1f, Play.Find<UIProgressBar>("Skill3Btn/Cooldown").value);
        Assert.True(Play.Find<UIProgressBar>("Skill1Btn/Cooldown").value < 0.1f);
        friends[0].damage(null, new Bullet.Damage(0, 0, 0, 0, 10));
        Play.Do("click Skill1Btn", At(friends[0].transform.position), "touch end");
        Assert.Equal(friends[0].startHealth - 10, friends[0].health);

        // The ultra skill is refused until the damage dealt fills it.
        ai.rFactory.Value = ai.rFactory.ResourceLimit;
        ai.createUnit(0);
        ai.createUnit(0);
        Play.Do("press UltraBtn", "release UltraBtn");
        var enemies = Fighters(ai);
        Assert.All(enemies, e => Assert.Equal(e.startHealth, e.health));

        // Rockets: each enemy near the point is queued and they leave one by one.
        var rocket = (WeaponSkill)me.skillSlots[1].skill;
        Play.Do("click Skill2Btn", At((enemies[0].transform.position + enemies[1].transform.position) / 2), "touch end");
        Assert.Single(Shots(b => b.shooter == rocket.weapon));
        Play.Do("wait 0.4");
        Assert.Equal(2, Shots(b => b.shooter == rocket.weapon).Select(b => b.target).Distinct().Count());
        Play.Do("wait 3");
        Assert.All(enemies, e => Assert.True(e.IsDead));
        Assert.True(charge.value > charged);

        // Mines fall around the point.
        var point = new Vector3(-1f, 3f, 0);
        var setter = (MineSetterWeapon)((WeaponSkill)me.skillSlots[2].skill).weapon;
        Play.Do("click Skill3Btn", At(point), "touch end");
        var mines = Shots(b => b.shooter == setter);
        Assert.Equal(setter.mineCount, mines.Length);
        Assert.All(mines, m => Assert.True(Vector2.Distance(m.transform.position, point) <= setter.radiusSetting + 0.01f));

        // The full ultra strikes the enemies (not the base) once, then charges again.
        ultra.targetSumDmg = 100;
        ai.rFactory.Value = ai.rFactory.ResourceLimit;
        ai.createUnit(1);
        Play.Do("frames 1");
        var brute = Fighters(ai).Single();
        int baseHealth = ai.myBase.health, health = brute.health;
        Assert.Equal(1f, charge.value);
        Play.Do("press UltraBtn", "release UltraBtn");
        Assert.Equal(health - 100, brute.health);
        Assert.Equal(baseHealth, ai.myBase.health);
        Play.Do("press UltraBtn", "release UltraBtn");
        Assert.Equal(health - 100, brute.health);
    }

    [Fact]
    public void Bump_spares_a_parked_pet_and_the_base_flies_inside_its_box_unless_locked()
    {
        var me = Enter("lvl_2_1", "Skill_bumpAndBuffSkill Slot0");
        var ai = QuietAI();
        var bump = me.skillSlots[0].skill;
        bump.ResetCooldown();

        // The AI's pet parked on its arc is out of reach: it stays on the arc.
        var pet = ai.assistant;
        Play.Do("click Skill1Btn", At(pet.transform.position), "touch end");
        Assert.Equal(pet.Radius, Vector2.Distance(pet.transform.position, pet.Anchor), 2);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "BumpFx(Clone)");

        // Where the sides meet: the enemy is pushed away, the friend buffed.
        bump.ResetCooldown();
        Play.Do("click Unit1Btn");
        ai.rFactory.Value = ai.rFactory.ResourceLimit;
        ai.createUnit(1);
        Unit friend = Fighters(me).Single(), enemy = Fighters(ai).Single();
        for (var i = 0; i < 600 && Vector2.Distance(friend.transform.position, enemy.transform.position) > 1.2f; i++)
            Play.Do("frames 1");
        var point = enemy.transform.position + (enemy.transform.position - friend.transform.position).normalized * 0.5f;
        var before = enemy.transform.position;
        Play.Do("click Skill1Btn", At(point), "touch end");
        Assert.Equal(2f, Vector2.Distance(point, enemy.transform.position), 1);
        Assert.True(Vector2.Distance(point, enemy.transform.position) > Vector2.Distance(point, before));
        Assert.Equal(1.5f, friend.speedMultiplier);

        // The runner lesson: the base's jump in slot 4, hidden at first, is locked at first; once shown its bar shows the cooldown.
        Play.Start();
        Play.Do("wait 1");
        ComponentProvider.GetProviderComponent<LobbyToInGamePasser>().setInGameModelFromPrefab(new Assets.scripts.lobby.InGameModelLoader().LoadInGameModel("Tutorial_5_Runner"));
        Application.LoadLevel("inGame");
        Play.Do("wait 2");
        me = Panel(1);
        var fly = me.skillSlots[3];
        fly.skill.ResetCooldown();
        Object.FindObjectsOfType<PlayerGUILayoutMB>().First(l => l._unitCreatorBtn.Length > 0).skillSlotPos[3].gameObject.SetActive(true);
        Play.Do("click Skill4Btn", "wait 0.5");
        Assert.Equal(new Vector3(-7, 0, 0), me.myBase.transform.position);
        fly.locked = false;
        Play.Do("click Skill4Btn", "wait 0.5");
        Assert.Equal(2.5f, me.myBase.transform.position.y, 2);
        Assert.True(Play.Find<UIProgressBar>("Skill4Btn/Cooldown").value < 1f);
        Play.Do("click Skill4Btn", "wait 0.5");
        Assert.Equal(2.5f, me.myBase.transform.position.y, 2);
        fly.skill.ResetCooldown();
        Play.Do("click Skill4Btn", "wait 0.5");
        Assert.Equal(3.5f, me.myBase.transform.position.y, 2);
    }

    [Fact]
    public void The_pet_is_grabbed_fires_warms_and_is_thrown_once_and_the_AI_pet_aims_through_its_sight()
    {
        var me = Enter("lvl_2_1", "Pet_corrodeArmorAssistant PetSlot");
        var pet = me.assistant;
        var weapon = pet.rangeWeapon;
        Assert.Equal(UnitAssistant.ControlType.fixedPos, pet.controlType);
        Assert.Equal(2.5f, pet.Radius, 2);

        // A perspective camera: touches are met on the pet's plane.
        Camera.main.orthographic = false;
        Camera.main.fieldOfView = 60;

        // A touch beside the pet grabs nothing.
        Play.Do(At(pet.transform.position + new Vector3(0, -2, 0)), "wait 1", "touch end");
        Assert.Equal(0f, weapon.Warming);

        // Grabbed and dragged: it stays on its arc towards the finger, fires and warms to full.
        Play.Do(At(pet.transform.position), At(new Vector3(-4.5f, 1, 0), "moved"));
        var onArc = pet.Anchor + new Vector3(2.5f, 1, 0).normalized * 2.5f;
        Assert.Equal(0f, Vector2.Distance(pet.transform.position, onArc), 2);
        Assert.True(weapon.Warming > 0);
        Play.Do("wait 2.5");
        Assert.Equal(1f, weapon.Warming);
        Assert.False(weapon.isReady);
        Play.Do("touch end", "wait 3.5");
        Assert.Equal(0f, weapon.Warming);

        // A fast sideways swipe throws it into the fight, once.
        var from = Camera.main.WorldToScreenPoint(pet.transform.position);
        Play.Do(At(pet.transform.position), string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1} moved", from.x + 100, from.y), "touch end");
        Assert.Equal(UnitAssistant.ControlType.freeMovement, pet.controlType);
        Assert.NotEqual("HiddenField", pet.transform.parent.name);
        Play.Do("key PetJump_p1 1", "frames 2", "key PetJump_p1 0");
        Assert.Equal(UnitAssistant.ControlType.freeMovement, pet.controlType);

        // The AI's pet keeps one sight and sees only the player's units.
        var aiPet = Panel(2).assistant;
        var sight = aiPet.SightProvider.currentSights.Single();
        var seen = new System.Collections.Generic.List<Unit>();
        sight.onSuccessCaptureEventHendler += (s, e) => seen.AddRange(e.unitsOnSight);
        Play.Do("click Unit2Btn", "wait 12");
        Assert.NotEmpty(seen);
        Assert.All(seen, u => Assert.Equal(1, u.groupId));
        Assert.True(aiPet.rangeWeapon.lastFireTime > 3);

        // Locking its target setting takes the AI pet's sight away; unlocking gives it back.
        Panel(2).IsLockAssistantSetTarget = true;
        Play.Do("frames 1");
        Assert.Empty(aiPet.SightProvider.currentSights);
        Panel(2).IsLockAssistantSetTarget = false;
        Assert.Single(aiPet.SightProvider.currentSights);

        // Thrown into the fight it has no sight, and unlocking gives it none.
        aiPet.controlType = UnitAssistant.ControlType.freeMovement;
        Panel(2).IsLockAssistantSetTarget = true;
        Panel(2).IsLockAssistantSetTarget = false;
        Play.Do("frames 1");
        Assert.Empty(aiPet.SightProvider.currentSights);
    }
}
