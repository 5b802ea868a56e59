using System;

namespace Assets.modules.utils.pool
{
	/// <summary>
	/// init runs once at creation, busy runs on checkout, and release runs on return to the pool.
	/// </summary>
	public interface IPoolableObject
	{
        event Action<IPoolableObject> readyToReleaseEventHandler;
		void init();
		void release();
		void busy();
	}

	public interface IObjectPool
	{
		T getObject<T>() where T : IPoolableObject;
	}
}
