/*
 * Checks UIManager's screen registry and drawing order, the timing of show and hide animations,
 * and the scaling MouseEventAnimation does on pointer events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UITests : GameTest
{
    /// <summary>
    /// The screen's Canvas sorting order, which decides which open screen is drawn on top.
    /// </summary>
    private static int Order(Component screen)
    {
        return screen.GetComponent<Canvas>().sortingOrder;
    }

    [Fact]
    public void ScreensOpenOnTopAndCloseHiddenOrDestroyed()
    {
        UIManager ui = UIManager.Instance;
        ControlUI control = ui.OpenUI<ControlUI>(UIConfig.ControlUI);
        TrophyRoomUI room = ui.OpenUI<TrophyRoomUI>(UIConfig.TrophyRoomUI);
        Assert.True(Order(room) > Order(control));
        // Opening a screen that is already open raises it above the rest.
        ui.OpenUI(UIConfig.ControlUI);
        Assert.True(Order(control) > Order(room));
        ui.CloseUI(UIConfig.ControlUI);
        Assert.False(control.gameObject.activeSelf);
        Assert.Same(control, ui.GetUI(UIConfig.ControlUI));
        ui.CloseUI(UIConfig.ControlUI, UIHideAnimation.None, true);
        // A destroyed object compares equal to null, and the manager forgets it.
        Assert.True(control == null && ui.GetUI(UIConfig.ControlUI) == null);
        ui.DestroyUI(UIConfig.TrophyRoomUI);
        Assert.True(room == null && ui.GetUI(UIConfig.TrophyRoomUI) == null);
        GameObject first = new GameObject("first");
        first.AddComponent<Canvas>();
        ui.AddUI("A", first.AddComponent<BaseUI>());
        ui.AddUI("A", ui.OpenUI<EndUI>(UIConfig.EndUI));
        // A second AddUI under the same name keeps the first screen, which is parented under the
        // manager.
        Assert.Same(first.transform.parent, ui.transform);
        Assert.Same(first, ui.GetUI("A").gameObject);
        ui.RemoveUI(ui.GetUI("A"));
        Assert.Null(ui.GetUI("A"));
    }

    [Fact]
    public void ShowAndHideAnimationsRunToTheirEndOverFrames()
    {
        ControlUI control = UIManager.Instance.OpenUI<ControlUI>(UIConfig.ControlUI, UIShowAnimation.Scale);
        Assert.Equal(0f, control.Root.localScale.x);
        StandIn.Wait(0.5f);
        // Scale grows from 0 to 1 over about one second.
        Assert.InRange(control.Root.localScale.x, 0.1f, 0.9f);
        StandIn.Wait(0.6f);
        Assert.Equal(1f, control.Root.localScale.x);
        control.Hide(UIHideAnimation.Fade);
        StandIn.Wait(0.9f);
        Assert.True(control.gameObject.activeSelf);
        StandIn.Wait(0.2f);
        Assert.False(control.gameObject.activeSelf);
        // Once the fade ends the screen is deactivated and its alpha is back at 1 for the next
        // show.
        Assert.Equal(1f, control.GetComponent<CanvasGroup>().alpha);
        control.Show(UIShowAnimation.LeftMoveToCenter);
        // The slide starts 1620 units left of centre and ends at 0 about a second later.
        Assert.Equal(-1620f, control.Root.localPosition.x);
        StandIn.Wait(1.1f);
        Assert.Equal(0f, control.Root.localPosition.x);
        control.Hide(UIHideAnimation.CenterMoveToLeft, true);
        StandIn.Wait(1.1f);
        Assert.True(control == null && UIManager.Instance.GetUI(UIConfig.ControlUI) == null);
    }

    [Fact]
    public void PointerEnterClickAndExitScaleTheObject()
    {
        MouseEventAnimation button = new GameObject("button").AddComponent<MouseEventAnimation>();
        ((IPointerEnterHandler)button).OnPointerEnter(null);
        StandIn.Wait(0.6f);
        Assert.Equal(1.1f, button.transform.localScale.x, 4);
        button.OnPointerClick(null);
        StandIn.Wait(0.6f);
        // Each enter or click scales by 1.1 again: 1 × 1.1 × 1.1 = 1.21, and exit goes back to 1.
        Assert.Equal(1.21f, button.transform.localScale.x, 4);
        ((IPointerExitHandler)button).OnPointerExit(null);
        StandIn.Wait(0.6f);
        Assert.Equal(1f, button.transform.localScale.x, 4);
    }
}
