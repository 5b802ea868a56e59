using UnityEngine;

/// <summary>
/// Shows how well a hit landed through an Animator if present, otherwise through a legacy
/// Animation.
/// </summary>
public class HitOnUnitView : MonoBehaviour
{
	// === Синонимы состояний из аниматора ===
	private const string anim0_09 = "hitAnybody";
	private const string anim09_1 = "hitTarget";

	/// <summary>
	/// Выводит на экран анимацию показывающую результативность отбития явления
	/// </summary>
	/// <param name="perfomance">Значение эффективности от 0 до 1, где 1 - максимальная, 0 - минимальная</param>
	public void show( float perfomance ) {
		if( animator != null ) {
			// The Animator gets the raw value and chooses the clip itself.
			animator.SetFloat( "perfomance", perfomance );
			animator.SetTrigger( "show" );
		}
		else if( anim != null ) {
			// The legacy clip is chosen by threshold: 0.9 or above plays hitTarget, so 0.85 plays
			// hitAnybody.
			anim.Play( perfomance >= 0.9f ? anim09_1 : anim0_09 );
		}
	}

	//==================================
	// Кеширование компонентов
	//==================================
	void Awake() {
		animator = GetComponent<Animator>();
		anim = GetComponent<Animation>();
	}

	//==================================
	// Блоки функций
	//==================================

	// ==Блок логики==

	/// <summary>
	/// Уничтожает свой компонент с учетом пула
	/// </summary>
	public void _destroySelf() {
		// Returns the object to the Lean Pool instead of destroying it.
		Lean.LeanPool.Despawn( this );
	}


	//==================================================================
	// Скрытые поля класса
	//==================================================================
	private Animator animator;
	private Animation anim;
}
