// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler: called by the EventSystem when the pointer moves onto the object or a child.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
