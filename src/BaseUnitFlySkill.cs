/*
 * A skill that, on use, tweens its own group's base unit toward an offset position clamped to a
 * box from the model, then starts the cooldown. The factory sets the group id right after
 * creation, and Start uses it to find the base unit among all BaseUnit objects. The unit is
 * tracked until it is destroyed; after that, uses still start the cooldown but move nothing.
 */
using System;
using MVVMUtils;
using UnityEngine;

public class BaseUnitFlySkill : ActionSkill
{
    private int groupBit;
    public float _flyDuration = 0.25f;

    private BaseUnit targetBaseUnit;

    private BaseUnitFlySkillModel baseUnitFlySkillModel;

    public void setGroupBit(int groupBit)
    {
        this.groupBit = groupBit;
    }

    /// <summary>
    /// Returns the first tagged object whose BaseUnit has groupId equal to groupBit. It logs a
    /// warning for each tagged object without the component and returns null when nothing matches.
    /// </summary>
    public static BaseUnit findBaseUnitByGameObjectTag(int groupBit, string baseUnitGameObjectTag = BaseUnit.BaseUnitTag)
    {
        var gobjs = GameObject.FindGameObjectsWithTag(baseUnitGameObjectTag);

        foreach (var obj in gobjs)
        {
            var baseUnit = obj.GetComponent<BaseUnit>();
            if (baseUnit != null)
            {
                if (baseUnit.groupId == groupBit)
                    return baseUnit;
            }
            else
            {
                Debug.LogWarning(string.Format("game object with {0} tag without BaseUnit component!", baseUnitGameObjectTag));
            }
        }

        Debug.LogWarning(string.Format("can not find BaseUnit with {0} groupBit!", groupBit));
        return null;
    }

    /// <summary>
    /// Makes the same match over every active BaseUnit, with no set order; if two units share a
    /// group id, whichever is found first is returned.
    /// </summary>
    public static BaseUnit findBaseUnitByComponentType(int groupBit)
    {
        var baseUnits = FindObjectsOfType<BaseUnit>();

        foreach (var baseUnit in baseUnits)
        {
            if (baseUnit.groupId == groupBit)
                return baseUnit;
        }

        Debug.LogWarning(string.Format("can not find BaseUnit with {0} groupBit!", groupBit));
        return null;
    }

    public override IModel model
    {
        set
        {
            base.model = value;
            baseUnitFlySkillModel = (BaseUnitFlySkillModel)value;
        }
    }

    protected override void Start()
    {
        base.Start();
        
        targetBaseUnit = findBaseUnitByComponentType(groupBit);

        if (targetBaseUnit != null)
        {
            targetBaseUnit.Destroyed += onTargetBaseUnitDestroyEvent;
        }
    }

    protected override void OnUse()
    {
        // base.OnUse clears isReady, and OnSuccessUsed starts the cooldown, so every use counts as
        // successful.
        base.OnUse();

        flyBaseUnit();

        OnSuccessUsed();
    }
    

    void onTargetBaseUnitDestroyEvent(Unit sender)
    {
        // With the reference cleared, later uses move nothing.
        targetBaseUnit.Destroyed -= onTargetBaseUnitDestroyEvent;
        targetBaseUnit = null;
    }

    void flyBaseUnit()
    {
        if (targetBaseUnit != null)
        {
            // Example: a base at x 5 with shift x 3 and limits of -6 to 6 gives a target x of 6.
            var target = targetBaseUnit.transform.position + baseUnitFlySkillModel.shift;
            target = new Vector3(Mathf.Clamp(target.x, baseUnitFlySkillModel.leftBottomLimit.x, baseUnitFlySkillModel.rightTopLimit.x),
                                    Mathf.Clamp(target.y, baseUnitFlySkillModel.leftBottomLimit.y, baseUnitFlySkillModel.rightTopLimit.y),
                                    Mathf.Clamp(target.z, baseUnitFlySkillModel.leftBottomLimit.z, baseUnitFlySkillModel.rightTopLimit.z));
            iTween.MoveTo(targetBaseUnit.gameObject, target, _flyDuration);
        }
    }
}

/// <summary>
/// Passes the injected myGroupBit to each skill it creates; the cast throws InvalidCastException if
/// the inner factory builds any other skill type.
/// </summary>
public class BaseUnitFlySkillFactory<ModelT> : SkillFactory<ModelT> where ModelT : SkillModel
{
    private readonly int myGroupBit;

    public BaseUnitFlySkillFactory(ModestTree.Zenject.IFactory<Skill> factory, [ModestTree.Zenject.Inject(InGameCompositonContext.ContextVar.myGroupBit)] int myGroupBit) : base(factory) {
        this.myGroupBit = myGroupBit;
    }

    public override Skill create(MVVMUtils.IModel model, System.Object[] args = null)
    {
        var skill = (BaseUnitFlySkill)base.create(model, args);
        skill.setGroupBit(myGroupBit);
        return skill;
    }
}
