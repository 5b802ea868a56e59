using System;

/// <summary>
/// Settings of an Engine.
/// </summary>
[Serializable]
public class EngineModel : MVVMUtils.IModel
{
	public float speed = 1f; // world units per second at power 1

	public float speedOnPowerLinearK = 1f; // how strong speed depends on the engine's power
}
