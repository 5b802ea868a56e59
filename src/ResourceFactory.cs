/*
 * Accumulates a resource over time. Assigning a model sets the limit, the starting value and the
 * rate. Between Run and Stop, Update adds rate times frame time, using unscaled time when
 * IgnoreTimeScale is set. Value is clamped between 0 and the model's maximum.
 */
using MVVMUtils;
using UnityEngine;

public class ResourceFactory : MonoBehaviour, IModelView
{
    #region Fields

    private float _value;
    private float _resourcePerSecond;
    private bool isActive;

    #endregion

    #region Properties

    public IModel model
    {
        get
        {
            return ResourceFactoryModel;
        }
        set
        {
            ResourceFactoryModel = (ResourceFactoryModel) value;
            ResourceLimit = ResourceFactoryModel.maxRValue;
            Value = ResourceFactoryModel.rValue0;
            // Example: the default model gives 7 / 1 = 7 units per second.
            ResourcePerSecond = StartResourcePerSecond;
        }
    }

    public ResourceFactoryModel ResourceFactoryModel { get; private set; }
    public int ResourceLimit { get; set; }

    public float Value
    {
        get { return _value; }
        set
        {
            // The cap comes from maxRValue, not ResourceLimit, so changing ResourceLimit does not
            // move it.
            value = Mathf.Clamp(value, 0, ResourceFactoryModel.maxRValue);
            if (value == _value) return;
            _value = value;
        }
    }

    public float StartResourcePerSecond
    {
        // Spreads dRValue0 over t seconds; for example, 7 over 2 s gives 3.5 per second.
        get { return ResourceFactoryModel.dRValue0/ResourceFactoryModel.t; }
    }

    public float ResourcePerSecond
    {
        get { return _resourcePerSecond; }
        set
        {
            // Negative rates are stored as 0.
            value = value < 0 ? 0 : value;
            if (value == _resourcePerSecond) return;
            _resourcePerSecond = value;
        }
    }

    public bool IgnoreTimeScale { get; set; }

    #endregion

    #region Methods

    public void Run()
    {
        isActive = true;
    }

    public void Stop()
    {
        CancelInvoke("rValueUp");
        isActive = false;
    }

    private void Update()
    {
        if(isActive)
            Value += ResourcePerSecond * (IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
    }

    #endregion
}

[System.Serializable]
public class ResourceFactoryModel : IModel
{
    public int rValue0;
    public int dRValue0 = 7;
    public int maxRValue = 80;
    public float t = 1;
}
