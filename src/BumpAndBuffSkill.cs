using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// Pushes the enemy units around the target point away and buffs the own units there.
/// BumpAndBuffFxComponent shows the effect on UsingStartedEvent.
/// </summary>
public class BumpAndBuffSkill : ActionSkill
{
    #region fields
    [Inject]
    IModelViewFactoryController<Buff> buffFactory;

    BumpAndBuffSkillModel bumpAndBuffSkillModel;
    #endregion fields

    #region api
    public override IModel model
    {
        set
        {
            base.model = value;
            bumpAndBuffSkillModel = (BumpAndBuffSkillModel)value;
        }
    }

    public override bool needsTarget { get { return true; } }

    public void setMyGroupBit(int groupBit)
    {
        myGroupBit = groupBit;
    }
    #endregion api

    #region implementation
    protected override void OnUse()
    {
        base.OnUse();

        Vector3 center = targetPoint;
        foreach (Unit enemy in unitsNear(center, bumpAndBuffSkillModel.radius, false))
        {
            Vector3 away = enemy.transform.position - center;
            away.z = 0;
            // A unit right at the point is pushed along x, away from its own side's half.
            if (away.sqrMagnitude < 0.0001f)
                away = enemy.transform.position.x > 0 ? Vector3.right : Vector3.left;
            enemy.transform.position += away.normalized * bumpAndBuffSkillModel.bumpDistance;
        }

        if (bumpAndBuffSkillModel.buffModel != null)
        {
            foreach (Unit friend in unitsNear(center, bumpAndBuffSkillModel.radius, true))
            {
                friend.setBuff(buffFactory.create(bumpAndBuffSkillModel.buffModel, null));
            }
        }

        OnSuccessUsed();
    }
    #endregion implementation
}
