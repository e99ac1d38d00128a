// Stand-in for UnityEngine.UI.Selectable: a UI control that can be made non-interactable. As in
// Unity it takes the pointer press itself, so a parent's down handler does not get it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;

        // The pressed look is not drawn, so the press needs no work here.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
