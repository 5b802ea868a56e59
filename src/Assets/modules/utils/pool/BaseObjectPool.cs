/*
 * Object pool that keeps idle objects in one list and checked-out objects in another. When no
 * object is idle, it creates one through the supplied factory, so the pool only grows. getObject
 * moves an object to the busy list and subscribes to its ready-to-release event. When the object
 * raises that event, the handler unsubscribes and puts the object back on the idle list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.modules.utils.pool
{
	public class BaseObjectPool: IObjectPool
	{
        protected Func<IPoolableObject> instantiator;
		protected List<IPoolableObject> releasedObjects = new List<IPoolableObject>();
		protected List<IPoolableObject> busyObjects = new List<IPoolableObject>();
		
        public BaseObjectPool(int startPoolSize, Func<IPoolableObject> instantiator)
        {
            this.instantiator = instantiator;

            if (startPoolSize < 0)
			{
                throw new ArgumentOutOfRangeException();
            }

            for (int i = 0; i < startPoolSize;  i ++)
			{
                var obj = instantiator();
                obj.init();
                releasedObjects.Add(obj);
            }
        }

		public T getObject<T>() where T : IPoolableObject
		{
            IPoolableObject releasedObj;

			if (releasedObjects.Count > 0)
			{
                releasedObj = releasedObjects[0]; 
                releasedObjects.Remove(releasedObj);
			}
			else
			{
                releasedObj = instantiator();
                releasedObj.init();
            }

            busyObjects.Add(releasedObj);
            releasedObj.busy();

            // The handler is subscribed at each checkout and removed when it runs, so an object
            // handed out again never has it attached twice.
            releasedObj.readyToReleaseEventHandler += onReadyToReleaseEvent;

            return (T)releasedObj;
		}

        protected virtual void onReadyToReleaseEvent(IPoolableObject obj)
        {
            obj.readyToReleaseEventHandler -= onReadyToReleaseEvent;

            busyObjects.Remove(obj);
            obj.release();
            releasedObjects.Add(obj);
        }
	}
}
