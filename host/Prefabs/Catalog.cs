// The host's part: the game data Unity keeps serialized in prefabs and scene objects (unit, skill,
// pet and side settings as a designer set them in the inspector), as compact builders.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Unit kinds differ in health, speed, reach, damage type (dmg1 bullets, dmg2 blades, dmg3 fire,
    /// dmg4 energy, dmg5 straight to health) and armour (percent per damage type).
    /// </summary>
    public static class Catalog
    {
        #region Units

        /// <summary>
        /// Unit takes view, health, speed, sight, gun, armour and radius; Gun takes reach, cooldown
        /// and bullet; Bullet takes the four damages, then speed. So a soldier has 60 health, moves
        /// at 1.2 and sees 3. It deals 10 bullet damage every second at reach 2.5 with bullets
        /// flying at 8, has 10% bullet armour and radius 0.3, hence mass 3.
        /// </summary>
        public static UnitModel Soldier()
        {
            return Unit<UnitModel>("soldier", 60, 1.2f, 3f, Gun(2.5f, 1f, Bullet(10, 0, 0, 0, 8f)), Armor(10, 0, 0, 0), 0.3f);
        }

        public static UnitModel Brute()
        {
            // Deals 18 blade damage every 1.2 s at reach 0.8, with the most bullet armour of the
            // four creatable kinds (40%).
            return Unit<UnitModel>("brute", 150, 0.8f, 2f, Gun(0.8f, 1.2f, Bullet(0, 18, 0, 0, 0f)), Armor(40, 20, 0, 10), 0.45f);
        }

        public static UnitModel Sniper()
        {
            // Reach 5 sits just inside its sight of 5.5. It deals 25 bullet damage every 2.5 s and
            // has no armour.
            return Unit<UnitModel>("sniper", 40, 1f, 5.5f, Gun(5f, 2.5f, Bullet(25, 0, 0, 0, 15f)), Armor(0, 0, 0, 0), 0.3f);
        }

        public static UnitModel Flamer()
        {
            // Deals 8 fire damage every 0.4 s, which is 20 a second at reach 1.5, and has 50% fire
            // armour.
            return Unit<UnitModel>("flamer", 90, 1f, 2.5f, Gun(1.5f, 0.4f, Bullet(0, 0, 8, 0, 0f)), Armor(10, 10, 50, 0), 0.4f);
        }

        /// <summary>A slow, heavy unit survival sends every few waves.</summary>
        public static UnitModel MiniBoss()
        {
            // Radius 0.7 gives mass 7.
            var boss = Unit<UnitModel>("miniBoss", 600, 0.5f, 2.5f, Gun(1.2f, 1.5f, Bullet(0, 30, 10, 0, 0f)), Armor(50, 50, 30, 30), 0.7f);
            // The list Unit made is replaced, so the boss starts with a 1.2 damage multiplier buff
            // and nothing else.
            boss.startBuffs = new List<BuffModel> { new BuffModel { duration = 0, damageMultiplier = 1.2f } };
            return boss;
        }

        /// <summary>A base: does not move, a short-range energy gun, armour against everything.</summary>
        public static BaseUnitModel Base(int health)
        {
            // Speed 0 keeps a base in place, and its radius of 1 gives mass 10. Health comes from
            // the caller; Side passes each side's base health.
            return Unit<BaseUnitModel>("base", health, 0f, 3.5f, Gun(3f, 1.5f, Bullet(0, 0, 0, 15, 10f)), Armor(20, 20, 20, 20), 1f);
        }

        /// <summary>
        /// The new() constraint lets one builder fill the shared fields of any unit model subtype,
        /// so base and pet models get the same setup before their own fields are set.
        /// </summary>
        private static T Unit<T>(string view, int health, float speed, float sight, SimpleWeaponModel weapon, PercentArmorModel armor, float radius)
            where T : UnitModel, new()
        {
            // Mass is ten times the radius (radius 0.45 gives 4.5), the collider radius is forced
            // to that same radius, and startBuffs starts as an empty list ready for additions.
            return new T
            {
                unitViewType = view,
                startHealth = health,
                aimFinderSettings = new AimFinderModel { radius = sight },
                armorSettings = armor,
                engineSettings = new EngineModel { speed = speed },
                weaponSettings = weapon,
                brainSettings = new BrainModel(),
                mass = radius * 10f,
                overrideCircleCollider = true,
                circleColliderR = radius,
                startBuffs = new List<BuffModel>()
            };
        }

        /// <summary>
        /// dmg5 is optional and comes after speed, so the damages are not in positional order:
        /// Bullet(0, 0, 0, 0, 0f, -40) sets 40 of negative dmg5.
        /// </summary>
        public static BulletModel Bullet(float dmg1, float dmg2, float dmg3, float dmg4, float speed, float dmg5 = 0)
        {
            return new BulletModel { dmg1 = dmg1, dmg2 = dmg2, dmg3 = dmg3, dmg4 = dmg4, dmg5 = dmg5, speed = speed };
        }

        public static SimpleWeaponModel Gun(float radius, float cooldown, BulletModel bullet)
        {
            return new SimpleWeaponModel { radius = radius, cooldown = cooldown, bulletModel = bullet };
        }

        /// <summary>
        /// There are only four armour values; none covers dmg5.
        /// </summary>
        public static PercentArmorModel Armor(float def1, float def2, float def3, float def4)
        {
            return new PercentArmorModel { defDmg1 = def1, defDmg2 = def2, defDmg3 = def3, defDmg4 = def4 };
        }

        #endregion

        #region Skills (ids of Data.cs)

        /// <summary>
        /// These are the ids Skill switches on; keep both lists in step.
        /// </summary>
        public static readonly string[] SkillIds = { "healSkill", "rocketSkill", "mineSetterSkill", "bumpAndBuffSkill", "miniEnrageSkill", "slowdownSkill" };

        public static SkillModel Skill(string id)
        {
            switch (id)
            {
                case "healSkill":
                    // Heals every friend near the point (negative health damage): no weapon cooldown within one use.
                    return new WeaponSkillModel { skillViewType = "heal", cooldown = 12f, targetsFriends = true, targetRadius = 2f,
                        weaponModel = Gun(50f, 0f, Bullet(0, 0, 0, 0, 0f, -40)) };
                case "rocketSkill":
                    // Each rocket carries 60 fire damage at speed 6.
                    return new WeaponSkillModel { skillViewType = "rocket", cooldown = 10f, targetRadius = 1.5f,
                        weaponModel = new RocketSpawnerModel { radius = 50f, cooldown = 0.1f, rocketSpawnT = 0.3f, bulletModel = Bullet(0, 0, 60, 0, 6f) } };
                case "mineSetterSkill":
                    // Sets three mines of 40 fire damage each, and unlike heal and rocket it gives
                    // no targetRadius.
                    return new WeaponSkillModel { skillViewType = "mines", cooldown = 15f,
                        weaponModel = new MineSetterWeaponModel { radius = 50f, cooldown = 0.1f, radiusSetting = 1f, mineCount = 3, bulletModel = Bullet(0, 0, 40, 0, 0f) } };
                case "bumpAndBuffSkill":
                    // Pushes enemies away and speeds friends up.
                    return new BumpAndBuffSkillModel { skillViewType = "bump", cooldown = 14f, radius = 2f, bumpDistance = 1.5f,
                        buffModel = new BuffModel { duration = 5f, speedMultiplier = 1.5f } };
                case "miniEnrageSkill":
                    // With bumpDistance 0 nobody is pushed, so only the enrage buff applies: 1.5
                    // times damage for 6 s.
                    return new BumpAndBuffSkillModel { skillViewType = "enrage", cooldown = 20f, radius = 2.5f, bumpDistance = 0f,
                        buffModel = new BuffModel { duration = 6f, isEnrage = true, damageMultiplier = 1.5f } };
                case "slowdownSkill":
                    // Friends near the point take half damage for a while.
                    return new BumpAndBuffSkillModel { skillViewType = "slowdown", cooldown = 18f, radius = 2.5f, bumpDistance = 0.5f,
                        buffModel = new BuffModel { duration = 6f, incomingDamageMultiplier = 0.5f } };
            }
            // An unknown id gives null. Player and AI both store that null as a slot's skill.
            return null;
        }

        /// <summary>A base's jump by shift (the AI's forward, the player's aside in the runner lesson).</summary>
        public static BaseUnitFlySkillModel BaseFly(Vector3 shift)
        {
            // The limits span the box from (-8, -3.5) to (8, 3.5). AI passes a shift of (-2, 0, 0)
            // for "fly".
            return new BaseUnitFlySkillModel { skillViewType = "fly", cooldown = 8f, shift = shift,
                leftBottomLimit = new Vector3(-8f, -3.5f, 0), rightTopLimit = new Vector3(8f, 3.5f, 0) };
        }

        public static UltraSkillControllerModel Ultra()
        {
            return new UltraSkillControllerModel { skillViewType = "ultra", targetSumDmg = 300f, damage = 100f };
        }

        #endregion

        #region Pets (ids of Data.cs)

        /// <summary>
        /// These are the ids Pet switches on; keep both lists in step.
        /// </summary>
        public static readonly string[] PetIds = { "corrodeArmorAssistant", "stanBulletAssistant", "healerAssistant", "resourceUpAssistant", "throughtBulletAssistant", "freezeAssistant" };

        /// <summary>A player's pet: held on its arc and aimed by touch (no sight).</summary>
        public static UnitAssistantModel Pet(string id)
        {
            // All pets share one body and differ only in health and the bullet of their ranged
            // weapon, e.g. 12 energy damage for the freeze pet.
            switch (id)
            {
                case "corrodeArmorAssistant": return Pet(60, Bullet(4, 0, 0, 6, 10f));
                case "stanBulletAssistant": return Pet(60, Bullet(14, 0, 0, 0, 10f));
                case "healerAssistant": return Pet(90, Bullet(6, 0, 0, 0, 10f));
                case "resourceUpAssistant": return Pet(70, Bullet(6, 0, 0, 0, 10f));
                case "throughtBulletAssistant": return Pet(60, Bullet(12, 0, 0, 0, 14f));
                case "freezeAssistant": return Pet(60, Bullet(0, 0, 0, 12, 10f));
            }
            return null;
        }

        private static UnitAssistantModel Pet(int health, BulletModel bullet)
        {
            // Besides the common close gun (5 bullet damage every second at reach 1), each pet
            // gets a ranged weapon of reach 6 that fires every 0.5 s.
            var pet = Unit<UnitAssistantModel>("pet", health, 2f, 4f, Gun(1f, 1f, Bullet(5, 0, 0, 0, 0f)), Armor(10, 10, 10, 10), 0.3f);
            pet.rangeWeaponModel = new AssistantWeaponModel { radius = 6f, cooldown = 0.5f, bulletModel = bullet };
            pet.startControlType = UnitAssistant.ControlType.fixedPos;
            return pet;
        }

        /// <summary>The AI's pet aims through its sight.</summary>
        public static UnitAssistantModel AIPet()
        {
            // The AI's pet is the common body with 80 health and a 6-damage bullet, plus a sight
            // of radius 3 with a capture time of 1.5.
            var pet = Pet(80, Bullet(6, 0, 0, 0, 10f));
            pet.sightModel = new SightModel { radius = 3f, captureTime = 1.5f };
            return pet;
        }

        #endregion

        #region Sides

        /// <summary>Four creators, cheapest first.</summary>
        private static List<UnitCreatorModel> Creators(float power)
        {
            // Prices rise in list order: soldier 10, brute 20, sniper 25, flamer 30. Every creator
            // gets the side's power.
            return new List<UnitCreatorModel>
            {
                new UnitCreatorModel { unitModel = Soldier(), cost = 10, startPower = power },
                new UnitCreatorModel { unitModel = Brute(), cost = 20, startPower = power },
                new UnitCreatorModel { unitModel = Sniper(), cost = 25, startPower = power },
                new UnitCreatorModel { unitModel = Flamer(), cost = 30, startPower = power }
            };
        }

        /// <summary>The player (group 1): skills and pet come from the upgrades popup when asked.</summary>
        public static ControlPanelModel Player(bool upgradesPopup, params string[] skills)
        {
            var model = new ControlPanelModel { groupId = 1, controlPanelViewType = "player", upgradesPopup = upgradesPopup };
            // Side runs first because it replaces the skill slot lists. The player's base has 1000
            // health at power 1.
            Side(model, 1000, 1f);
            // There are always exactly three slots: Player(false, "healSkill") gives heal, empty,
            // empty, and any skill past the third is ignored.
            for (var i = 0; i < 3; i++)
                model.skillSlotModels.Add(new SkillSlotModel { skill = i < skills.Length ? Skill(skills[i]) : null, power = 1f });
            // The ultra skill goes in its own slot list, apart from the three.
            model.ultraSkillSlotControllerModels.Add(new SkillSlotModel { skill = Ultra(), power = 1f });
            return model;
        }

        /// <summary>The AI (group 2), stronger with power; uses its skills in a cycle.</summary>
        public static T AI<T>(float power, int baseHealth, params string[] skills) where T : StupidAIControlPanelModel, new()
        {
            var model = new T { groupId = 2, controlPanelViewType = "ai", stupidChance = 0.05f, iterCallT = 1f, skillUsingCycleDuration = 15f };
            // Side must come before the loop because it resets skillSlotModels.
            Side(model, baseHealth, power);
            model.skillUsingRequests = new List<StupidAIControlPanelModel.SkillUsingRequestModel>();
            for (var i = 0; i < skills.Length; i++)
            {
                // "fly" is not a Skill id; it makes a base jump with shift (-2, 0, 0). Each slot
                // gets the AI's power.
                model.skillSlotModels.Add(new SkillSlotModel { skill = skills[i] == "fly" ? BaseFly(new Vector3(-2f, 0, 0)) : Skill(skills[i]), power = power });
                // Request i points at slot i and waits 4 + 5i: 4, 9 and 14 for three skills.
                model.skillUsingRequests.Add(new StupidAIControlPanelModel.SkillUsingRequestModel { skillIndex = i, delay = 4f + 5f * i });
            }
            return model;
        }

        /// <summary>
        /// The helper (the player's group, no base, no skills): it picks unit buttons as an AI would, with the player's
        /// resource growth and prices, and its view points at each one it picks.
        /// </summary>
        public static HelperControlPanelModel Helper()
        {
            // Side is not called, so the helper gets no base, skill lists or game duration
            // settings, only what is set below.
            var model = new HelperControlPanelModel { groupId = 1, controlPanelViewType = "helper", iterCallT = 3f };
            // These resource settings match what Side gives each side, and the creators use power
            // 1, as the player's do.
            model.resourcesFactoryModel = new ResourceFactoryModel { rValue0 = 20, dRValue0 = 5, maxRValue = 80, t = 1f };
            model.unitCreatorModels = Creators(1f);
            model.additionalVisibleUnitModels = new List<UnitModel>();
            model.additionalInvisibleUnitModels = new List<UnitModel>();
            model.aimFinderModel = new AimFinderModel { radius = 20f };
            return model;
        }

        private static void Side(ControlPanelModel model, int baseHealth, float power)
        {
            model.baseUnitModel = Base(baseHealth);
            model.baseUnitPower = power;
            model.resourcesFactoryModel = new ResourceFactoryModel { rValue0 = 20, dRValue0 = 5, maxRValue = 80, t = 1f };
            model.unitCreatorModels = Creators(power);
            // These are new empty lists, so slots added before this call are lost.
            model.skillSlotModels = new List<SkillSlotModel>();
            model.ultraSkillSlotControllerModels = new List<SkillSlotModel>();
            model.assistantRespawnT = 10f;
            model.enrageCount = 3;
            model.enrageResourceDCount = 10;
            // The unit enrage buff multiplies damage by 1.3; the base one multiplies incoming
            // damage by 0.8.
            model.unitEnrageBuff = new BuffModel { duration = 0, isEnrage = true, damageMultiplier = 1.3f };
            model.baseEnrageBuff = new BuffModel { duration = 0, isEnrage = true, incomingDamageMultiplier = 0.8f };
            model.enrageDuration = 8f;
            model.additionalVisibleUnitModels = new List<UnitModel>();
            model.additionalInvisibleUnitModels = new List<UnitModel>();
            model.gameDurationLimit = 180f;
            // The buff lists paired with the 180 s limit give bases double incoming damage, units
            // 1.5 times damage and assistants nothing.
            model.baseGameDurationLimitBuffs = new List<BuffModel> { new BuffModel { duration = 0, incomingDamageMultiplier = 2f } };
            model.unitsGameDurationLimitBuffs = new List<BuffModel> { new BuffModel { duration = 0, damageMultiplier = 1.5f } };
            model.assistantGameDurationLimitBuffs = new List<BuffModel>();
            model.aimFinderModel = new AimFinderModel { radius = 20f };
        }

        #endregion
    }
}
