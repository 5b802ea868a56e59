using System.Collections.Generic;
using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// Skill that owns a weapon made from its model (heal, rocket spawner, mine setter) and fires it at
/// the target point when used.
/// </summary>
public class WeaponSkill : ActionSkill
{
    #region fields
    [Inject]
    IModelViewFactoryController<Weapon> weaponFactory;

    WeaponSkillModel weaponSkillModel;
    #endregion fields

    #region api
    public Weapon weapon { get; private set; }

    public bool targetsFriends { get { return weaponSkillModel.targetsFriends; } }

    public override bool needsTarget { get { return true; } }

    public override IModel model
    {
        set
        {
            base.model = value;
            weaponSkillModel = (WeaponSkillModel)value;

            weapon = weaponFactory.create(weaponSkillModel.weaponModel);
            weapon.setMyGroupBit(myGroupBit);
            weapon.transform.parent = transform;
            weapon.transform.localPosition = Vector3.zero;
        }
    }
    #endregion api

    #region implementation
    protected override void Start()
    {
        base.Start();

        // The weapon shoots for the side's base (its buffs count); a panel without a base leaves it
        // without an owner, shooting for the group bit alone.
        BaseUnit owner = BaseUnitFlySkill.findBaseUnitByComponentType(myGroupBit);
        if (owner != null)
            weapon.init(owner);
    }

    protected override void onChangePower(float prevPower)
    {
        base.onChangePower(prevPower);
        weapon.power = power;
    }

    protected override void OnUse()
    {
        base.OnUse();

        if (fire(targetPoint))
            OnSuccessUsed();
        else
            OnFailedUsed();
    }

    bool fire(Vector3 point)
    {
        MineSetterWeapon mineSetter = weapon as MineSetterWeapon;
        if (mineSetter != null)
        {
            if (!mineSetter.inRadius(point))
                return false;
            mineSetter.fire(point);
            return true;
        }

        bool fired = false;
        List<Unit> targets = unitsNear(point, weaponSkillModel.targetRadius, weaponSkillModel.targetsFriends);
        foreach (Unit target in targets)
        {
            if (!weapon.isReady || !weapon.inRadius(target))
                continue;
            weapon.fire(target);
            fired = true;
        }
        return fired;
    }
    #endregion implementation
}
