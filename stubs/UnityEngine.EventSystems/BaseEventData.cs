// Stand-in for UnityEngine.EventSystems.BaseEventData: the data of an event sent by an EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
