/*
 * Queue and stack bases. SpcfQueue builds Add, AddAll and Clear from its abstract Enqueue and
 * Dequeue, while SpcfStack declares Push, Pop and Peek with no shared logic.
 */
using System;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// A first-in, first-out collection. Add and AddAll enqueue, Clear dequeues until empty.
    /// </summary>
    [Serializable]
    public abstract class SpcfQueue<T> : SpcfCollection<T>
    {
        public abstract bool Enqueue(T o);

        public abstract T Dequeue();

        public abstract T Peek();

        /// <summary>
        /// Enqueue's result is passed through unchanged.
        /// </summary>
        public override bool Add(T obj)
        {
            return Enqueue(obj);
        }

        public override bool AddAll(SpcfCollection<T> collection)
        {
            SpcfParamValidator.CheckIsNotNull(collection, "collection");
            // The loop never stops early, so every element is enqueued. For example, Enqueue
            // results false, true, false give true, and an empty collection gives false.
            bool modified = false;
            foreach (T o in collection)
            {
                if (Enqueue(o)) modified = true;
            }
            return modified;
        }

        public override void Clear()
        {
            // Size is read again on each pass, so each Dequeue must lower it by one or the loop
            // never ends. The dequeued values are discarded, and an empty queue makes no Dequeue
            // call.
            while (Size > 0)
            {
                Dequeue();
            }
        }
    }

    /// <summary>
    /// A last-in, first-out collection.
    /// </summary>
    [Serializable]
    public abstract class SpcfStack<T> : SpcfCollection<T>
    {
        public abstract bool Push(T o);

        public abstract T Pop();

        public abstract T Peek();
    }
}
