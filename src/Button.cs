/*
 * Clickable component that notifies its listeners from three input sources: a mouse press and
 * release on its collider, named buttons polled in Update, or analog axes polled in Update. Mouse
 * state also drives the optional Animator's onMouseDown and onMouseInside bools. When keyNames is
 * non-empty, Update never checks the axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button : MonoBehaviour, Clickable
{
    /// <summary>
    /// Listeners are kept in the order they were added, and duplicates are not filtered, so a
    /// listener added twice is notified twice.
    /// </summary>
    List<OnClickListener> listeners = new List<OnClickListener>();

    private Animator animator;
    private bool isClickDown = false;
    private bool isInside = false;

    public string[] keyNames;
    public string[] abortingKeyNames;

    //Зажимание по осям проверяется так:
    //Перед нажатием должно быть так, чтобы axisNames[i] * axisDirs[i] <= 0
    //Нажимание считается завершенным как только axisNames[i] * axisDirs[i] > 0
    //например,
    //Kick_p0 (axisDirs == 1)
    //LShift_p0 (axisDirs == -1)
    public string[] axisNames;
    public int[] axisDirs;
    private bool[] prevAxisOk;

    protected virtual void Start()
    {
        animator = gameObject.GetComponent<Animator>();

        //setup axisNames
        if (axisNames != null && axisNames.Length > 0)
        {
            prevAxisOk = new bool[axisNames.Length];
            prevAxisOk.Initialize();
        }
    }

    public void OnMouseDown()
    {
        isClickDown = true;
        isInside = true;

		if (animator != null) animator.SetBool ("onMouseDown", true);
    }

    public void OnMouseUp()
    {
        // A click fires only if the press began on this collider. Leaving and re-entering before
        // the release still counts as a click.
        if (isClickDown && isInside)
        {
            foreach (OnClickListener l in listeners)
            {
                l.onClick(gameObject);
            }
        }

        isClickDown = false;
        isInside = false;

		if (animator != null) animator.SetBool ("onMouseDown", false);
    }

    public void OnMouseEnter()
    {
        // Entering or leaving matters only during a press that started on this button.
        if (isClickDown)
        {
            isInside = true;

			if (animator != null) animator.SetBool ("onMouseInside", true);
        }
    }

    public void OnMouseExit()
    {
        if (isClickDown)
        {
            isInside = false;

			if (animator != null) animator.SetBool ("onMouseInside", false);
        }
    }

    public void addOnClickListener(OnClickListener l)
    {
        if (l != null)
        {
            listeners.Add(l);
        }
    }

    public void removeOnClickListener(OnClickListener l)
    {
        if (l != null)
        {
            listeners.Remove(l);
        }
    }

	private void Update()
    {
        if (keyNames != null && keyNames.Length > 0)
        {
            if (abortingKeyNames != null && abortingKeyNames.Length > 0)
            {
                // Holding any aborting button suppresses key clicks for that frame.
                for (int i = 0; i < abortingKeyNames.Length; i++)
                {
                    if (Input.GetButton(abortingKeyNames[i]))
                        return;
                }
            }

            for (int i = 0; i < keyNames.Length; i++)
            {
                // With several keys, all must be held, and listeners fire on every frame they stay
                // held. A single key fires only on the frame it goes down.
                if (keyNames.Length > 1)
                {
                    if (!Input.GetButton(keyNames[i])) return;
                }
                else
                {
                    if (!Input.GetButtonDown(keyNames[i])) return;
                }
            }

            foreach (OnClickListener l in listeners)
            {
                l.onClick(gameObject);
            }

            return;
        }

        if (axisNames != null && axisNames.Length > 0)
        {
            bool wasAllAxisOk = true;
            for (int i = 0; i < axisNames.Length; i++)
            {
                // The axes fire once when all of them are in their directions, whichever came
                // first. One must return to zero or the opposite side before they can fire again.
                // axisDirs must be at least as long as axisNames.
                if (Input.GetAxis(axisNames[i]) * axisDirs[i] <= 0)
                {
                    prevAxisOk[i] = false;
                    return;
                }
                // wasAllAxisOk stays true only if every axis was already in its direction on the
                // last frame, which blocks repeated firing while the axes stay held. Example: with
                // axisDirs -1, an axis at -0.5 gives 0.5 > 0, so that axis counts as pressed.
                wasAllAxisOk &= prevAxisOk[i];

                prevAxisOk[i] = true;
            }
            if (wasAllAxisOk)
            {
                return;
            }

            foreach (OnClickListener l in listeners)
            {
                l.onClick(gameObject);
            }
        }
    }
}
