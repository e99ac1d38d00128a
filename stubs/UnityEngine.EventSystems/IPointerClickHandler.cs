// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: called by the EventSystem when the mouse button is pressed and released over the object or a child.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
