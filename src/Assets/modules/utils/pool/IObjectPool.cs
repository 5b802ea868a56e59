/*
 * Contract for a pool that hands out poolable objects cast to the type the caller asks for.
 */
using System;

namespace Assets.modules.utils.pool
{
	public interface IObjectPool
	{
		T getObject<T>() where T : IPoolableObject;
	}
}
