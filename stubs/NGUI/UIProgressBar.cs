// Stand-in for NGUI's UIProgressBar: a fill value in 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
