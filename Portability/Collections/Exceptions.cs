using System;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// A collection was changed while it was being iterated.
    /// </summary>
    public class SpcfConcurrentModificationException : Exception
    {
        public SpcfConcurrentModificationException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// An iterator has no more elements.
    /// </summary>
    public class SpcfNoSuchElementException : Exception
    {
        public SpcfNoSuchElementException(string message) : base(message)
        {
        }
    }
}
