/*
 * Rail visuals for a pet. The grab state drives an animator bool. Warming display is left to
 * subclasses.
 */
using UnityEngine;

public class PetRailsLayout : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private Animator animator;

	#endregion

	#region Methods

	public void UpdateGrab(bool isGrabed)
	{
		if (animator != null)
		{
			animator.SetBool("grab", isGrabed);
		}
	}

	/// <summary>
	/// Does nothing here, so rails without a warming display can ignore the value.
	/// </summary>
	public virtual void UpdateWarming(float warming) { }

	#endregion

}
