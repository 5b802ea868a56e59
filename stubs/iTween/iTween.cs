// Stand-in for iTween: MoveTo adds an iTween component that moves its object on scaled time, then removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 mFrom;
    private Vector3 mTo;
    private float mTime;
    private float mPassed;

    /// <summary>
    /// Moves the world position of target to position over time seconds (a new move replaces a running one).
    /// </summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
            tween = target.AddComponent<iTween>();
        tween.mFrom = target.transform.position;
        tween.mTo = position;
        tween.mTime = time;
        tween.mPassed = 0f;
    }

    private void Update()
    {
        mPassed += Time.deltaTime;
        float k = mTime > 0f ? Mathf.Clamp01(mPassed / mTime) : 1f;
        transform.position = mFrom + (mTo - mFrom) * k;
        if (k >= 1f)
            Destroy(this);
    }
}
