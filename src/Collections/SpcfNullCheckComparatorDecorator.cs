using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// Compares by natural order, as the portable sort and search do, and refuses to compare
    /// null: a null on either side throws SpcfUnsupportedOperationException.
    /// </summary>
    [Serializable]
    internal class SpcfNullCheckComparatorDecorator<T> : ISpcfComparator<T>
    {
        public int Compare(T x, T y)
        {
            if (x == null || y == null)
            {
                throw new SpcfUnsupportedOperationException("Null compare is not supported in portable sort/searching collection methods.");
            }
            return Comparer<T>.Default.Compare(x, y);
        }
    }
}
