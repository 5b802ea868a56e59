using System;

/// <summary>
/// Settings of a Brain (the present brain needs none).
/// </summary>
[Serializable]
public class BrainModel : MVVMUtils.IModel
{
}
