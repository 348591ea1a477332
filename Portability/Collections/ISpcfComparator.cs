using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// Orders the elements of sorted collections.
    /// </summary>
    public interface ISpcfComparator<T> : IComparer<T>
    {
    }
}
