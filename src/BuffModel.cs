using System;

/// <summary>
/// Settings of a Buff: how long it lasts and the multipliers it puts on its unit while active.
/// </summary>
[Serializable]
public class BuffModel : MVVMUtils.IModel
{
	public float duration; // seconds of game time; 0 or less: until the unit dies
	public bool isEnrage;

	public float speedMultiplier = 1f;
	public float damageMultiplier = 1f; // on the unit's bullets
	public float incomingDamageMultiplier = 1f; // on typed damage the unit takes
}
