/*
 * Tweens this object's scale on pointer events: to scale on hover, back to 1 on exit, and to scale
 * × 1.1 on click (1.21 with the default), each over 0.5 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseEventAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public float scale = 1.1f;

    void Start()
    {
        

    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        this.transform.DOScale(scale, 0.5f);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        this.transform.DOScale(1.0f, 0.5f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.transform.DOScale(scale * 1.1f, 0.5f);
    }
}
