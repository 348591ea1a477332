/*
 * An abstract base for groups of elements. Subclasses supply storage, size, membership, removal,
 * array copies and an iterator. Enumeration is built on that iterator, so foreach and any
 * IEnumerable consumer walk the elements in whatever order the subclass's Iterator gives.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// A group of elements. It can be enumerated with foreach, which walks Iterator.
    /// </summary>
    [Serializable]
    public abstract class SpcfCollection<T> : IEnumerable<T>
    {
        public abstract bool Add(T obj);

        public abstract bool AddAll(SpcfCollection<T> collection);

        public abstract void Clear();

        public abstract bool Contains(T obj);

        public abstract bool Remove(T obj);

        public abstract int Size { get; }

        public abstract ISpcfIterator<T> Iterator { get; }

        public abstract object[] ToArray();

        public abstract E[] ToArray<E>(E[] a);

        public IEnumerator<T> GetEnumerator()
        {
            // The iterator itself is returned, with no wrapper, because ISpcfIterator already is
            // an IEnumerator of T.
            return Iterator;
        }

        /// <summary>
        /// The non-generic form forwards here, so both enumeration paths use the same Iterator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
