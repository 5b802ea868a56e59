// Stand-in for NGUI's UIScrollView: ResetPosition scrolls the content back to where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private bool mStartKept;
    private Vector3 mStartPosition;

    private void Start()
    {
        KeepStart();
    }

    private void KeepStart()
    {
        if (mStartKept)
            return;
        mStartKept = true;
        mStartPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPosition;
    }
}
