/*
 * Turns pointer clicks on this object into one of three inspector-assigned UnityEvents, chosen by
 * mouse button. OnPointerClick is reached only through Unity's EventSystem, so the scene needs
 * one, plus a raycaster that can hit this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace JaldaTro
{
    public class ButtonClick : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent leftClick;
        public UnityEvent middleClick;
        public UnityEvent rightClick;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                leftClick.Invoke();
            }
            else if (eventData.button == PointerEventData.InputButton.Middle)
            {
                middleClick.Invoke();
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                rightClick.Invoke();
            }
        }
    }
}
