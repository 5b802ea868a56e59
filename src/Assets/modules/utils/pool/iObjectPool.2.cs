using UnityEngine;


namespace Assets.modules.utils.pool
{
	/// <summary>
	/// Hands out pooled objects of the requested poolable type.
	/// </summary>
	public interface IObjectPool
	{
		T	getObject<T>() where T : IPoolableObject;
	}
}
