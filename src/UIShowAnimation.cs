/// <summary>
/// How BaseUI.Show brings a UI in
/// </summary>
public enum UIShowAnimation
{
    None,
    LeftMoveToCenter,
    RightMoveToCenter,
    TopMoveToCenter,
    BottomMoveToCenter,
    Scale,
    Fade
}
