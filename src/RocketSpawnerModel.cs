using System;

[Serializable]
public class RocketSpawnerModel : SimpleWeaponModel
{
	#region exportFields

	/// <summary>
	/// Seconds between consecutive rocket launches, compared against Time.time.
	/// </summary>
	public float rocketSpawnT;

	#endregion
}
