// Stand-in for UnityEngine.EventSystems.EventSystem with its input module: each frame it sends pointer enter, exit, down, up and click events for Host.PointerTarget and the left and right mouse buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        private GameObject hovered;
        private readonly GameObject[] pressed = new GameObject[2];

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public bool IsPointerOverGameObject()
        {
            GameObject target = Host.PointerTarget;
            return target != null && target.activeInHierarchy && Host.IsUI(target);
        }

        // The host names at most one object under the pointer, so there is at most one result.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject())
            {
                raycastResults.Add(new RaycastResult { gameObject = Host.PointerTarget });
            }
        }

        private void Update()
        {
            GameObject target = Host.PointerTarget;
            PointerEventData eventData = new PointerEventData(this);
            eventData.position = Input.mousePosition;

            if (target != hovered)
            {
                MovePointer(target, eventData);
            }

            // The left and the right button each press, release and click on their own.
            for (int button = 0; button < pressed.Length; button++)
            {
                eventData.button = (PointerEventData.InputButton)button;
                if (Input.GetMouseButtonDown(button))
                {
                    pressed[button] = Execute<IPointerDownHandler>(GetEventHandler<IPointerDownHandler>(target),
                        handler => handler.OnPointerDown(eventData));
                    if (pressed[button] == null)
                    {
                        pressed[button] = GetEventHandler<IPointerClickHandler>(target);
                    }
                }

                if (Input.GetMouseButtonUp(button))
                {
                    Execute<IPointerUpHandler>(GetEventHandler<IPointerUpHandler>(pressed[button]),
                        handler => handler.OnPointerUp(eventData));
                    // A click needs the release over the pressed object or one of its children.
                    GameObject clickHandler = GetEventHandler<IPointerClickHandler>(target);
                    if (pressed[button] != null && clickHandler == pressed[button])
                    {
                        Execute<IPointerClickHandler>(clickHandler, handler => handler.OnPointerClick(eventData));
                    }
                    pressed[button] = null;
                }
            }
        }

        // Exit goes to the old object and its parents, enter to the new one and its parents, each
        // up to the first parent they share, which the pointer never left.
        private void MovePointer(GameObject target, PointerEventData eventData)
        {
            Transform commonRoot = FindCommonRoot(hovered, target);
            for (Transform t = hovered != null ? hovered.transform : null; t != null && t != commonRoot; t = t.parent)
            {
                Execute<IPointerExitHandler>(t.gameObject, handler => handler.OnPointerExit(eventData));
            }
            hovered = target;
            for (Transform t = target != null ? target.transform : null; t != null && t != commonRoot; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, handler => handler.OnPointerEnter(eventData));
            }
        }

        private static Transform FindCommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null)
            {
                return null;
            }
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
            {
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                {
                    if (ta == tb)
                    {
                        return ta;
                    }
                }
            }
            return null;
        }

        // The object itself or its nearest parent that has a live handler of type T, or null.
        private static GameObject GetEventHandler<T>(GameObject start)
        {
            for (Transform t = start != null ? start.transform : null; t != null; t = t.parent)
            {
                if (GetHandlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Calls every live handler of type T on the object; returns the object if there was one.
        private static GameObject Execute<T>(GameObject target, Action<T> call)
        {
            if (target == null)
            {
                return null;
            }
            List<T> handlers = GetHandlers<T>(target);
            foreach (T handler in handlers)
            {
                call(handler);
            }
            return handlers.Count > 0 ? target : null;
        }

        // Only enabled components on active objects handle events.
        private static List<T> GetHandlers<T>(GameObject target)
        {
            List<T> handlers = new List<T>();
            if (!target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (T handler in target.GetComponents<T>())
            {
                if (!(handler is Behaviour behaviour) || behaviour.enabled)
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }
    }
}
