/*
 * Charges an ultra skill from the health that enemy units lose, and strikes all of them once it is
 * full. Each frame, Update subscribes to every new enemy in the unit set, refreshes the ready flag
 * and fills the bar. The health handler adds each loss to sumDmg, and readyProgress compares that
 * sum with targetSumDmg. A button press calls Use, and OnUse strikes the enemies, then empties the
 * charge.
 */
using System.Collections.Generic;
using System.Linq;
using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// Ultra skill of a side. It charges with the health enemy units lose (to anything but the strike
/// itself) since its last use; when full, a press on its button strikes every living enemy unit
/// except the bases and a pet parked in the hidden field.
/// </summary>
public class UltraSkillController : Skill
{
    #region fields
    [Inject]
    SkillButtonLayout btnView;

    [Inject]
    UIProgressBar bar;

    UltraSkillControllerModel ultraSkillControllerModel;

    /// <summary>
    /// Health lost by watched enemies since the last strike.
    /// </summary>
    float sumDmg;
    /// <summary>
    /// True only while the strike loop runs, so the strike's own damage does not recharge the
    /// skill.
    /// </summary>
    bool isStriking;
    /// <summary>
    /// A set, so that an enemy seen on every frame is subscribed only once.
    /// </summary>
    readonly HashSet<Unit> watchedEnemies = new HashSet<Unit>();
    #endregion fields

    #region api
    public override IModel model
    {
        set
        {
            base.model = value;
            ultraSkillControllerModel = (UltraSkillControllerModel)value;
            targetSumDmg = ultraSkillControllerModel.targetSumDmg;
        }
    }

    public float targetSumDmg { get; set; }

    public override float readyProgress
    {
        // sumDmg 150 with target 300 gives 0.5; a target of 0 or less counts as always ready.
        get { return targetSumDmg > 0 ? Mathf.Clamp01(sumDmg / targetSumDmg) : 1f; }
    }

    public override void ResetCooldown()
    {
        base.ResetCooldown();
        // Filling the charge to the target makes the skill ready at once.
        sumDmg = targetSumDmg;
    }
    #endregion api

    #region implementation
    protected override void Start()
    {
        base.Start();

        if (btnView != null && btnView.button != null)
        {
            UIEventTrigger trigger = btnView.button.GetComponent<UIEventTrigger>();
            if (trigger != null)
                trigger.onPress.Add(new EventDelegate(onButtonPress));
            else
                btnView.button.onClick.Add(new EventDelegate(onButtonPress));
        }
    }

    void Update()
    {
        foreach (Unit unit in unitSet.units)
        {
            // An enemy shares no bit with myGroupBit; Add returns false for units already watched.
            if (unit != null && (unit.groupId & myGroupBit) == 0 && watchedEnemies.Add(unit))
            {
                unit.HealthChanged += onEnemyHealthChanged;
                unit.Destroyed += onEnemyDestroyed;
            }
        }

        isReady = readyProgress >= 1f;
        if (bar != null)
            bar.value = readyProgress;
    }

    void onButtonPress()
    {
        // The slot the factory puts this skill in may be locked by a tutorial.
        SkillSlot slot = transform.parent != null ? transform.parent.GetComponent<SkillSlot>() : null;
        if (slot != null && slot.locked)
            return;
        isReady = readyProgress >= 1f;
        Use(transform.position);
    }

    protected override void OnUse()
    {
        // Damage 100, k 0.1 and power 3 give 100 × 1.2 = 120.
        float dmg = UpgradableModule.effectOnPowerLinear(power, ultraSkillControllerModel.damage, ultraSkillControllerModel.damageOnPowerLinearK);
        List<Unit> targets = unitsOfSide(false).Where(u => !(u is BaseUnit)).ToList();

        isStriking = true;
        foreach (Unit target in targets)
        {
            target.damage(null, new Bullet.Damage(0, 0, 0, 0, dmg));
        }
        isStriking = false;

        sumDmg = 0;
        isReady = false;
        OnSuccessUsed();
    }

    void onEnemyHealthChanged(Unit sender, int prevHealth)
    {
        if (!isStriking && sender.health < prevHealth)
            sumDmg += prevHealth - Mathf.Max(0, sender.health);
    }

    void onEnemyDestroyed(Unit sender)
    {
        // Unsubscribing lets the dead unit leave the set, so a later unit can be watched afresh.
        sender.HealthChanged -= onEnemyHealthChanged;
        sender.Destroyed -= onEnemyDestroyed;
        watchedEnemies.Remove(sender);
    }
    #endregion implementation
}
