// Stand-in for NGUI's TweenAlpha: tweens the alpha of its object's widget (kept here in value).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// The alpha last set.
    /// </summary>
    public float value = 1f;

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
