// Stand-in for Unity's coroutines: yield null, WaitForSeconds, WaitForEndOfFrame and waiting on a Coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float resumeAt;
        internal bool atEndOfFrame;
        private Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(bool endOfFrame)
        {
            return !done && atEndOfFrame == endOfFrame && Time.time >= resumeAt - 0.0001f && (waitingFor == null || waitingFor.done);
        }

        internal void Resume()
        {
            atEndOfFrame = false;
            waitingFor = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            // null and anything else: the next frame.
            resumeAt = Time.time + Time.deltaTime / 2;
            // A yielded IEnumerator is not run here, only waited out for one frame; Unity runs it
            // as a nested coroutine and waits for it to finish.
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    resumeAt = Time.time + Math.Max(w.seconds, Time.deltaTime / 2);
                    break;
                case WaitForEndOfFrame _:
                    atEndOfFrame = true;
                    resumeAt = 0;
                    break;
                case Coroutine c:
                    waitingFor = c;
                    resumeAt = 0;
                    break;
            }
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
