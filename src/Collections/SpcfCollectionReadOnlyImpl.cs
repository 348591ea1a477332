using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// A read-only view of a .NET collection, such as a map's keys or values. Only Size, Iterator,
    /// ToArray and ToSpecific work; every other member throws SpcfUnsupportedOperationException.
    /// </summary>
    [Serializable]
    public class SpcfCollectionReadOnlyImpl<T> : SpcfCollection<T>
    {
        protected ICollection<T> mThirdPartyCollection;

        public SpcfCollectionReadOnlyImpl(ICollection<T> thirdPartyCollection)
        {
            if (null == thirdPartyCollection)
                throw new SpcfNullPointerException("thirdPartyCollection cannot be null");
            // Kept by reference, so a view over a map's keys or values follows later changes to
            // that map.
            mThirdPartyCollection = thirdPartyCollection;
        }

        public override bool Add(T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override bool AddAll(SpcfCollection<T> collection)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override void Clear()
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override bool Contains(T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override bool Remove(T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override int Size
        {
            get { return mThirdPartyCollection.Count; }
        }

        public override ISpcfIterator<T> Iterator
        {
            get { return new SpcfIteratorImpl<T>(mThirdPartyCollection.GetEnumerator()); }
        }

        public override object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray(this);
        }

        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray(a, this);
        }

        public ICollection<T> ToSpecific()
        {
            return mThirdPartyCollection;
        }
    }
}
