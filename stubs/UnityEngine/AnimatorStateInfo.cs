// Stand-in for UnityEngine.AnimatorStateInfo: the name of an Animator's current state and the time spent in it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>
        /// Every state is taken to last one second, so this is the seconds spent in the state.
        /// </summary>
        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }
}
