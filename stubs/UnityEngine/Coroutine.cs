// Stand-in for UnityEngine.Coroutine: a running coroutine, stepped by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeTime;
        internal Coroutine waitingFor;
        internal bool done;
        internal int startFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs until the next yield that waits; returns false when the coroutine is over.</summary>
        internal bool Advance()
        {
            while (stack.Count > 0 && !done)
            {
                if (Time.time < resumeTime) return true;
                if (waitingFor != null)
                {
                    if (!waitingFor.done) return true;
                    waitingFor = null;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return false;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        resumeTime = Time.time + wait.seconds;
                        return true;
                    case Coroutine other:
                        if (!other.done) waitingFor = other;
                        if (waitingFor != null) return true;
                        continue;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    // Any other yielded value, null included, waits until the next step. In Unity,
                    // a WaitForEndOfFrame resumes at the end of the same frame instead.
                    default:
                        return true;
                }
            }
            done = true;
            return false;
        }
    }
}
