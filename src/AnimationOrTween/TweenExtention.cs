/*
 * Enumerations for tween playback settings: the input event that fires a tween, its play direction
 * as -1, 0 or 1, and whether the target is enabled before it plays or disabled after it plays.
 */
namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick, OnHover, OnPress,
        OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse,
        OnActivate, OnActivateTrue, OnActivateFalse,
        OnDoubleClick,
        OnSelect, OnSelectTrue, OnSelectFalse,
    }

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
