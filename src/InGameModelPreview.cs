/*
 * Empty component that makes Unity require an InGameModel on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(InGameModel))]
public class InGameModelPreview : MonoBehaviour {

}
