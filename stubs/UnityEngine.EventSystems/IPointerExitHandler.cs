// Stand-in for UnityEngine.EventSystems.IPointerExitHandler: called by the EventSystem when the pointer leaves the object and its children.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
