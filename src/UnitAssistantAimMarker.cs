/*
 * Marker that attaches to a unit and passes its start health to the animator; after a hide
 * trigger, the animator removes it by calling destroySelf.
 */
using UnityEngine;

using Object = UnityEngine.Object;

[RequireComponent(typeof(Animator))]
public class UnitAssistantAimMarker : MonoBehaviour
{
	#region title=Publiс interfaces.
	#region title=Methods.
	public void setOnUnit(Unit unit)
	{
		this.animator.SetInteger("unitHealth", unit.startHealth);
		
		// Parented to the unit so that it follows it, centered on the unit's origin.
		this.transform.parent = unit.transform;
		
		this.transform.localPosition = Vector3.zero;
	}
	
	public void hide()
	{
		this.animator.SetTrigger("hide");
	}
	#endregion
	#endregion
	
	#region title=Protected & private methods.
	private void Awake()
	{
		this.animator = this.GetComponent<Animator>();
	}
	
	/// <summary>
	/// Метод, который вызывает аниматор в тот момент, когда надо уничтожить маркер.
	/// </summary>
	public void destroySelf()
	{
		Object.Destroy(this.gameObject);
	}
	#endregion

	private Animator animator;
}
