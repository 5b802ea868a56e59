/*
 * Plays the animator's damage trigger when the unit takes damage, if an animator exists.
 */
using UnityEngine;

public class BigAssView : BaseUnitView
{
	#region exportFields
	#endregion

	#region methods

	protected override void OnDamage()
	{
		if (animator != null)
		{
			animator.SetTrigger("onDamage");
		}
	}

	#endregion
}
