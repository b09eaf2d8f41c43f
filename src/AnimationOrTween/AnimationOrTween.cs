/*
 * Enums for tween playback: direction, when to disable or enable afterwards, and which pointer
 * event starts it.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// Reverse is -1, Toggle 0 and Forward 1, so the sign gives the direction.
        /// </summary>
        Reverse = -1,
        Toggle,
        Forward,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
    }
}
