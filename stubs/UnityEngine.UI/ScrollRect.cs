// Stand-in for UnityEngine.UI.ScrollRect: keeps the scroll position it is given (0 bottom, 1 top); there is no layout to move.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
