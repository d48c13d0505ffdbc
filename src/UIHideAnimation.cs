/// <summary>
/// How BaseUI.Hide takes a UI out
/// </summary>
public enum UIHideAnimation
{
    None,
    CenterMoveToLeft,
    CenterMoveToRight,
    CenterMoveToTop,
    CenterMoveToBottom,
    Scale,
    Fade
}
