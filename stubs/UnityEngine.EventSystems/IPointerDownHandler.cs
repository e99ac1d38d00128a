// Stand-in for UnityEngine.EventSystems.IPointerDownHandler: called by the EventSystem when the mouse button is pressed over the object or a child.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
