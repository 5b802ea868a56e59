using System;

/// <summary>
/// Settings of an AssistantWeapon: each shot warms it by warmingPerShot (full heat = 1 blocks it
/// until it has cooled down); cooling starts RestoringDelay s after the last shot and takes
/// RestoringTime s from full heat.
/// </summary>
[Serializable]
public class AssistantWeaponModel : SimpleWeaponModel
{
	public float warmingPerShot = 0.2f;
	public float RestoringDelay = 1f;
	public float RestoringTime = 2f;
}
