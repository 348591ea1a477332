/*
 * An iterator over no elements. HasNext and MoveNext always report false, while Next, both Current
 * properties, Remove and Reset throw SpcfUnsupportedOperationException, so callers must test
 * HasNext or MoveNext before reading.
 */
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using System.Collections.Generic;
using System.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    public class SpcfEmptyIteratorImpl<T> : ISpcfIterator<T>
    {
        public bool HasNext() {
		    return false;
	    }

        public T Next()
        {
            throw new SpcfUnsupportedOperationException();
        }

        public T Current
        {
            get { throw new SpcfUnsupportedOperationException(); }
        }

        public bool MoveNext()
        {
            return false;
        }

        /// <summary>
        /// Has nothing to release, so it may be called any number of times.
        /// </summary>
        public void Dispose()
        {
            
        }

        public void Remove()
        {
            throw new SpcfUnsupportedOperationException();
        }

        public void Reset()
        {
	        throw new SpcfUnsupportedOperationException();
        }

        object IEnumerator.Current
        {
            get { throw new SpcfUnsupportedOperationException(); }
        }
    }
}
