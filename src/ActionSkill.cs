/*
 * Runs a skill's cooldown. A successful use records the start time and schedules a callback that
 * marks the skill ready after the power-derived cooldown, and readyProgress reports the fraction
 * of that time elapsed. The cooldown also starts once in Start. ResetCooldown cancels the pending
 * callback and completes it at once.
 */
using MVVMUtils;
using UnityEngine;

public class ActionSkill : Skill
{
    private float runCooldownTime;

    public float _cooldown { get; private set; }

    protected ActionSkillModel actionSkillModel { get; private set; }

    public override IModel model
    {
        set
        {
            base.model = value;
            actionSkillModel = (ActionSkillModel)value;
        }
    }

    public override float readyProgress
    {
        get
        {
            if (isActive) return 0;
            // Example: a 10 s cooldown started at time 100 gives 0.4 at time 104, and the value is
            // clamped to 1 from time 110.
            if (_cooldown > 0) return Mathf.Clamp01((Time.time - runCooldownTime)/_cooldown);
            return 1;
        }
    }

    public override void ResetCooldown()
    {
        base.ResetCooldown();
        // Moving the start time back by one full cooldown makes readyProgress report 1 straight
        // away.
        runCooldownTime = Time.time - _cooldown;
        CancelInvoke("onCooldownComplete");
        onCooldownComplete();
    }

    protected override void Start()
    {
        base.Start();
        runCooldown();
    }

    protected override void onChangePower(float prevPower) {
        base.onChangePower(prevPower);

        _cooldown = actionSkillModel.cooldownOnPower(power);
    }
    protected override void OnActivate()
    {
        OnSuccessActivated();
    }
    protected override void OnUse()
    {
        isReady = false;
    }
    protected override void OnFailedUsed()
    {
        isReady = true;

        base.OnFailedUsed();
    }
    protected override void OnSuccessUsed()
    {
        runCooldown();

        base.OnSuccessUsed();
    }
    protected void runCooldown()
    {
        runCooldownTime = Time.time;
        Invoke("onCooldownComplete", _cooldown);
    }

    void onCooldownComplete()
    {
        isReady = true;
    }

    
}
