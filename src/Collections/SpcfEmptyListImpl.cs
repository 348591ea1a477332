/*
 * Supplies one shared empty list per element type T, whose array conversions are handed to
 * SpcfToArrayImpl and whose iterator never has an element.
 */
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using System;
namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    [Serializable]
    internal class SpcfEmptyListImpl<T> : SpcfEmptyList<T>
    {
        public static SpcfEmptyList<T> Instance
        {
            get { return emptyList; }
        }

        /// <summary>
        /// Created when the type is initialized, so every caller of Instance for the same T gets
        /// this same object.
        /// </summary>
        private static readonly SpcfEmptyList<T> emptyList = new SpcfEmptyListImpl<T>();

        public SpcfEmptyListImpl()
        {
        }


        public override object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray(this);
        }

        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray(a, this);
        }

        public override ISpcfIterator<T> Iterator
        {
            get { return new SpcfEmptyIteratorImpl<T>(); }
        }
    }
}
