using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action<PointerEventData> onPointerDown = (x) => {};
    public Action<PointerEventData> onPointerUp = (x) => {};

    public void OnPointerDown(PointerEventData eventData)
    {
        onPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPointerUp(eventData);
    }
}
