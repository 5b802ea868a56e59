/*
 * Forwards press and readiness state to the Animator's isPress and isReady bools. The animator is
 * fetched in Awake, and isReady writes to it only when the value changes.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class NGUIButtonAnimatorController : MonoBehaviour
{
    private Animator animator;
    private bool _isReady = false;

    public bool isReady
    {
        get
        {
            return _isReady;
        }

        set
        {
            if (value == _isReady) return;
            _isReady = value;

            animator.SetBool("isReady", _isReady);
        }
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void onPressDown()
    {
        animator.SetBool("isPress", true);
    }

    public void onPressUp()
    {
        animator.SetBool("isPress", false);
    }
}
