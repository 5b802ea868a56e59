// Stand-in for LeanTween's LeanTweenType: the easing curves (those the game uses).
public enum LeanTweenType
{
    linear,
    easeInOutSine,
}
