/*
 * Shows the Finger gesture on enable and hides it on disable. It shows a move from src to dst with
 * 1 as the third argument when dst is set, otherwise a gesture at src alone; src must be assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Finger))]
public class FingerController : MonoBehaviour
{
    [SerializeField]
    private Transform src;
    [SerializeField]
    private Transform dst;

    private Finger finger;

	void Awake ()
	{
	    finger = GetComponent<Finger>();
	}

	void OnEnable ()
	{
        if (dst != null)
        {
            finger.ShowGesture(src.position, dst.position, 1f);
        }
        else
        {
            finger.ShowGesture(src.position);
        }
	}

    void OnDisable ()
    {
        finger.HideGesture();
    }
}
