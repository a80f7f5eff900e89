using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put on UI panels: BlockedByUI is true while the pointer is over any of them, so clicks on the UI
/// don't reach the game world.
/// </summary>
public class MouseInputUIBlocker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private static int pointerOverCount;
    private bool pointerOver;

    public static bool BlockedByUI
    {
        get { return pointerOverCount > 0; }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!pointerOver)
        {
            pointerOver = true;
            pointerOverCount++;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Release();
    }

    void OnDisable()
    {
        Release();
    }

    void Release()
    {
        if (pointerOver)
        {
            pointerOver = false;
            pointerOverCount--;
        }
    }
}
