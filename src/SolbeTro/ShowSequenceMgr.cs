/*
 * Shows queued pop-ups one after another. Push adds a handler with its argument and runs it at
 * once when nothing queued is showing; otherwise it waits. Whatever a handler shows calls Pop when
 * it closes, which runs the next waiting handler, or leaves the queue idle when none is left.
 */
using System;
using System.Collections.Generic;

namespace SolbeTro
{
    public class ShowSequenceMgr : Singleton<ShowSequenceMgr>
    {
        private readonly Queue<KeyValuePair<Action<object>, object>> sequence = new Queue<KeyValuePair<Action<object>, object>>();

        /// <summary>
        /// True from the moment a handler runs until the Pop that follows it.
        /// </summary>
        private bool isShowing = false;

        public void Push(Action<object> handler, object arg = null)
        {
            sequence.Enqueue(new KeyValuePair<Action<object>, object>(handler, arg));
            if (!isShowing)
            {
                Pop();
            }
        }

        /// <summary>
        /// Ends the one showing and runs the next. A Pop with nothing waiting, e.g. from a pop-up
        /// opened by a button rather than through Push, only leaves the queue idle.
        /// </summary>
        public void Pop()
        {
            if (sequence.Count == 0)
            {
                isShowing = false;
                return;
            }
            KeyValuePair<Action<object>, object> next = sequence.Dequeue();
            isShowing = true;
            next.Key(next.Value);
        }
    }
}
