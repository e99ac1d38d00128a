// Stand-in for UnityEngine.Animator: parameters in dictionaries and a current state; the controller graph is only a list of trigger transitions, so the state changes by Play or by such a trigger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>
        /// The state the animator starts in.
        /// </summary>
        public string defaultState = "Idle";

        public float speed = 1f;

        /// <summary>
        /// The controller's transitions: setting the trigger enters the state, from any state.
        /// </summary>
        public List<Transition> transitions = new List<Transition>();

        [Serializable]
        public class Transition
        {
            public string trigger;
            public string state;
        }

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private string state;
        private float stateTime;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;

        /// <summary>
        /// A trigger is a bool that stays set until ResetTrigger or until a transition of it consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
            Transition transition = transitions.Find(t => t.trigger == name);
            if (transition != null)
            {
                bools[name] = false;
                Play(transition.state);
            }
        }

        public void ResetTrigger(string name) => bools[name] = false;

        /// <summary>
        /// Enters the state at once; the layer is ignored (there is one), the time is normalized.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state ?? defaultState, stateTime);
        }

        /// <summary>
        /// States change at once, so there is never a transition.
        /// </summary>
        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        /// <summary>
        /// Not Unity's API: what the start shows of the animator, its current state and each parameter set so far.
        /// </summary>
        public string Describe() => "state " + (state ?? defaultState)
            + string.Concat(bools.Select(p => ", " + p.Key + " " + p.Value))
            + string.Concat(floats.Select(p => ", " + p.Key + " " + p.Value.ToString("F2", CultureInfo.InvariantCulture)));

        private void Update()
        {
            stateTime += Time.deltaTime * speed;
        }
    }
}
