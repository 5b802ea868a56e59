using System;
using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// Makes units of one kind for a panel, paying their cost from the panel's resource factory. The
/// optional button orders a unit while the panel runs and the creator is not locked; the optional bar
/// and animator show how close the resources are to the cost.
/// </summary>
public class UnitCreator : MonoBehaviour, IModelView
{
    #region fields
    [Inject]
    Transform[] spawnPoints;

    [Inject]
    UIButton btn;

    [Inject]
    UIProgressBar bar;

    [Inject]
    Animator availableAnim;

    [Inject]
    IModelViewFactoryController<Unit> unitFactory;

    [Inject(InGameConstants.UnitFieldMarker.visibleField)]
    Transform visibleForUnitsField;

    ResourceFactory rFactory;
    int nextSpawnPoint;
    #endregion fields

    #region api
    public event Action<Unit> createUnitEventHandler;
    public event Action<Transform> orderOnUnitCreatingEventHandler;

    public IModel model
    {
        get { return unitCreatorModel; }
        set
        {
            unitCreatorModel = (UnitCreatorModel)value;
            unitStartPower = unitCreatorModel.startPower;
        }
    }

    public UnitCreatorModel unitCreatorModel { get; private set; }

    public float unitStartPower { get; set; }

    /// <summary>
    /// Locks the button only; createUnit still works.
    /// </summary>
    public bool locked { get; set; }

    /// <summary>
    /// Set by the panel on run and stop.
    /// </summary>
    public bool running { get; set; }

    public bool isAvailable
    {
        get { return rFactory != null && rFactory.Value >= unitCreatorModel.cost; }
    }

    public void setResourceFactory(ResourceFactory rFactory)
    {
        this.rFactory = rFactory;
    }

    /// <summary>
    /// Pays the cost and makes a unit at the next spawn point; does nothing when resources are short.
    /// </summary>
    public void createUnit()
    {
        if (!isAvailable)
            return;
        rFactory.Value -= unitCreatorModel.cost;

        Transform place = transform;
        if (spawnPoints != null && spawnPoints.Length > 0)
        {
            place = spawnPoints[nextSpawnPoint % spawnPoints.Length];
            nextSpawnPoint = (nextSpawnPoint + 1) % spawnPoints.Length;
        }
        if (orderOnUnitCreatingEventHandler != null)
            orderOnUnitCreatingEventHandler(place);

        Unit unit = unitFactory.create(unitCreatorModel.unitModel);
        unit.transform.parent = visibleForUnitsField;
        unit.transform.position = place.position;
        unit.power = unitStartPower;

        if (createUnitEventHandler != null)
            createUnitEventHandler(unit);
    }
    #endregion api

    #region implementation
    void Start()
    {
        if (btn != null)
            btn.onClick.Add(new EventDelegate(onButtonClick));
    }

    void onButtonClick()
    {
        if (!locked && running)
            createUnit();
    }

    void Update()
    {
        if (rFactory == null)
            return;
        if (bar != null)
            bar.value = unitCreatorModel.cost > 0 ? Mathf.Clamp01(rFactory.Value / unitCreatorModel.cost) : 1f;
        if (availableAnim != null)
            availableAnim.SetBool("available", running && isAvailable);
    }
    #endregion implementation
}
