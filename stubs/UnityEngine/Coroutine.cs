/* Stands in for Unity's coroutine types (YieldInstruction, Coroutine, WaitForSeconds,
   WaitForEndOfFrame, WaitForFixedUpdate) and runs coroutines in the player loop: a coroutine runs
   at once up to its first yield, then resumes when what it yielded is over; a yielded IEnumerator
   runs nested. It stops when its object is deactivated or destroyed. */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines.Start pushes a routine onto its Coroutine's stack and steps it at once. Step
    /// moves the top enumerator until it yields: it pushes a nested IEnumerator, pops one that
    /// ends, and records what was yielded, with the frame and, for WaitForSeconds, the resume time.
    /// Each Resume pass steps the coroutines its test finds ready, then drops those marked done.
    /// ReadyInUpdate holds back any that yielded in the current frame.
    /// </summary>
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

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingFor;
        internal float resumeTime;
        internal int waitFrame;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && !c.done && match(c))
                {
                    c.done = true;
                }
            }
        }

        /* Runs the coroutine until its next yield (or its end). */
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    c.resumeTime = Time.time + w.seconds;
                }
                return;
            }
        }

        /* Resumes the coroutines whose wait of the given kind is over. */
        internal static void Resume(Func<Coroutine, bool> ready)
        {
            int count = running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = running[i];
                if (!c.done && ready(c))
                {
                    Step(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static bool ReadyInUpdate(Coroutine c)
        {
            object y = c.waitingFor;
            if (y is WaitForEndOfFrame || y is WaitForFixedUpdate || c.waitFrame >= Time.frameCount)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.time >= c.resumeTime;
            }
            if (y is Coroutine other)
            {
                return other.done;
            }
            if (y is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }
    }
}
