using System;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// A collection that holds each element at most once.
    /// </summary>
    [Serializable]
    public abstract class SpcfSet<T> : SpcfCollection<T>
    {
    }

    /// <summary>
    /// A set kept in a hash table; it accepts null as a member.
    /// </summary>
    [Serializable]
    public abstract class SpcfHashSet<T> : SpcfSet<T>
    {
        public abstract SpcfHashSet<T> Clone();
    }

    /// <summary>
    /// A set kept in sorted order, by the elements' natural order or by a comparator.
    /// </summary>
    [Serializable]
    public abstract class SpcfTreeSet<T> : SpcfSet<T>
    {
        public abstract SpcfTreeSet<T> Clone();

        public abstract T First();

        public abstract T Last();

        /// <summary>
        /// The comparator that orders the set, or null for the natural order.
        /// </summary>
        public abstract ISpcfComparator<T> Comparator();
    }
}
