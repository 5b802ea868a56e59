using System;

using UnityEngine;

/// <summary>
/// Settings of a Sight: the circle it watches and how long an enemy must stay in it to be
/// captured. As a bool: whether there is a sight model (an AI pet then keeps a single sight).
/// </summary>
[Serializable]
public class SightModel : MVVMUtils.IModel
{
	public Vector2 center;
	public float radius = 5f;
	public float captureTime;

	public static implicit operator bool(SightModel model)
	{
		return !ReferenceEquals(model, null);
	}
}
