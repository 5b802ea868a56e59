using System.Linq;

using UnityEngine;

/// <summary>
/// Blasts that push live units away from a point (on transforms; there is no physics).
/// </summary>
public static class Explosions
{
	public enum ExplosionType
	{
		ThrowPet
	}

	#region title=Publiс interfaces.
	/// <summary>
	/// Moves every live unit (bases stay) within the blast radius away from pos, the nearer the
	/// farther: a unit at the centre goes the full push distance, one at the rim none.
	/// extra is not used by the present kinds.
	/// </summary>
	public static void Explode(ExplosionType type, Vector2 pos, object extra)
	{
		float radius = 0f;
		float push = 0f;
		switch (type)
		{
			case ExplosionType.ThrowPet:
				radius = 2f;
				push = 1.5f;
				break;
		}
		// A copy, because moving units must not disturb the registry while it is read.
		foreach (Unit unit in Unit.LiveUnits.ToList())
		{
			if (unit is BaseUnit)
			{
				continue;
			}
			Vector3 unitPos = unit.transform.position;
			Vector2 delta = new Vector2(unitPos.x, unitPos.y) - pos;
			float distance = delta.magnitude;
			if (distance > radius)
			{
				continue;
			}
			Vector2 dir = distance > 0.0001f ? delta / distance : Vector2.up;
			Vector2 shift = dir * push * (1f - distance / radius);
			unit.transform.position = new Vector3(unitPos.x + shift.x, unitPos.y + shift.y, unitPos.z);
		}
	}
	#endregion
}
