/*
 * Grows a UI element by multiplier while the pointer hovers over it and shrinks it back on exit,
 * tweening with DOTween over Time seconds. SetUpdate(true) runs the tweens on unscaled time, so
 * they still play while the game is paused with timeScale 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    float InitSize;
    public float multiplier;
    public float Time;

    public void Start()
    {
        // Only the x scale is stored and used for both axes, so an element with different x and y
        // scales becomes uniform after its first hover.
        InitSize = gameObject.transform.localScale.x;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        gameObject.transform.DOScaleX(InitSize * multiplier, Time).SetUpdate(true);
        gameObject.transform.DOScaleY(InitSize * multiplier, Time).SetUpdate(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        gameObject.transform.DOScaleX(InitSize, Time).SetUpdate(true);
        gameObject.transform.DOScaleY(InitSize, Time).SetUpdate(true);
    }
}   
