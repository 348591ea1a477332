using System;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// Helpers over arrays.
    /// </summary>
    public abstract class SpcfArraysUtil
    {
    }

    /// <summary>
    /// Sorting and searching of lists.
    /// </summary>
    public abstract class SpcfCollectionsUtil
    {
        /// <summary>
        /// Sorts the list in place by the elements' natural order.
        /// </summary>
        public abstract void Sort<T>(SpcfList<T> list);

        /// <summary>
        /// Searches a list sorted by natural order for key and returns its index; a miss gives a
        /// negative number, the complement of the index where key would go.
        /// </summary>
        public abstract int BinarySearch<T>(SpcfList<T> list, T key);
    }
}
