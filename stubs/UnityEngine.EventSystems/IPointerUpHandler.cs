// Stand-in for UnityEngine.EventSystems.IPointerUpHandler: called by the EventSystem when the mouse button is released after the object took the press.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
