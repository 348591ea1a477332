using System;
using System.Collections;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// Base of the iterators: keeps the element that the last move reached, which Current returns.
    /// </summary>
    public abstract class SpcfIterator<T> : ISpcfIterator<T>
    {
        protected T mCurrentItem;
        protected bool mHasCurrentItem = false;

        public abstract bool HasNext();

        public abstract T Next();

        public abstract bool MoveNext();

        public T Current
        {
            get
            {
                if (!mHasCurrentItem)
                {
                    throw new SpcfNoSuchElementException("No current element in iterator.");
                }
                return mCurrentItem;
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Iterators over the portable collections do not remove elements.
        /// </summary>
        public void Remove()
        {
            throw new SpcfUnsupportedOperationException();
        }

        public void Reset()
        {
            throw new SpcfUnsupportedOperationException();
        }

        public void Dispose()
        {
        }
    }
}
