// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float mValue = 1f;

    /// <summary>
    /// The alpha last set; also kept when the object has no widget.
    /// </summary>
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
