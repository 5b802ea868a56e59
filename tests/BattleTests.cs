using System;
using System.IO;
using System.Linq;
using Assets.scripts.inGame.inGamePipeline;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The battle (sides, units and their rules) and the unit views, in story levels 1 and 5.</summary>
public class BattleTests
{
    /// <summary>Unlocks every level (DataTest's button), restarts, starts the level from the lobby; returns the player's panel.</summary>
    private static ControlPanel Enter(string level = "lvl_1_1")
    {
        var save = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Play.Start(save);
        Play.Do("wait 1", "gui Test it");
        Play.Start(save);
        UnityEngine.Random.InitState(5);
        Play.Do("wait 2", "click StoryBtn", "wait 1", "click Level_" + level, "wait 1", "click PlayBtn", "wait 1");
        return Panel(1);
    }

    private static ControlPanel Panel(int group) { return Object.FindObjectsOfType<ControlPanel>().First(p => p.groupId == group); }

    private static Unit[] Fighters(ControlPanel p) { return p.myUnits.Where(u => !(u is BaseUnit)).ToArray(); }

    /// <summary>A unit of creator i, standing still at (x, y), far from the fight at y 30.</summary>
    private static Unit Spawn(ControlPanel p, int i, float x, float y = 30)
    {
        var before = Fighters(p);
        p.rFactory.Value = 80;
        p.createUnit(i);
        var unit = Fighters(p).Except(before).Single();
        unit.transform.position = new Vector3(x, y, 0);
        unit.engine.IsDeactivated = true;
        return unit;
    }

    /// <summary>The AI side stops ordering units; those it made are killed.</summary>
    private static ControlPanel Quiet()
    {
        var ai = (StupidAIControlPanel)Panel(2);
        ai.StopAI();
        foreach (var unit in Fighters(ai))
            unit.damage(null, new Bullet.Damage(0, 0, 0, 0, 1000));
        return ai;
    }

    private static Buff MakeBuff(float duration, bool enrage, float incoming)
    {
        var buff = new GameObject("Buff").AddComponent<Buff>();
        buff.model = new BuffModel { duration = duration, isEnrage = enrage, incomingDamageMultiplier = incoming };
        return buff;
    }

    [Fact]
    public void A_level_from_the_lobby_runs_both_sides_until_a_base_falls()
    {
        var me = Enter("lvl_1_5");
        var ai = Panel(2);
        Assert.IsType<StupidAIControlPanel>(ai);
        var aiRocketUses = 0;
        ai.skillSlots[0].skill.UsingStartedEvent += skill => aiRocketUses++;
        Assert.Equal(new[] { 4, 4 }, new[] { me.unitCreators.Count, ai.unitCreators.Count });
        Assert.Equal(3, me.skillSlots.Count);
        Assert.Single(me.ultraSkillSlots);
        Assert.True(me.myBase.transform.position.x < 0 && ai.myBase.transform.position.x > 0);

        // Too few resources: nothing; enough: a unit that costs them and walks toward the enemy.
        me.rFactory.Value = 5;
        Play.Do("click Unit1Btn");
        Assert.Empty(Fighters(me));
        me.rFactory.Value = 30;
        Play.Do("click Unit2Btn");
        var brute = Fighters(me).Single();
        Assert.Equal("brute", brute.unitModel.unitViewType);
        Assert.InRange(me.rFactory.Value, 10f, 11f);
        var x = brute.transform.position.x;
        Play.Do("wait 1");
        Assert.True(brute.transform.position.x > x + 0.5f);
        Assert.True(me.rFactory.Value > 14f);
        Assert.NotEmpty(Fighters(ai));

        // They meet and fight: units die on both sides, the clock runs, the AI uses its rocket.
        for (var i = 0; i < 8; i++)
            Play.Do("click Unit" + (i % 4 + 1) + "Btn", "wait 3");
        var cycle = (InGameCycleController)Object.FindObjectOfType<InGameCycleUpdater>().onUpdate.Target;
        var mine = cycle.inGameStatistics[0];
        Assert.True(mine.destroyedEnemyUnits > 0 && mine.destroyedFriendUnits > 0);
        Assert.Equal(mine.destroyedEnemyUnits, cycle.inGameStatistics[1].destroyedFriendUnits);
        Assert.InRange(mine.InGameTime, 25f, 28f);
        Assert.Equal(1, aiRocketUses);
        Assert.StartsWith("00:2", Play.Find<UILabel>("Timer/Time").text);

        // The AI's base falls: the battle ends through the story finish scenario.
        ai.myBase.damage(null, new Bullet.Damage(0, 0, 0, 0, ai.myBase.health));
        Play.Do("wait 1");
        Assert.Equal(InGameState.Completed, cycle.CurrentState);
        Assert.False(me.isRunning || ai.isRunning);
        Assert.NotNull(Play.Find("WinPopup(Clone)"));
        Assert.Equal(mine.destroyedEnemyUnits.ToString(), Play.Find<UILabel>("PlayerStatistics/Destroyed").text);
        var time = mine.InGameTime;
        Play.Do("wait 2");
        Assert.Equal(time, mine.InGameTime);
    }

