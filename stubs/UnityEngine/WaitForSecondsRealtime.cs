// Stand-in for UnityEngine.WaitForSecondsRealtime: MoveNext stays true until that much unscaled simulated time has passed.
using System.Collections;

namespace UnityEngine
{
    public class WaitForSecondsRealtime : IEnumerator
    {
        private readonly float seconds;
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public object Current => null;

        public bool MoveNext()
        {
            if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + seconds;
            return Time.realtimeSinceStartup < waitUntil;
        }

        public void Reset()
        {
            waitUntil = -1f;
        }
    }
}
