// Stand-in for UnityEngine.EventSystems.PointerEventData: where the pointer is when a pointer event is sent.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
