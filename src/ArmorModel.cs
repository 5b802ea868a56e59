using System;

/// <summary>
/// Settings of a plain Armor (lets all damage through).
/// </summary>
[Serializable]
public class ArmorModel : MVVMUtils.IModel
{
}
