using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// A Java-style iterator over a collection that is also a .NET enumerator.
    /// </summary>
    public interface ISpcfIterator<T> : IEnumerator<T>
    {
        /// <summary>
        /// True while Next has an element to return.
        /// </summary>
        bool HasNext();

        /// <summary>
        /// Returns the next element.
        /// </summary>
        T Next();

        /// <summary>
        /// Removes the element last returned by Next from the collection.
        /// </summary>
        void Remove();
    }
}
