using System;

/// <summary>
/// Settings of an AimFinder.
/// </summary>
[Serializable]
public class AimFinderModel : MVVMUtils.IModel
{
	/// <summary>
	/// How far targets are seen; 0 or less means the whole field.
	/// </summary>
	public float radius;
}
