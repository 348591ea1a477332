/*
 * Backs the portable stack with a Stack<T> and adapts its calls to the portable collection
 * contract. Add and AddAll go through Push, so items added that way land on top, and Size,
 * Contains, Clear and iteration read the inner stack directly. Stack<T> cannot remove from the
 * middle, so Remove unstacks the elements above the first match into a temporary stack and pushes
 * them back. ToSpecific hands out the inner stack itself, so changes made through it show up here.
 */
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// .Net runtime implementation for SpcfStack, on the Stack class of
    /// <c>System.Collections.Generic</c>. Iteration runs from the top down.
    /// </summary>
    [Serializable]
    internal class SpcfStackImpl<T> : SpcfStack<T>
    {
        /// <summary>
        /// The only storage this class keeps; ToSpecific returns this same instance, not a copy.
        /// </summary>
        protected Stack<T> mThirdPartyStack;

        public SpcfStackImpl()
        {
            mThirdPartyStack = new Stack<T>();
        }

        public SpcfStackImpl(int initialCapacity)
        {
            try
            {
                mThirdPartyStack = new Stack<T>(initialCapacity);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // A negative capacity makes Stack<T> throw ArgumentOutOfRangeException, which is
                // reported as the portable illegal-argument error.
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Any exception from the stack is reported as false rather than thrown.
        /// </summary>
        public override bool Push(T o)
        {
            try
            {
                mThirdPartyStack.Push(o);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// On an empty stack, Pop and Peek throw InvalidOperationException from Stack&lt;T&gt;, as
        /// the queue does.
        /// </summary>
        public override T Pop()
        {
            return mThirdPartyStack.Pop();
        }

        public override T Peek()
        {
            return mThirdPartyStack.Peek();
        }

        public override bool Add(T obj)
        {
            return Push(obj);
        }

        public override bool AddAll(SpcfCollection<T> collection)
        {
            SpcfParamValidator.CheckIsNotNull(collection, "collection");
            // Stays false for an empty collection and turns true once any Push succeeds.
            bool modified = false;
            foreach (T o in collection)
            {
                if (Push(o)) modified = true;
            }
            return modified;
        }

        public override void Clear()
        {
            mThirdPartyStack.Clear();
        }

        public override bool Contains(T obj)
        {
            return mThirdPartyStack.Contains(obj);
        }

        /// <summary>
        /// Drops only the topmost match; the other elements keep their order.
        /// </summary>
        public override bool Remove(T obj)
        {
            // Checking first means the loop below always reaches a match and never calls Peek on
            // an emptied stack.
            if (!Contains(obj))
            {
                return false;
            }
            // Example: for a stack of a, b, c, b from the top, Remove(b) moves a into above and
            // pops the first b. It then pushes a back, leaving a, c, b.
            Stack<T> above = new Stack<T>();
            while (!EqualityComparer<T>.Default.Equals(mThirdPartyStack.Peek(), obj))
            {
                above.Push(mThirdPartyStack.Pop());
            }
            mThirdPartyStack.Pop();
            while (above.Count > 0)
            {
                mThirdPartyStack.Push(above.Pop());
            }
            return true;
        }

        public override object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray(this);
        }

        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray(a, this);
        }

        public override int Size
        {
            get { return mThirdPartyStack.Count; }
        }

        public override ISpcfIterator<T> Iterator
        {
            // Changing the stack while this iterator is in use makes the Stack<T> enumerator throw
            // InvalidOperationException.
            get { return new SpcfIteratorImpl<T>(mThirdPartyStack.GetEnumerator()); }
        }

        public Stack<T> ToSpecific()
        {
            return mThirdPartyStack;
        }
    }
}
