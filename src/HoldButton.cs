/*
 * Raises OnPressed on every physics step while a pointer is down on this object. Releasing the
 * pointer or moving it off the object stops the repeats.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class HoldButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public Action OnPressed;

    public bool Pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Pressed = false;
    }

    void FixedUpdate()
    {
        if (Pressed)
        {
            if (OnPressed != null)
                OnPressed();
        }
    }
}
