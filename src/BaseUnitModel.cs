using System;

/// <summary>
/// Settings of a side's base (made into a BaseUnit).
/// </summary>
[Serializable]
public class BaseUnitModel : UnitModel
{
}
