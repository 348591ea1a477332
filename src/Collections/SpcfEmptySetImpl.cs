/*
 * Acts as a fixed empty set: adding throws, while lookups, removal and clearing behave as on a set
 * with no elements.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// A set with no elements that cannot be changed: adding is refused, removing and clearing
    /// find nothing to do.
    /// </summary>
    [Serializable]
    internal class SpcfEmptySetImpl<T> : SpcfSet<T>
    {
        public override bool Add(T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override bool AddAll(SpcfCollection<T> collection)
        {
            throw new SpcfUnsupportedOperationException();
        }

        /// <summary>
        /// Clearing an empty set has nothing to do, so unlike Add it does not throw.
        /// </summary>
        public override void Clear()
        {
        }

        public override bool Contains(T obj)
        {
            return false;
        }

        public override bool Remove(T obj)
        {
            // Returns false because there is never an element to remove.
            return false;
        }

        public override int Size
        {
            get { return 0; }
        }

        public override ISpcfIterator<T> Iterator
        {
            // A new iterator on each read, holding no elements.
            get { return new SpcfEmptyIteratorImpl<T>(); }
        }

        public override object[] ToArray()
        {
            // Hands this set to the shared array helper, the same path the other collections take.
            return SpcfToArrayImpl.ToArray(this);
        }

        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray(a, this);
        }
    }
}
