// Stand-in for LeanTween's LeanTweenType: the easing curves.
public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInSine,
    easeOutSine,
    easeInOutSine,
}
