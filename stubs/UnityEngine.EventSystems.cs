// Stands in for UnityEngine.EventSystems (Unity UI's input side): the EventSystem whose `enabled` switches
// UI input on and off, and the pointer handler interfaces with their event data. No raycasting: the host
// decides what is pressed.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of every UI component, as in Unity.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>The scene's UI input; taps reach the UI only while `current` is enabled.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            current = this;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>No pointer data is read: the host decides what is pressed.</summary>
    public class PointerEventData : BaseEventData
    {
    }
}