    [Fact]
    public void Units_aim_at_the_nearest_enemy_in_reach_fire_by_cooldown_take_damage_through_armour_and_die_once()
    {
        var me = Enter();
        var ai = Quiet();
        var cycle = (InGameCycleController)Object.FindObjectOfType<InGameCycleUpdater>().onUpdate.Target;

        // Aim: the nearest enemy within reach (3), never a friend; fire once per cooldown (1 s), each
        // bullet landing 10 less the brute's 40 % armour.
        var soldier = Spawn(me, 0, 0);
        Spawn(me, 0, 0.2f);
        var far = Spawn(ai, 1, 2.5f);
        var near = Spawn(ai, 1, 1f, 30.5f);
        Spawn(ai, 1, 3.5f);
        var shots = 0;
        soldier.weapon.fireEventHandler += (s, e) => shots++;
        Play.Do("frames 1");
        Assert.Same(near, soldier.aimFinder.findAim());
        Play.Do("wait 2.5");
        Assert.Equal(3, shots);
        Assert.True(near.health < 150 && (150 - near.health) % 6 == 0);

        // Armour 40/20/0/10 percent; health damage goes straight through; buffs scale typed damage.
        far.damage(null, new Bullet.Damage(10, 10, 10, 10, 5));
        Assert.Equal(150 - 38, far.health);
        far.setBuff(MakeBuff(2, true, 0.5f));
        Assert.True(far.IsEnrage);
        far.damage(null, new Bullet.Damage(10, 0, 0, 0, 0));
        Assert.Equal(112 - 3, far.health);
        far.damage(null, new Bullet.Damage(0, 0, 0, 0, -500));
        Assert.Equal(150, far.health);
        Play.Do("wait 2.1");
        Assert.False(far.IsEnrage);
        Assert.Empty(far.Buffs);

        // Death once: Destroyed raised once, counted once, the body removed, the next enemy aimed at.
        var deaths = 0;
        near.Destroyed += u => deaths++;
        var before = cycle.inGameStatistics[0].destroyedEnemyUnits;
        near.damage(null, new Bullet.Damage(0, 0, 0, 0, 500));
        near.damage(null, new Bullet.Damage(0, 0, 0, 0, 500));
        Assert.True(near.IsDead);
        Assert.Equal(1, deaths);
        Assert.Equal(before + 1, cycle.inGameStatistics[0].destroyedEnemyUnits);
        Assert.Same(far, soldier.aimFinder.findAim());
        Play.Do("frames 1");
        Assert.True(near == null);
    }

