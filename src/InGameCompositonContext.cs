using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ModestTree.Zenject;
using MVVMUtils;
using Assets.modules.utils.TimeScale;
using Assets.scripts.inGame.inGamePipeline;
using Assets.scripts.inGame.units.UnitSets;
using Assets.scripts.lobby;
using Utils.SingletonComponentProvider;
using static InGameConstants;

/// <summary>
/// Installer of the battle scene: binds the layout, the level model from LobbyToInGamePasser, the
/// battle services, the finish and processing scenarios and every factory.
/// Inspector fields (host/ builds them):
///   _levelLayout              the scene's LevelLayoutMB (fields, player layouts, GUI prefab); its Awake
///                             must run before the composition root's (make it first).
///   _controlPanelPrefab, _stupidAIControlPanelPrefab, _survivalAIControlPanelPrefab, _helperControlPanelPrefab
///                             prefabs with a ControlPanel / StupidAIControlPanel / SurvivalAIControlPanel /
///                             HelperControlPanel; null: a bare component of that class.
///   _unitPrefab, _baseUnitPrefab, _unitAssistantPrefab
///                             prefabs with a Unit / BaseUnit / UnitAssistant; null: a bare component.
///   _unitViewPrefabs          name = UnitModel.unitViewType, prefab with a UnitView.
///   _controlPanelViewPrefabs  name = ControlPanelModel.controlPanelViewType, prefab with a ControlPanelView.
///   _modulePrefabs            name = a model class name (e.g. "WeaponSkillModel"), prefab with its component;
///                             any other model FooModel is made as a bare component Foo.
///   _processingScenario       optional scene scenario; else a BaseProcessingScenario on the InGameModel (or a
///                             child of it) is copied into the scene.
///   _subInstallers            per-panel installers (may be empty).
///   _sceneLoaderFactory       loading screen for the tutorial reload (may be null).
///   rewardBlobPrefabName      Resources name of the NewItemRewardBlob prefab.
/// Initialize order: finish scenario, processing scenario, then the start scenario, which runs the level.
/// </summary>
public class InGameCompositonContext : MonoInstaller
{
    public enum ContextVar
    {
        myGroupBit
    }

    [Serializable]
    public class NamedPrefab
    {
        public string name;
        public GameObject prefab;
    }

    #region Inspector variables
    public LevelLayoutMB _levelLayout;

    public GameObject _controlPanelPrefab;
    public GameObject _stupidAIControlPanelPrefab;
    public GameObject _survivalAIControlPanelPrefab;
    public GameObject _helperControlPanelPrefab;

    public GameObject _unitPrefab;
    public GameObject _baseUnitPrefab;
    public GameObject _unitAssistantPrefab;

    public NamedPrefab[] _unitViewPrefabs = new NamedPrefab[0];
    public NamedPrefab[] _controlPanelViewPrefabs = new NamedPrefab[0];
    public NamedPrefab[] _modulePrefabs = new NamedPrefab[0];

    public BaseProcessingScenario _processingScenario;
    public SubInstaller[] _subInstallers = new SubInstaller[0];
    public SceneLoaderFactory _sceneLoaderFactory;
    public string rewardBlobPrefabName;
    #endregion

    /// <summary>
    /// Concrete model type → component type, per view base type, found by the FooModel → Foo rule.
    /// </summary>
    static readonly Dictionary<Type, List<KeyValuePair<Type, Type>>> modelViewTypes = new Dictionary<Type, List<KeyValuePair<Type, Type>>>();

