using System;
using System.Collections.Generic;
using System.Reflection;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// Array list backed by a .NET list, mapping platform exceptions to the layer's own types. The
    /// same list as SpcfArrayList30Impl, without its change events.
    /// </summary>
    [Serializable]
    public class SpcfArrayListImpl<T> : SpcfArrayList<T>
    {
        /// <summary>
        /// Third party collection that backs SpcfArrayList.
        /// </summary>
        protected IList<T> mThirdPartyList;

        public SpcfArrayListImpl(int initialCapacity)
        {
            try
            {
                mThirdPartyList = new SpcfArrayList30Impl<T>.SpcfInternalListImpl<T>(initialCapacity);
            }
            catch (ArgumentOutOfRangeException aore)
            {
                throw new SpcfIllegalArgumentException(aore);
            }
        }

        public SpcfArrayListImpl()
            : this(10)
        {
        }

        /// <summary>
        /// Adopts the list by reference. Clone and the collection utilities reach its Clone, Sort
        /// and BinarySearch by reflection.
        /// </summary>
        public SpcfArrayListImpl(IList<T> thirdPartyList)
        {
            SpcfParamValidator.CheckIsNotNull(thirdPartyList, "thirdPartyList");
            mThirdPartyList = thirdPartyList;
        }

        /// <summary>
        /// Returns the live backing list; after AddAll it is a different object.
        /// </summary>
        public IList<T> ToSpecific()
        {
            return mThirdPartyList;
        }

        public override void Add(int index, T obj)
        {
            try
            {
                mThirdPartyList.Insert(index, obj);
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
            catch (NotSupportedException nse)
            {
                throw new SpcfUnsupportedOperationException(nse);
            }
        }

        /// <summary>
        /// Elements are added to a copy that replaces the backing list only when all went in, so
        /// a failure leaves this list unchanged.
        /// </summary>
        public override bool AddAll(SpcfCollection<T> collection)
        {
            bool rv = false;
            SpcfParamValidator.CheckIsNotNull(collection, "collection");
            try
            {
                SpcfArrayListImpl<T> clone = (SpcfArrayListImpl<T>)Clone();
                ISpcfIterator<T> listItr = collection.Iterator;
                SpcfParamValidator.CheckIsNotNull(listItr, "list iterator");
                while (listItr.HasNext())
                {
                    if (clone.Add(listItr.Next())) rv = true;
                }
                mThirdPartyList = clone.ToSpecific();
            }
            catch (NotSupportedException nse)
            {
                throw new SpcfUnsupportedOperationException(nse);
            }
            catch (NullReferenceException nre)
            {
                throw new SpcfNullPointerException(nre);
            }
            return rv;
        }

        /// <summary>
        /// A shallow copy through the backing list's own Clone, found by reflection.
        /// </summary>
        public override SpcfArrayList<T> Clone()
        {
            IList<T> clone;
            try
            {
                clone = (IList<T>)mThirdPartyList.GetType().InvokeMember("Clone",
                        BindingFlags.InvokeMethod, null, mThirdPartyList, new object[0]);
            }
            catch (MissingMethodException mme)
            {
                throw new SpcfUnsupportedOperationException(mme);
            }
            catch (TargetException te)
            {
                throw new SpcfUnsupportedOperationException(te);
            }
            catch (AmbiguousMatchException ame)
            {
                throw new SpcfUnsupportedOperationException(ame);
            }
            catch (InvalidCastException cce)
            {
                throw new SpcfClassCastException(cce);
            }
            return new SpcfArrayListImpl<T>(clone);
        }

        public override T GetItem(int index)
        {
            try
            {
                return mThirdPartyList[index];
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
        }

        public override bool Contains(T obj)
        {
            return mThirdPartyList.Contains(obj);
        }

        public override int IndexOf(T obj)
        {
            return mThirdPartyList.IndexOf(obj);
        }

        public override void RemoveAt(int index)
        {
            try
            {
                mThirdPartyList.RemoveAt(index);
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
        }

        public override void SetItem(int index, T obj)
        {
            try
            {
                mThirdPartyList[index] = obj;
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
        }

        public override bool Add(T obj)
        {
            int sizeBefore = mThirdPartyList.Count;
            mThirdPartyList.Add(obj);
            return mThirdPartyList.Count > sizeBefore;
        }

        public override void Clear()
        {
            mThirdPartyList.Clear();
        }

        public override bool Remove(T obj)
        {
            return mThirdPartyList.Remove(obj);
        }

        public override int Size
        {
            get { return mThirdPartyList.Count; }
        }

        public override ISpcfIterator<T> Iterator
        {
            // Reads the live list, so changing it while iterating makes the iterator throw.
            get { return new SpcfIteratorImpl<T>(mThirdPartyList.GetEnumerator()); }
        }

        public override Object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray<T>(this);
        }

        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray<E, T>(a, this);
        }
    }
}
