/*
 * Builds a complete unit from a UnitModel. The base factory makes the unit; this factory then sets
 * its group bit and creates brain, engine, aim finder, armor and weapon from the model's settings,
 * parenting each at the unit's origin. It optionally resizes circle colliders, attaches a view if
 * one is produced, and applies start buffs. All module factories and the group bit arrive through
 * the constructor by dependency injection.
 */
using UnityEngine;

using ModestTree.Zenject;

using Object = UnityEngine.Object;

using UnitT = Unit;
using ModelT = UnitModel;

public class UnitFactory<ModelT> : MVVMUtils.BaseModelViewFactory<ModelT, UnitT> where ModelT : UnitModel
{
	#region title=Publiс interfaces.
	#region title=Methods.
	public override UnitT create(MVVMUtils.IModel model, object[] args = null)
	{
		UnitT unit = base.create(model, args);
		// The model must be a UnitModel; the cast throws otherwise.
		UnitModel unitModel = (UnitModel)model;
		
		//ChangeAlliance
		unit.setMyGroupBit(myGroupBit);
		
		//Brain.
		unit.brain = this.brainFactory.create(unitModel.brainSettings, null);
		unit.brain.transform.parent = unit.transform;
		unit.brain.transform.localPosition = Vector3.zero;
		
		//Engine.
		unit.engine = this.engineFactory.create(unitModel.engineSettings, null);
		unit.engine.transform.parent = unit.transform;
		unit.engine.transform.localPosition = Vector3.zero;
		
		//AimFinder.
		unit.aimFinder = this.aimFinderFactory.create(
			unitModel.aimFinderSettings, null);
		unit.aimFinder.transform.parent = unit.transform;
		unit.aimFinder.transform.localPosition = Vector3.zero;
		
		//Armor.
		unit.armor = this.armorFactory.create(unitModel.armorSettings, null);
		unit.armor.transform.parent = unit.transform;
		unit.armor.transform.localPosition = Vector3.zero;
		
		//Weapon.
		unit.weapon = this.weaponFactory.create(unitModel.weaponSettings, null);
		unit.weapon.transform.parent = unit.transform;
		unit.weapon.transform.localPosition = Vector3.zero;
		
		//SetCollider
		//for different colliders sizes.
		if (unitModel.overrideCircleCollider)
		{
			foreach (CircleCollider2D collider in unit.GetComponents<CircleCollider2D>())
			{
				collider.radius = unitModel.circleColliderR;
			}
		}
		
		//Skin.
		UnitView unitSkin = unitViewFactory.create(unit);
		// The view factory may return null, which leaves the unit without a view.
		if (unitSkin != null)
		{
			unitSkin.transform.parent = unit.transform;
			unitSkin.transform.localPosition = Vector3.zero;
		}

		// A null start buff list is allowed and skipped; each buff model is created and set in
		// list order.
		if (unitModel.startBuffs != null)
		{
			foreach (BuffModel bf in unitModel.startBuffs)
			{
				unit.setBuff(buffFactory.create( bf, null ));
			}
		}

		return unit;
	}
	#endregion

	#region title=Constructors.
	/// <summary>
	/// myGroupBit is resolved from the context variable named in the Inject attribute, and only the
	/// generic unit factory goes to the base class.
	/// </summary>
	public UnitFactory(
		MVVMUtils.IModelViewFactoryController<Brain> brainFactory,
		MVVMUtils.IModelViewFactoryController<Engine> engineFactory,
		MVVMUtils.IModelViewFactoryController<AimFinder> aimFinderFactory,
		MVVMUtils.IModelViewFactoryController<Armor> armorFactory,
		MVVMUtils.IModelViewFactoryController<Weapon> weaponFactory,
		MVVMUtils.IViewFactoryController<UnitView> unitViewFactory,
		
		MVVMUtils.IModelViewFactoryController<Buff> buffFactory,
		IFactory<Unit> factory,
		[Inject(InGameCompositonContext.ContextVar.myGroupBit)] int myGroupBit
	) : 
		base(factory)
	{
		this.brainFactory = brainFactory;
		this.engineFactory = engineFactory;
		this.aimFinderFactory = aimFinderFactory;
		this.armorFactory = armorFactory;
		this.weaponFactory = weaponFactory;
		this.unitViewFactory = unitViewFactory;
		
		this.buffFactory = buffFactory;
		
		this.myGroupBit = myGroupBit;
	}
	#endregion
	#endregion

	private readonly MVVMUtils.IModelViewFactoryController<Brain> brainFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<Engine> engineFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<AimFinder> aimFinderFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<Armor> armorFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<Weapon> weaponFactory;

	private readonly MVVMUtils.IViewFactoryController<UnitView> unitViewFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<Buff> buffFactory;
	
	private readonly int myGroupBit;
}
