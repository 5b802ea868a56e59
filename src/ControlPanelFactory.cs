/*
 * Builds a ControlPanel and everything attached to it from a ControlPanelModel and a player level
 * layout. create opens a child scope on the shared container, binds the model's group id, lets
 * each sub-installer add bindings, and then calls createControlPanel inside that scope.
 * createControlPanel resolves per-type factories from the container and builds, in order, the aim
 * finder, the optional base unit, the resource factory, unit creators, skill slots, ultra skill
 * slots, extra units and finally the view. Each piece is parented under the panel, the base or one
 * of the two unit fields.
 */
using System.Collections.Generic;
using UnityEngine;
using MVVMUtils;
using static InGameConstants;
using System.Linq;
using ModestTree.Zenject;

public class ControlPanelFactory<ModelT> : BaseModelViewFactory<ModelT, ControlPanel> 
    where ModelT : ControlPanelModel 
{

    #region private members
    /// <summary>
    /// Used last to build the panel's view; a null result is tolerated and simply leaves the panel
    /// without a view.
    /// </summary>
    readonly IViewFactoryController<ControlPanelView> controlPanelViewFactory;
    /// <summary>
    /// The base unit and the additional visible units are parented under this field; it is injected
    /// by its UnitFieldMarker id.
    /// </summary>
    readonly Transform visibleForUnitsField;
    /// <summary>
    /// Only the additional invisible units go under this field.
    /// </summary>
    readonly Transform invisibleForUnitsField;
    readonly DiContainer diContainer;
    /// <summary>
    /// Every installer in this list runs on each create call, receiving both the fresh scope and
    /// the outer container.
    /// </summary>
    readonly List<SubInstaller> subInstallers;
    #endregion

    public ControlPanelFactory([Inject(UnitFieldMarker.unvisibleField)]Transform invisibleForUnitsField, [Inject(UnitFieldMarker.visibleField)]Transform visibleForUnitsField, 
        IViewFactoryController<ControlPanelView> controlPanelViewFactory, IFactory<ControlPanel> factory, DiContainer _container, List<SubInstaller> subInstallers) : base(factory)
    {
        this.invisibleForUnitsField = invisibleForUnitsField;
        this.visibleForUnitsField = visibleForUnitsField;
        this.controlPanelViewFactory = controlPanelViewFactory;
        this.diContainer = _container;
        this.subInstallers = subInstallers;
    }

    #region implemented abstract members of BaseModelViewFactory
    /// <summary>
    /// The model must be a ControlPanelModel or the cast throws. args is passed through unchanged,
    /// and createControlPanel reads args[0] as the layout, so args cannot be null or empty here.
    /// </summary>
    public override ControlPanel create (IModel model, System.Object[] args = null)
    {
        ControlPanel controlPanel = null;
        ControlPanelModel controlPanelModel = (ControlPanelModel)model;
        // The scope is disposed right after createControlPanel returns, so the bindings made below
        // exist only while the panel is being built.
        using (var scope = diContainer.CreateScope())
        {
            // Exposes this panel's group id to objects resolved in the scope under the myGroupBit
            // id.
            scope.BindValue<int>().To(controlPanelModel.groupId).As(InGameCompositonContext.ContextVar.myGroupBit);
            subInstallers.ForEach(subInstaller =>
                {
                    subInstaller.InstallBindings(scope, diContainer);
                });

            // Building happens inside the using block so the group binding and the installer
            // bindings are still in place.
            controlPanel = createControlPanel(controlPanelModel, args);
        }

        return controlPanel;
    }
    #endregion

    #region protected methods
    /// <summary>
    /// Virtual so a derived factory can change how the parts are assembled; create always calls it
    /// inside the per-panel scope.
    /// </summary>
    protected virtual ControlPanel createControlPanel(ControlPanelModel controlPanelModel, System.Object[] args)
    {
        var unitsFactory = diContainer.Resolve<IModelViewFactoryController<Unit>>();
        var resourcesFactory = diContainer.Resolve<IModelViewFactoryController<ResourceFactory>>();
        var spellSlotsFactory = diContainer.Resolve<IModelViewFactoryController<SkillSlot>>();
        var skillFactory = diContainer.Resolve<IModelViewFactoryController<Skill>>();
        var unitCreatorFactory = diContainer.Resolve<IModelViewFactoryController<UnitCreator>>();

        // The base factory builds the bare ControlPanel from the injected IFactory; the parts
        // below are then attached to it.
        ControlPanel controlPanel = base.create(controlPanelModel, args);

        var aimFinderFactory = diContainer.Resolve<IModelViewFactoryController<AimFinder>>();
        var aimFinder = aimFinderFactory.create(controlPanelModel.aimFinderModel);
        aimFinder.transform.parent = controlPanel.transform;
        controlPanel.SetAimFinder(aimFinder);

        // The layout supplies positions and UI elements that are looked up by the same index as
        // the model lists below.
        IPlayerLevelLayout layout = (IPlayerLevelLayout)args[0];
        controlPanel.setPlayerLvlLayout(layout);

        // The panel is detached from any parent and placed at the base start position, which later
        // parts also use.
        controlPanel.transform.parent = null;
        controlPanel.transform.position = layout.baseUnitStartPos;

        // The base unit is optional; when it is absent, the spawn points and slots below are
        // parented to the panel instead.
        if (controlPanelModel.baseUnitModel != null)
        {
            controlPanel.myBase = (BaseUnit)unitsFactory.create(controlPanelModel.baseUnitModel);
            controlPanel.myBase.transform.parent = visibleForUnitsField;
            controlPanel.myBase.transform.position = layout.baseUnitStartPos;
            controlPanel.myBase.IsCompletelyDeath = controlPanelModel.isBaseCompletelyDeath;
        }

        // This one resource factory is shared by every unit creator through setResourceFactory
        // below.
        controlPanel.rFactory = resourcesFactory.create(controlPanelModel.resourcesFactoryModel);
        controlPanel.rFactory.transform.parent = controlPanel.transform;

        //create unit spawning buttons
        var tmpUnitCreators = new List<UnitCreator>();
        if (controlPanelModel.unitCreatorModels != null)
        {
            // Creator i uses layout.unitSpawningPos[i], so the layout needs at least as many spawn
            // entries as there are creator models.
            for (int i = 0; i < controlPanelModel.unitCreatorModels.Count; i++)
            {
                UnitCreatorModel tmpCreatorModel = controlPanelModel.unitCreatorModels[i];
                Transform[] spawningTransforms = layout.unitSpawningPos[i].Select(template =>
                    {
                        // Each template is copied, and the copy gets the template's world position
                        // after it is reparented.
                        Transform spawningTransform = Object.Instantiate(template);
                        spawningTransform.parent = controlPanel.myBase != null ? controlPanel.myBase.transform : controlPanel.transform;
                        spawningTransform.position = template.position;
                        return spawningTransform;
                    }).ToArray();
                // Buttons, bars and animators are optional per index; for example, with three
                // creators and two buttons, the third creator gets a null button.
                UIButton btnView = (layout.unitCreatorBtn != null && i < layout.unitCreatorBtn.Length) ? layout.unitCreatorBtn[i] : null;
                UIProgressBar bar = (layout.unitCreatorBar != null && i < layout.unitCreatorBar.Length) ? layout.unitCreatorBar[i] : null;
                    Animator anim = (layout.unitAvailableAnim != null && i < layout.unitAvailableAnim.Length) ? layout.unitAvailableAnim[i] : null;
                // The creator factory receives these arguments in a fixed order: spawn points,
                // button, bar, animator.
                var tmpUnitCreator = unitCreatorFactory.create(tmpCreatorModel, new object[] { spawningTransforms, btnView, bar, anim });
                tmpUnitCreator.setResourceFactory(controlPanel.rFactory);
                tmpUnitCreators.Add(tmpUnitCreator);
            }
        }
        controlPanel.unitCreators = tmpUnitCreators;


        //create skill slots
        var tmpSkillSlots = new List<SkillSlot>();
        if (controlPanelModel.skillSlotModels != null)
        {
            for (int i = 0; i < controlPanelModel.skillSlotModels.Count; i++)
            {
                SkillSlotModel tmpSkillSlotModel = controlPanelModel.skillSlotModels[i];
                // Unlike the creator UI arrays, skillSlotPos is indexed with no length check, so
                // it needs an entry for every slot model.
                Transform spawningTransform = layout.skillSlotPos[i];
                var tmpSkillSlot = spellSlotsFactory.create(tmpSkillSlotModel, new object[] { spawningTransform });
                if (controlPanel.myBase != null)
                {
                    tmpSkillSlot.transform.parent = controlPanel.myBase.transform;
                }
                else
                {
                    tmpSkillSlot.transform.parent = controlPanel.transform;
                }
                // Whatever spawn transform was passed in, the slot ends up at the base start
                // position.
                tmpSkillSlot.transform.position = layout.baseUnitStartPos;

                BaseUnitView bView = controlPanel.myBase != null ? controlPanel.myBase.GetComponentInChildren<BaseUnitView>() : null;
               
                if (tmpSkillSlotModel.skill != null)
                {
                    Skill skill = skillFactory.create(tmpSkillSlotModel.skill);
                    tmpSkillSlot.setSkill(skill);

                    Transform skillPos = tmpSkillSlot.transform;
                    Transform bufferedSkillPosition;
                    // If the base view maps this skill's view type to a transform, the skill is
                    // mounted there; otherwise it stays on the slot. Zeroing localPosition snaps
                    // it onto the chosen parent.
                    if (bView != null && bView.SkillPossitionMap.TryGetValue(skill.skillModel.skillViewType, out bufferedSkillPosition))
                    {
                        skillPos = bufferedSkillPosition;
                    }
                    skill.transform.parent = skillPos;
                    skill.transform.localPosition = Vector3.zero;
                  
                }
                tmpSkillSlots.Add(tmpSkillSlot);
            }
        }
        controlPanel.skillSlots = tmpSkillSlots;


        //create ultra skill slots
        var tmpUltraSkillSlotControllers = new List<SkillSlot>();
        if (controlPanelModel.ultraSkillSlotControllerModels != null)
        {
            for (int i = 0; i < controlPanelModel.ultraSkillSlotControllerModels.Count; i++)
            {
                var tmpSkillSlotModel = controlPanelModel.ultraSkillSlotControllerModels[i];
                // Ultra slots get the panel transform as their spawn argument rather than a layout
                // position.
                var tmpSkillSlot = spellSlotsFactory.create(tmpSkillSlotModel, new object[] { controlPanel.transform });
                if (controlPanel.myBase != null)
                {
                    tmpSkillSlot.transform.parent = controlPanel.myBase.transform;
                }
                else
                {
                    tmpSkillSlot.transform.parent = controlPanel.transform;
                }
                tmpSkillSlot.transform.position = layout.baseUnitStartPos;

                tmpUltraSkillSlotControllers.Add(tmpSkillSlot);

                if (tmpSkillSlotModel.skill != null)
                {
                    // ultraSkillBtn and ultraSkillBar are read only for slots that hold a skill,
                    // and with no length check.
                    var btnView = layout.ultraSkillBtn[i];
                    var bar = layout.ultraSkillBar[i];

                    // The created skill is cast to UltraSkillController, so the skill factory must
                    // return that type for ultra skill models.
                    var skill = (UltraSkillController)skillFactory.create(tmpSkillSlotModel.skill, new object[] { btnView, bar });
                    tmpSkillSlot.setSkill(skill);

                    skill.transform.parent = tmpSkillSlot.transform;
                    skill.transform.localPosition = Vector3.zero;
                }

            }


        }
        controlPanel.ultraSkillSlots = tmpUltraSkillSlotControllers;

        controlPanel.AdditionalUnits = new List<Unit>();
        // Both additional-unit model lists are read without a null check, so each must be present
        // even when empty.
        for(int i = 0; i < controlPanelModel.additionalVisibleUnitModels.Count; i++)
        {
            UnitModel unitModel = controlPanelModel.additionalVisibleUnitModels[i];
            Vector3 pos = layout.additionalUnitPos[i];
            Unit unit = unitsFactory.create(unitModel);
            unit.transform.parent = visibleForUnitsField;
            unit.transform.position = pos;
            controlPanel.AdditionalUnits.Add(unit);
        }
        for(int i = 0; i < controlPanelModel.additionalInvisibleUnitModels.Count; i++)
        {
            UnitModel unitModel = controlPanelModel.additionalInvisibleUnitModels[i];
            // The index starts again at zero, so invisible unit i takes the same additionalUnitPos
            // entry as visible unit i.
            Vector3 pos = layout.additionalUnitPos[i];
            Unit unit = unitsFactory.create(unitModel);
            unit.transform.parent = invisibleForUnitsField;
            unit.transform.position = pos;
            controlPanel.AdditionalUnits.Add(unit);      
        }


        // The view is built last, after every part has been attached, and is then linked to the
        // layout's UI root.
        var controlPanelView = controlPanelViewFactory.create(controlPanel);
        if (controlPanelView != null)
        {
            controlPanelView.transform.parent = controlPanel.transform;
            controlPanelView.setUIRoot(layout.uiRoot);
        }


        return controlPanel;
    }
    #endregion

}
