/*
 * Creates assistant units by extending the common unit build. After the base factory assembles the
 * unit, it hands over the shared sight provider and builds a range weapon from the model's range
 * weapon settings. The weapon is placed at local origin, under the view's RangeWeaponRoot when a
 * UnitAssistantView is among the children, otherwise under the unit itself.
 */
using UnityEngine;

using ModestTree.Zenject;

using Object = UnityEngine.Object;

using UnitAssistantT = UnitAssistant;
using ModelT = UnitAssistantModel;
using AssistantWeaponT = AssistantWeapon;

public class UnitAssistantFactory<ModelT> : UnitFactory<ModelT> where ModelT : UnitAssistantModel
{
	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override Unit create(MVVMUtils.IModel model, object[] args = null)
	{
		// The casts assume the base factory produced a UnitAssistant whose model is a
		// UnitAssistantModel; otherwise an InvalidCastException is thrown.
		UnitAssistant unitAssistant = (UnitAssistant)base.create(model, args);
		UnitAssistantModel unitAssistantModel = (UnitAssistantModel)unitAssistant.model;
		
		//SightProvider.
		unitAssistant.setSightProvider(this.sightProvider);
		
		//RangeWeapon.
		unitAssistant.rangeWeapon = (AssistantWeaponT)this.weaponFactory.create(
			unitAssistantModel.rangeWeaponModel, null);
		UnitAssistantView unitAssistantView = unitAssistant.GetComponentInChildren<UnitAssistantView>();
		// Without an assistant view, the weapon falls back to the unit root so that it still moves
		// with the unit.
		if (unitAssistantView != null)
		{
			unitAssistant.rangeWeapon.transform.parent = unitAssistantView.RangeWeaponRoot;
		}
		else
		{
			unitAssistant.rangeWeapon.transform.parent = unitAssistant.transform;
		}
		unitAssistant.rangeWeapon.transform.localPosition = Vector3.zero;
		
		return unitAssistant;
	}
	#endregion
	#endregion

	private readonly MVVMUtils.IModelViewFactoryController<Weapon> weaponFactory;
	
	private readonly MVVMUtils.IModelViewFactoryController<Sight> sightFactory;
	
	private readonly ISightProvider sightProvider;
	
	private readonly DiContainer diContainer;
	
	public UnitAssistantFactory(
		MVVMUtils.IModelViewFactoryController<Brain> brainFactory,
		MVVMUtils.IModelViewFactoryController<Engine> engineFactory,
		MVVMUtils.IModelViewFactoryController<AimFinder> aimFinderFactory,
		MVVMUtils.IModelViewFactoryController<Armor> armorFactory,
		MVVMUtils.IModelViewFactoryController<Weapon> weaponFactory,
		MVVMUtils.IViewFactoryController<UnitView> unitViewFactory,
		
		MVVMUtils.IModelViewFactoryController<Buff> buffFactory,
		IFactory<Unit> factory,
		[Inject(InGameCompositonContext.ContextVar.myGroupBit)] int myGroupBit,
		
		MVVMUtils.IModelViewFactoryController<Sight> sightFactory,
		ISightProvider sightProvider,
		DiContainer diContainer
	) : base(
		brainFactory, engineFactory, aimFinderFactory, armorFactory, weaponFactory, unitViewFactory,
		
		buffFactory,
		factory, myGroupBit
	) 
	{	
		// The base class keeps its own private copy of weaponFactory, so this class stores one for
		// building the range weapon.
		this.weaponFactory = weaponFactory;
		this.sightFactory = sightFactory;
		
		this.sightProvider = sightProvider;
		
		this.diContainer = diContainer;
	}
}
