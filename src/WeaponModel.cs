using System;

/// <summary>
/// Base of weapon settings; a unit uses a concrete one (SimpleWeaponModel or a subclass).
/// </summary>
[Serializable]
public abstract class WeaponModel : MVVMUtils.IModel
{
}
