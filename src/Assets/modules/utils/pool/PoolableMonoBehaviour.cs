/*
 * Poolable base component whose lifecycle toggles its GameObject: it is hidden after creation and
 * on release, and shown while checked out.
 */
using System;
using UnityEngine;

namespace Assets.modules.utils.pool
{
    public class PoolableMonoBehaviour : MonoBehaviour, IPoolableObject
    {
		public event Action<IPoolableObject> readyToReleaseEventHandler;

		public virtual void release()
        {
            gameObject.SetActive(false);
        }

        public virtual void busy()
        {
            gameObject.SetActive(true);
        }

        public virtual void init()
        {
            gameObject.SetActive(false);
        }

        protected virtual void onReadyToRelease()
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null) {
                // Advancing the animator by one second applies the reset state at once, before the
                // pool's release handler deactivates the object.
                animator.Play("resetState");
                animator.Update(1);
            }
            if (readyToReleaseEventHandler != null)
			{
				readyToReleaseEventHandler(this);
			}
        }
    }
}