    public override void InstallBindings()
    {
        var passer = ComponentProvider.GetProviderComponent<LobbyToInGamePasser>();
        InGameModel inGameModel = passer.currentInGameModel;
        BaseProcessingScenario processingScenario = findProcessingScenario(inGameModel);

        #region level and services
        Container.Bind<ILevelLayout>().ToInstance(_levelLayout);
        Container.Bind<Transform>().ToInstance(_levelLayout.visibleField).As(UnitFieldMarker.visibleField);
        Container.Bind<Transform>().ToInstance(_levelLayout.unvisibleField).As(UnitFieldMarker.unvisibleField);
        Container.Bind<InGameModel>().ToInstance(inGameModel);
        Container.Bind<LevelData>().ToMethod(c => passer.currentLvl);
        Container.Bind<LobbyToInGamePasser>().ToInstance(passer);
        Container.Bind<PopupManager>().ToMethod(c => PopupManager.getInstance());
        Container.Bind<SceneLoaderManager>().ToMethod(c => ComponentProvider.GetProviderComponent<SceneLoaderManager>());
        Container.Bind<SceneLoaderFactory>().ToMethod(c => _sceneLoaderFactory);
        Container.Bind<InGameModelLoader>().ToInstance(new InGameModelLoader());
        Container.BindValue<string>().To(rewardBlobPrefabName);
        foreach (var subInstaller in _subInstallers)
            Container.Bind<SubInstaller>().ToInstance(subInstaller);

        var timeScaleManager = GetComponent<TimeScaleManager>();
        if (timeScaleManager == null)
            timeScaleManager = gameObject.AddComponent<TimeScaleManager>();
        Container.Bind<ITimeScaleManager>().ToInstance(timeScaleManager);
        Container.Bind<IUnitSet>().To<UnitSet>().AsSingle();
        Container.Bind<ISightProvider>().To<SightProvider>();
        Container.Bind<IInGameCycleController>().To<InGameCycleController>().AsSingle();
        Container.Bind<IStartScenario>().To<StartScenario>().AsSingle();
        #endregion

        #region factories
        Container.Bind<IViewFactoryController<ControlPanelView>>().ToMethod(c => new ControlPanelViewFactoryController(prefabMap<ControlPanelView>(c, _controlPanelViewPrefabs))).AsSingle();
        Container.Bind<IModelViewFactoryController<ControlPanel>>().ToMethod(c => new PoolViewModelFactoryController<ControlPanel>(new List<IModelViewFactory<ControlPanel>>
            {
                c.Instantiate<ControlPanelFactory<ControlPanelModel>>(factory<ControlPanel>(c, _controlPanelPrefab, typeof(ControlPanel))),
                c.Instantiate<StupidAIControlPanelFactory<StupidAIControlPanelModel>>(factory<ControlPanel>(c, _stupidAIControlPanelPrefab, typeof(StupidAIControlPanel))),
                c.Instantiate<StupidAIControlPanelFactory<SurvivalAIControlPanelModel>>(factory<ControlPanel>(c, _survivalAIControlPanelPrefab, typeof(SurvivalAIControlPanel))),
                c.Instantiate<StupidAIControlPanelFactory<HelperControlPanelModel>>(factory<ControlPanel>(c, _helperControlPanelPrefab, typeof(HelperControlPanel)))
            })).AsSingle();

        // Per panel: these are transient and resolved inside ControlPanelFactory's scope, so each
        // side's factories get its own myGroupBit.
        Container.Bind<IViewFactoryController<UnitView>>().ToMethod(c => new UnitViewFactoryController(prefabMap<UnitView>(c, _unitViewPrefabs)));
        Container.Bind<IModelViewFactoryController<Unit>>().ToMethod(c => new UnitFactoryController(c.Resolve<IUnitSet>(), new List<IModelViewFactory<Unit>>
            {
                c.Instantiate<UnitFactory<UnitModel>>(factory<Unit>(c, _unitPrefab, typeof(Unit))),
                c.Instantiate<UnitFactory<BaseUnitModel>>(factory<Unit>(c, _baseUnitPrefab, typeof(BaseUnit))),
                c.Instantiate<UnitAssistantFactory<UnitAssistantModel>>(factory<Unit>(c, _unitAssistantPrefab, typeof(UnitAssistant)))
            }));
        bindModuleFactoryController<ResourceFactory>();
        bindModuleFactoryController<SkillSlot>();
        bindModuleFactoryController<Skill>();
        bindModuleFactoryController<UnitCreator>();
        bindModuleFactoryController<AimFinder>();
        bindModuleFactoryController<Brain>();
        bindModuleFactoryController<Engine>();
        bindModuleFactoryController<Armor>();
        bindModuleFactoryController<Weapon>();
        bindModuleFactoryController<Buff>();
        bindModuleFactoryController<Sight>();
        bindModuleFactoryController<Bullet>();
        #endregion

        #region initializables (in this order)
        bindFinishScenario(inGameModel, processingScenario);
        if (processingScenario != null)
        {
            Container.Bind<IInitializable>().ToMethod(c =>
                {
                    c.Inject(processingScenario);
                    return processingScenario;
                });
        }
        Container.Bind<IInitializable>().ToMethod(c => (IInitializable)c.Resolve<IStartScenario>());
        #endregion
    }

