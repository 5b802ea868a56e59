/*
 * Contract for pooled objects: init, release and busy calls, plus an event that carries the object
 * when it is ready to be released.
 */
using System;

namespace Assets.modules.utils.pool
{
	public interface IPoolableObject
	{
		event Action<IPoolableObject> readyToReleaseEventHandler;

		void init();
		void release();
		void busy();
	}
}
