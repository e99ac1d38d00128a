// Stand-in for UnityEngine.Events.UnityEvent: a list of listeners with no argument, called in the order added, after the calls set in the inspector.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>
        /// The calls set in the inspector, kept by the asset and by Instantiate.
        /// </summary>
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>
        /// A public method, by name, of the target object's first component that has it; a method of one
        /// parameter gets the argument.
        /// </summary>
        [Serializable]
        private class PersistentCall
        {
            public GameObject target;
            public string methodName;
            public Object argument;

            public void Invoke()
            {
                var method = target.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods()).First(m => m.Name == methodName);
                Component component = target.GetComponents<Component>().First(c => method.DeclaringType.IsInstanceOfType(c));
                Host.Call(component, methodName, method.GetParameters().Length == 1 ? new object[] { argument } : new object[0]);
            }
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // A method group makes a new delegate each time; delegates of the same method and target are equal.
        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // Listeners added or removed while it runs take effect from the next Invoke, as in Unity.
        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls)
            {
                call.Invoke();
            }
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
