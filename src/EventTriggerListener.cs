/*
 * Forwards pointer down and up events on its object to the onDown and onUp delegates, passing the
 * object. When a delegate is unset, that event is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按下/抬起事件监听
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onDown;
    public VoidDelegate onUp;

    public static EventTriggerListener Get(GameObject go)
    {
        // Reuses a listener already on the object, so later callers share it and assigning onDown
        // replaces the earlier handler.
        return go.AddMissingComponent<EventTriggerListener>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
