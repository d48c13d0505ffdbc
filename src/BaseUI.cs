/*
 * Shared base class for UI panels that shows and hides a panel with optional one-second DOTween
 * animations. Show points the Canvas at the main camera and takes the next sorting order from
 * UIManager unless lockSortOrder is set. It then puts the child Root, or the CanvasGroup, at the
 * animation's start state, starts the tween and activates the object. Hide plays the matching exit
 * tween. When the tween completes, or at once for None, Hide either deactivates the object or
 * unregisters it from UIManager and destroys it. An animation passed to either method overrides
 * the inspector default, and None falls back to that default.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base UI
/// </summary>
public class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Root node, serving as the root node for all UI
    /// </summary>
    [HideInInspector]
    private Transform root;
    /// <summary>
    /// Looks up the child named "root" on first read and caches it, and the setter can replace it.
    /// If no such child exists the field stays null and every read searches again, so the move and
    /// scale animations need that child in the prefab.
    /// </summary>
    public Transform Root
    {
        get
        {
            if (root == null)
            {
                root = transform.Find("root");
            }
            return root;
        }
        set
        {
            root = value;
        }
    }
    /// <summary>
    /// Inspector defaults, used whenever Show or Hide is called with None.
    /// </summary>
    public UIShowAnimation showAnimation = UIShowAnimation.None;
    public UIHideAnimation hideAnimation = UIHideAnimation.None;
    public bool IsVisible;//Is the current UI visible
    /// <summary>
    /// Subclasses set this to true to keep the sortingOrder already on their Canvas instead of
    /// being raised above other panels.
    /// </summary>
    protected bool lockSortOrder = false;//Is the order of the layers fixed

    /// <summary>
    /// When UI is called, its hierarchical order needs to be placed above the existing UI
    /// </summary>
    void SetLockSortOrder()
    {
        if (lockSortOrder == false)
        {
            // Needs a Canvas on this GameObject. The shared counter is read and then incremented,
            // so panels stack in the order they are shown. For example, with TopSortOrder at 10
            // this panel gets 10 and the next one gets 11.
            GetComponent<Canvas>().sortingOrder = UIManager.Instance.TopSortOrder;
            UIManager.Instance.TopSortOrder++;
        }
    }

    /// <summary>
    /// Basic method for displaying UI
    /// </summary>
    public virtual void Show(UIShowAnimation _animation = UIShowAnimation.None)
    {
        
        GetComponent<Canvas>().worldCamera = Camera.main;
        IsVisible = true;
        SetLockSortOrder();
        // Passing None means "use this panel's inspector default", so a caller cannot force no
        // animation when a default is set.
        if (_animation == UIShowAnimation.None)
        {
            _animation = showAnimation;
        }
        if (_animation == UIShowAnimation.LeftMoveToCenter)
        {
            // The screen sizes are ints, so the offset uses integer division. A 1080-pixel-wide
            // screen gives -1620, and the tween then brings the local position back to the origin
            // in one second.
            Root.position = new Vector3(-Screen.width * 3 / 2, 0);
            Root.DOLocalMove(new Vector3(0, 0), 1);
        }
        else if (_animation == UIShowAnimation.RightMoveToCenter)
        {
            Root.position = new Vector3(Screen.width * 3 / 2, 0);
            Root.DOLocalMove(new Vector3(0, 0), 1);
        }
        else if (_animation == UIShowAnimation.TopMoveToCenter)
        {
            Root.position = new Vector3(0, Screen.height * 3 / 2);
            Root.DOLocalMove(new Vector3(0, 0), 1);
        }
        else if (_animation == UIShowAnimation.BottomMoveToCenter)
        {
            Root.position = new Vector3(0, -Screen.height * 3 / 2);
            Root.DOLocalMove(new Vector3(0, 0), 1);
        }
        else if (_animation == UIShowAnimation.Scale)
        {
            // Grows from nothing to full size over one second.
            Root.localScale = Vector3.zero;
            Root.DOScale(1,1);
        }
        else if (_animation == UIShowAnimation.Fade)
        {
            // A CanvasGroup is added on demand so a fade works on any panel. Its alpha starts at 0
            // and tweens to 1.
            if (!GetComponent<CanvasGroup>())
            {
                gameObject.AddComponent<CanvasGroup>();
            }
            GetComponent<CanvasGroup>().alpha = 0;
            GetComponent<CanvasGroup>().DOFade(1,1);
        }
        // Activation comes after the start state is set, so the panel's first visible frame is
        // already at the start of its animation.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Basic method for hiding UI
    /// </summary>
    /// <param name="_destroy">Destroy after hiding it - default false</param>
    public virtual void Hide(UIHideAnimation _animation = UIHideAnimation.None, bool _destroy = false)
    {
        // Cleared right away, even though an exit tween may still be playing.
        IsVisible = false;
        if(_animation == UIHideAnimation.None)
        {
            _animation = hideAnimation;
        }
        // Checked again after the fallback, because the inspector default may itself be None. In
        // that case the panel is hidden with no tween.
        if(_animation == UIHideAnimation.None)
        {
            if (_destroy)
            {
                // The panel is unregistered from UIManager before it is destroyed.
                UIManager.Instance.RemoveUI(this);
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if(_animation == UIHideAnimation.CenterMoveToLeft)
        {
            // Each move-out variant tweens Root one and a half screens off in the direction in its
            // name, the reverse of the matching move-in.
            Root.DOLocalMove(new Vector3(-Screen.width * 3 / 2, 0), 1).onComplete =delegate () {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            };
        }
        else if (_animation == UIHideAnimation.CenterMoveToRight)
        {
            Root.DOLocalMove(new Vector3(Screen.width * 3 / 2, 0), 1).onComplete = delegate ()
            {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            };
        }
        else if (_animation == UIHideAnimation.CenterMoveToTop)
        {
            Root.DOLocalMove(new Vector3(0, Screen.height * 3 / 2), 1).onComplete = delegate ()
            {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            };
        }
        else if (_animation == UIHideAnimation.CenterMoveToBottom)
        {
            Root.DOLocalMove(new Vector3(0, -Screen.height * 3 / 2), 1).onComplete = delegate ()
            {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            };
        }
        else if (_animation == UIHideAnimation.Scale)
        {
            // The panel shrinks to zero scale, and the completion callback finishes the hide.
            Root.DOScale(0,1).onComplete = delegate ()
            {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                    // Scale is restored after deactivation, so a later Show with a different
                    // animation appears at full size.
                    Root.localScale = Vector3.one;
                }
            };
        }
        else if (_animation == UIHideAnimation.Fade)
        {
            // A CanvasGroup is added if missing so the fade has something to tween.
            if (!GetComponent<CanvasGroup>())
            {
                gameObject.AddComponent<CanvasGroup>();
            }
            GetComponent<CanvasGroup>().DOFade(0,1).onComplete = delegate ()
            {
                if (_destroy)
                {
                    UIManager.Instance.RemoveUI(this);
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                    // Alpha is restored to 1 after deactivation, so a later Show without Fade is
                    // not left invisible.
                    GetComponent<CanvasGroup>().alpha = 1;
                }
            };
        }
    }
}
