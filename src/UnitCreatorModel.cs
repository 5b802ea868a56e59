using MVVMUtils;

/// <summary>
/// One unit button of a panel: the unit it makes, its price in resources and the power new units
/// start with.
/// </summary>
[System.Serializable]
public class UnitCreatorModel : IModel
{
    public UnitModel unitModel;
    public int cost = 10;
    public float startPower = 1f;
}