    #region implementation
    /// <summary>
    /// Tutorial when the level has a tutorial scenario or names a next tutorial level; survival when
    /// a side is a survival AI; story otherwise.
    /// </summary>
    void bindFinishScenario(InGameModel inGameModel, BaseProcessingScenario processingScenario)
    {
        if (processingScenario is TutorialProcessingScenario || !string.IsNullOrEmpty(inGameModel.nextInGameModelPrefabName))
            Container.Bind<IFinishScenario>().To<TutorialFinishScenario>().AsSingle();
        else if (inGameModel.controlPanelModels.Any(m => m is SurvivalAIControlPanelModel))
            Container.Bind<IFinishScenario>().To<SurvivalGameFinishScenario>().AsSingle();
        else
            Container.Bind<IFinishScenario>().To<StoryGameFinishScenario>().AsSingle();
        Container.Bind<IInitializable>().ToMethod(c => c.Resolve<IFinishScenario>());
    }

    /// <summary>
    /// The level model lives under the passer across scenes, so its scenario is copied into the
    /// scene: every run starts with a fresh one.
    /// </summary>
    BaseProcessingScenario findProcessingScenario(InGameModel inGameModel)
    {
        if (_processingScenario != null)
            return _processingScenario;
        var template = inGameModel.GetComponentInChildren<BaseProcessingScenario>();
        if (template == null)
            return null;
        var copy = Instantiate(template.gameObject);
        copy.transform.parent = null;
        return copy.GetComponent<BaseProcessingScenario>();
    }

    void bindModuleFactoryController<T>() where T : Component, IModelView
    {
        Container.Bind<IModelViewFactoryController<T>>().ToMethod(c => new PoolViewModelFactoryController<T>(moduleFactories<T>(c)));
    }

    List<IModelViewFactory<T>> moduleFactories<T>(DiContainer c) where T : Component, IModelView
    {
        var factories = new List<IModelViewFactory<T>>();
        foreach (var pair in findModelViewTypes(typeof(T)))
        {
            var prefab = _modulePrefabs.FirstOrDefault(p => p.name == pair.Key.Name);
            var viewFactory = factory<T>(c, prefab != null ? prefab.prefab : null, pair.Value);
            factories.Add((IModelViewFactory<T>)c.Instantiate(modelViewFactoryType(pair.Key, typeof(T)), viewFactory));
        }
        return factories;
    }

    static Type modelViewFactoryType(Type modelType, Type viewType)
    {
        if (viewType != typeof(Skill))
            return typeof(ModelViewFactory<,>).MakeGenericType(modelType, viewType);
        if (typeof(BumpAndBuffSkillModel).IsAssignableFrom(modelType))
            return typeof(BumpAndBuffSkillFactory<>).MakeGenericType(modelType);
        if (typeof(BaseUnitFlySkillModel).IsAssignableFrom(modelType))
            return typeof(BaseUnitFlySkillFactory<>).MakeGenericType(modelType);
        return typeof(SkillFactory<>).MakeGenericType(modelType);
    }

    /// <summary>
    /// Every concrete model class FooModel of this assembly with a concrete component Foo of the
    /// view base type.
    /// </summary>
    static List<KeyValuePair<Type, Type>> findModelViewTypes(Type viewBase)
    {
        List<KeyValuePair<Type, Type>> pairs;
        if (modelViewTypes.TryGetValue(viewBase, out pairs))
            return pairs;

        var assembly = typeof(InGameCompositonContext).Assembly;
        pairs = new List<KeyValuePair<Type, Type>>();
        foreach (var modelType in assembly.GetTypes())
        {
            if (!modelType.IsClass || modelType.IsAbstract || modelType.IsGenericTypeDefinition
                || !typeof(IModel).IsAssignableFrom(modelType) || !modelType.Name.EndsWith("Model"))
                continue;
            var viewType = assembly.GetType(modelType.FullName.Substring(0, modelType.FullName.Length - "Model".Length));
            if (viewType != null && !viewType.IsAbstract && viewBase.IsAssignableFrom(viewType))
                pairs.Add(new KeyValuePair<Type, Type>(modelType, viewType));
        }
        modelViewTypes[viewBase] = pairs;
        return pairs;
    }

    static IFactory<T> factory<T>(DiContainer c, GameObject prefab, Type concrete) where T : Component
    {
        if (prefab != null)
            return new PrefabFactory<T>(c, prefab);
        return new ComponentFactory<T>(c, concrete);
    }

    static Dictionary<string, IFactory<T>> prefabMap<T>(DiContainer c, NamedPrefab[] prefabs) where T : Component
    {
        var map = new Dictionary<string, IFactory<T>>();
        foreach (var namedPrefab in prefabs)
            map[namedPrefab.name] = new PrefabFactory<T>(c, namedPrefab.prefab);
        return map;
    }
    #endregion
}
