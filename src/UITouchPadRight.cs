/*
 * Keeps a private pressed flag for the right pad: pointer enter or down sets it, and exit or up
 * clears it, so a finger sliding onto the pad counts as pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITouchPadRight : MonoBehaviour, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    bool mIsPressed = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsPressed = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        mIsPressed = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mIsPressed = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        mIsPressed = false;
    }
}
