/*
 * Builds AI control panels for StupidAIControlPanelModel and its subclasses. The base factory
 * creates each panel, and this factory then gives it its own new UnitAssistantAI. The constructor
 * forwards the two unit field transforms, chosen by injection marker, together with the other
 * dependencies, to the base.
 */
using UnityEngine;
using MVVMUtils;
using System.Collections.Generic;
using ModestTree.Zenject;
using Utils;
using Assets.scripts.inGame.units;

public class StupidAIControlPanelFactory<ModelT> : ControlPanelFactory<ModelT> where ModelT : StupidAIControlPanelModel
{
    readonly DiContainer diContainer;

    public StupidAIControlPanelFactory([Inject(InGameConstants.UnitFieldMarker.unvisibleField)] Transform invisibleForUnitsField,
                        [Inject(InGameConstants.UnitFieldMarker.visibleField)] Transform visibleForUnitsField,
                                        IViewFactoryController<ControlPanelView> controlPanelViewFactory,
                                        IFactory<ControlPanel> factory, 
                                        DiContainer _container,
                                                        List<SubInstaller> subInstallers)
        : base(invisibleForUnitsField, visibleForUnitsField, controlPanelViewFactory, factory, _container, subInstallers)
    {
        diContainer = _container;
    }

    protected override ControlPanel createControlPanel(ControlPanelModel controlPanelModel, object[] args)
    {
        // The injected panel factory must produce StupidAIControlPanel instances, since this cast
        // throws otherwise.
        StupidAIControlPanel controlPanel = (StupidAIControlPanel) base.createControlPanel(controlPanelModel, args);
        StupidAIControlPanelModel model = (StupidAIControlPanelModel) controlPanelModel;
        controlPanel.SetUnitAssistantAI(new UnitAssistantAI());
        return controlPanel;
    }
}
