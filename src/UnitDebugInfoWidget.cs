/*
 * Text meshes in order: armor, weapon cooldown, bullet damage.
 */
using UnityEngine;

public class UnitDebugInfoWidget : MonoBehaviour
{

	public TextMesh[] Labels;
}