    [Fact]
    public void A_side_enrages_as_its_base_falls_and_past_its_duration_limit_buffs_its_units()
    {
        Enter();
        var ai = Quiet();
        var unit = Spawn(ai, 0, 0);
        Play.Do("frames 1");

        // Base 800, 3 enrages: cuts at 600, 400, 200; one hit past two cuts enrages twice, 10 resources each.
        ai.rFactory.Value = 0;
        ai.myBase.damage(null, new Bullet.Damage(0, 0, 0, 0, 450));
        Assert.True(unit.IsEnrage && ai.myBase.IsEnrage);
        Assert.Equal(2, unit.Buffs.Count);
        Assert.Equal(20f, ai.rFactory.Value);
        ai.myBase.damage(null, new Bullet.Damage(0, 0, 0, 100, 0));
        Assert.Equal(350 - 51, ai.myBase.health);
        Play.Do("wait 8.1");
        Assert.False(unit.IsEnrage || ai.myBase.IsEnrage);

        // Past the side's duration limit its base and units, and units made later, get its buffs.
        ((ControlPanelModel)ai.model).gameDurationLimit = 1;
        Play.Do("frames 1");
        Assert.Equal(2f, ai.myBase.incomingDamageMultiplier);
        Assert.Equal(1.5f, unit.damageMultiplier);
        Assert.Equal(1.5f, Spawn(ai, 0, 1).damageMultiplier);
        Assert.Equal(1f, Spawn(Panel(1), 0, -1).damageMultiplier);
    }

    [Fact]
    public void Unit_views_show_health_hits_buffs_and_debug_lines()
    {
        var me = Enter();
        var ai = Quiet();
        var sniper = Spawn(me, 2, 0);
        var brute = Spawn(ai, 1, 1.5f);
        var hurt = Spawn(me, 0, -10);
        hurt.damage(null, new Bullet.Damage(0, 0, 0, 0, 20));
        Play.Do("frames 1");

        // The health bar follows health, also for a unit hurt before its view started (a lesson's weakened units).
        Assert.Equal(hurt.health.ToString(), hurt.GetComponentInChildren<SimpleUnitHealthBar>().healthCounter.text);
        var bar = brute.GetComponentInChildren<SimpleUnitHealthBar>();
        Assert.Equal("150", bar.healthCounter.text);
        brute.damage(null, new Bullet.Damage(0, 0, 0, 0, 30));
        Assert.Equal("120", bar.healthCounter.text);
        Assert.Equal(0.8f, bar.healthBar.localScale.x, 3);

        // Buffs line up across the unit, and show lists them.
        brute.setBuff(MakeBuff(0, false, 1));
        brute.setBuff(MakeBuff(0, false, 1));
        Assert.Equal(new[] { -0.45f, 0.45f }, brute.Buffs.Select(b => (float)Math.Round(b.transform.localPosition.x, 2)));
        Assert.Contains("[buff at -0.45]", Play.Show());

        // The sniper's debug lines: armour, cooldown, bullet damage.
        Assert.Contains("DebugWidget(Clone) { Line1 [text \"arm:0/0/0/0\"]; Line2 [text \"wpn:2.5\"]; Line3 [text \"blt:25/0/0/0/0\"]; }", Play.Show());

        // Each shot marks the hit on the target 0.3 toward the shooter while its clip plays; at the clip's end
        // the mark goes back to the pool, and the next shot reuses it.
        for (var shot = 0; shot < 2; shot++)
        {
            var screen = "";
            for (var i = 0; i < 150 && !screen.Contains("[hit mark"); i++)
                screen = Play.Do("frames 1", "show");
            Assert.Contains("[hit mark at (1.2, 30.0)]", screen);
            Play.Do("wait 0.5");
            Assert.False(EngineHost.SceneRoots().Single(g => g.GetComponent<HitOnUnitView>() != null).activeSelf);
        }
        Assert.True(brute.health < 120);
    }
}
