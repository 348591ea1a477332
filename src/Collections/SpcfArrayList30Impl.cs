using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability;
using System.Reflection;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// This class gives the third party array list generic a Portability interface.
    /// 
    /// The purpose of this class is to behave as expected to other 
    /// portability Spc ArrayList classes, but to actually do the real work using the third party list library.
    /// 
    /// The use of a third party collection gives us greater independence from any single third 
    /// party library, and gives us the potential to use different third party libraries that are available
    /// here or in the future. However, the main benefit of this class, is the wrapper layer this
    /// class provides for prediciable, and standardized behavior.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class SpcfArrayList30Impl<T> : SpcfArrayList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the SpcfArrayListImpl<T> class 
        /// that is empty and has the initial capacity specified in initialCapacity.
        /// </summary>
        /// <param name="initialCapacity"></param>
        public SpcfArrayList30Impl(int initialCapacity)
        {
            // A negative capacity makes List throw ArgumentOutOfRangeException, which is rethrown
            // as the portable illegal-argument exception.
            try
            {
                mThirdPartyList = new SpcfInternalListImpl<T>(initialCapacity);
            }
            catch (ArgumentOutOfRangeException aore)
            {
                throw new SpcfIllegalArgumentException(aore);
            }
        }

        /// <summary>
        /// Initializes a new instance of the SpcfArrayListImpl<T> class 
        /// that is empty and has the default initial capacity.
        /// </summary>
        public SpcfArrayList30Impl()
        {
            // The backing list is the internal subclass, so Clone found by reflection always has a
            // Clone method to call.
            mThirdPartyList = new SpcfInternalListImpl<T>(10);
        }

        /// <summary>
        /// Constructor for use when Platform is known to provide un-cloneable lists (i.e. non-serializable in .Net parlance).
        /// 
        /// Platform dependent members will be called to clone the supplied (empty) list.  Subsequent functions 
        /// such as AddAll() will replace the underlying list with a new one, breaking interdependency with
        /// other operations on the same underlying list.
        /// </summary>
        /// <param name="thirdPartyList"></param>
        public SpcfArrayList30Impl(IList<T> thirdPartyList)
        {
            // The list is adopted by reference. Changes made to it directly raise no
            // CollectionChanged or PropertyChanged events.
            SpcfParamValidator.CheckIsNotNull(thirdPartyList, "thirdPartyList");
            this.mThirdPartyList = thirdPartyList;
        }

        /// <summary>
        /// Converts this wrapper object into the platform specific object.
        /// ToSpecific assumes that the caller is a friendly member of this namespace
        /// and is returning (unsafe) knowledge of the underlying type of this component.  
        /// 
        /// Unlike PortabilitySpcfIterator.ToSpecific() in SpcfIterator, this call is a function due to
        /// unique parameter constructor order (i.e. before mThirdPartyList is set).
        /// </summary>
        /// <returns></returns>
        public IList<T> ToSpecific()
        {
            // Returns the live backing list, not a copy. After AddAll, this is a different object
            // from the one returned earlier.
            return mThirdPartyList;
        }

        /// <summary>
        /// Converts this wrapper object into the platform specific object.
        /// ToSpecific assumes that the caller is a friendly member of this namespace
        /// and is returning (unsafe) knowledge of the underlying type of this component.  
        /// </summary>
        /// <returns></returns>
        public IList<T> Specific
        {
            get
            {
                return mThirdPartyList;
            }
        }


        #region INotify stuff here
        /// <summary>
        /// Third party collection that backs SpcfArrayList.
        /// </summary>
        protected IList<T> mThirdPartyList;


        /// <summary>
        /// The text passed in only describes the change; it is not a property name.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        /// <summary>
        /// Inserts the specified element at the specified position in the list.
        /// </summary>
        /// <param name="index">position to add into</param>
        /// <param name="obj">object to add</param>
        public override void Add(int index, T obj)
        {
            try
            {
                // Notifications come after the insert, so an insert that fails raises no event.
                mThirdPartyList.Insert(index, obj);
                if (CollectionChanged != null)
                {
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, obj, index));
                }
                NotifyPropertyChanged("The position " + index + " is replaced.");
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
        /// Appends all of the elements in the specified Collection to the end of this list, 
        /// in the order that they are returned by the specified Collection's Iterator.
        /// </summary>
        /// <param name="collection">list whose elements are to be added to this list </param>
        /// <returns></returns>
        public override bool AddAll(SpcfCollection<T> collection)
        {
            bool rv = false;

            SpcfParamValidator.CheckIsNotNull(collection, "collection");

            try
            {
                // Elements are added to a copy, and the copy is swapped in only after every
                // element succeeded. An exception midway therefore leaves this list unchanged.
                SpcfArrayListImpl<T> clone = (SpcfArrayListImpl<T>)Clone();
                ISpcfIterator<T> listItr = collection.Iterator;
                // The iterator is checked as well, because a collection may return a null one.
                SpcfParamValidator.CheckIsNotNull(listItr, "list iterator");
                while (listItr.HasNext())
                {
                    if (clone.Add(listItr.Next())) rv = true;
                }
                // From here on the backing list is a new object, so references taken earlier
                // through ToSpecific or Specific no longer see changes.
                mThirdPartyList = clone.ToSpecific();

                if (CollectionChanged != null)
                {
                    // A single Add event carries the whole source collection, not each element in
                    // turn.
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, collection));
                }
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
        /// Creates a shallow copy of this collection. 
        /// That is, this method will create a new Collection that 
        /// adheres to the same behavior as the original, but is a different
        /// reference. Changes to this collection or the cloned collection will 
        /// not affect each other.
        /// 
        /// Currently, clone is implemented using a third party clone operation, which
        /// creates a shadow copy in third party code.
        /// </summary>
        /// <returns>a shallow copy of this collection</returns>
        public override SpcfArrayList<T> Clone()
        {
            IList<T> clone;

            try
            {
                // Clone is found by reflection on the backing list's runtime type. Lists without a
                // public parameterless Clone end up as unsupported-operation errors.
                clone = (IList<T>)mThirdPartyList.GetType().InvokeMember("Clone",
                        BindingFlags.InvokeMethod, null, mThirdPartyList, new object[0]);
            }
            catch (MissingMethodException ame)
            {
                throw new SpcfUnsupportedOperationException(ame);
            }
            catch (System.Reflection.TargetException te)
            {
                throw new SpcfUnsupportedOperationException(te);
            }
            catch (System.Reflection.AmbiguousMatchException ame)
            {
                throw new SpcfUnsupportedOperationException(ame);
            }
            catch (InvalidCastException cce)
            {
                throw new SpcfClassCastException(cce);
            }
            // The result has its own backing list, so adding to it or removing from it does not
            // touch this list.
            return new SpcfArrayListImpl<T>(clone);
        }

        /// <summary>
        /// Returns the element at the specified location in this list.
        /// </summary>
        /// <param name="index">of element to return</param>
        /// <returns>the element at the specified position in this list </returns>
        public override T GetItem(int index)
        {
            T rv = default(T);
            try
            {
                // An index that is negative or not below Count makes the list throw, and this is
                // rethrown as the portable index exception.
                rv = mThirdPartyList[index];
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
            return rv;
        }

        /// <summary>
        /// Returns true if this collection contains the specified element.
        /// This method uses .equals().
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Contains(T obj)
        {
            return mThirdPartyList.Contains(obj);
        }

        /// <summary>
        /// Returns the index in this collection of the first occurrence of 
        /// the specified element, or  -1 if this list does not contain this element.
        /// 
        /// Uses .equals() operation.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override int IndexOf(T obj)
        {
            return mThirdPartyList.IndexOf(obj);
        }

        /// <summary>
        /// Removes the element at the specified position in this collection.
        /// Shifts any subsequent elements to the left (subtracts one from their indices).
        /// </summary>
        /// <param name="index">the index of the element to remove </param>
        public override void RemoveAt(int index)
        {
            try
            {
                // The element is read before it is removed so that the event can report it. A bad
                // index throws here, before anything changes.
                Object elementRemoved = mThirdPartyList[index];
                mThirdPartyList.RemoveAt(index);
                if (CollectionChanged != null)
                {
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, elementRemoved, index));
                }
                NotifyPropertyChanged("The old element at position " + index + " is removed.");
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
        }

        /// <summary>
        /// Replaces the element at the specified position in the list with the 
        /// specified element.
        /// </summary>
        /// <param name="index">index of element to set</param>
        /// <param name="obj">new element at the specified position in the list </param>
        /// <returns></returns>
        public override void SetItem(int index, T obj)
        {
            try
            {
                // The old element is captured first because the Replace event reports both the new
                // element and the old one.
                Object oldElement = mThirdPartyList[index];
                mThirdPartyList[index] = obj;
                if (CollectionChanged != null)
                {
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, obj, oldElement));
                }
                NotifyPropertyChanged("The position " + index + " is replaced by " + (obj != null ? obj.ToString() : "null") + ".");
            }
            catch (ArgumentOutOfRangeException ioobe)
            {
                throw new SpcfIndexOutOfBoundsException(ioobe);
            }
        }

        /// <summary>
        /// Appends the specified element to the end of this object,
        ///    increasing its size by one.
        /// </summary>
        /// <param name="obj">the object to be added</param>
        /// <returns>true if this Collection's size was increased as a result
        ///     of this call, false if this Collection does not allow duplicates and 
        ///     the supplied object was already a member</returns>
        public override bool Add(T obj)
        {
            bool rc = false;
            // The return value comes from the count changing. The list always grows on Add, so
            // this returns true.
            int sizeBefore = mThirdPartyList.Count;
            mThirdPartyList.Add(obj);
            rc = (mThirdPartyList.Count > sizeBefore);

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, obj));
            }

            NotifyPropertyChanged("An object is added.");
            return rc;
        }

        /// <summary> Removes all elements from the collection. This Size is guaranteed
        /// to be 0 after this operation completes.
        /// </summary>
        public override void Clear()
        {
            mThirdPartyList.Clear();

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            NotifyPropertyChanged("The collection is cleared.");
        }

        /// <summary>
        /// Removes the specified element from the collection, if its present.
        /// </summary>
        /// <param name="obj">object to remove from this collection</param>
        /// <returns></returns>
        public override bool Remove(T obj)
        {
            // The index is taken before Remove, because the element is gone afterwards. An absent
            // element removes nothing and raises no event.
            int elementIndex = mThirdPartyList.IndexOf(obj);
            bool rc = mThirdPartyList.Remove(obj);
            if (!rc)
                return rc;

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, obj, elementIndex));
            }

            // ToString would throw on a null element, so null gets its own message text.
            if (obj != null) 
            { NotifyPropertyChanged("The element " + obj.ToString() + " is removed."); }
            else 
            { NotifyPropertyChanged("The element null is removed."); } 

            return rc;
        }

        /// <summary>
        /// Returns the number of elements in this collection. If this collection contains more 
        /// than Integer.MAX_VALUE elements, returns Integer.MAX_VALUE.
        /// </summary>
        /// <returns></returns>
        public override int Size
        {
            get { return mThirdPartyList.Count; }
        }

        /// <summary>
        /// Create an iterator for the underlying collection
        /// </summary>
        /// <returns></returns>
        public override ISpcfIterator<T> Iterator
        {
            // The iterator reads the live backing list, so changing the list while iterating makes
            // it throw.
            get { return new SpcfIteratorImpl<T>(mThirdPartyList.GetEnumerator()); }
        }

        /// <summary>
        /// Returns an array containing all of the elements in this collection in the correct order.
        /// </summary>
        /// <returns>an Object array containing all of the elements in this collection</returns>
        public override Object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray<T>(this);
        }

        /// <summary>
        /// Returns an array containing all of the elements in this collection in the 
        /// correct order; the runtime type of the returned array is that of the specified
        /// array. 
        /// </summary>
        /// <param name="a">the array into which the elements of this collection are to be stored</param>
        /// <returns>an Object array containing all of the elements in this collection</returns>
        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray<E, T>(a, this);
        }

        /// <summary>
        /// To disable immutable methods we needed a version inside this class to be able to declare
        //// visible/invisible.
        /// </summary>
        /// <typeparam name="S"></typeparam>
        [Serializable]
        internal class SpcfInternalListImpl<S> : List<S>, ICloneable
        {
            /// <summary>
            /// A list that holds a single null reference element is rejected before searching.
            /// </summary>
            void CheckAndThrowForOneItemNullCompare()
            {
                if (this.Count == 1)
                {
                    if (!typeof(S).IsValueType)
                    {
                        if (this[0] == null)
                        {
                            throw new SpcfUnsupportedOperationException("Null compare is not supported in portable sort/searching collection methods.");
                        }
                    }
                }
            }

            internal SpcfInternalListImpl() {}

            internal SpcfInternalListImpl(int initialCapacity) : base(initialCapacity) { }
            
            internal SpcfInternalListImpl(IEnumerable<S> e) : base(e) { }

            public int BinarySearch(S item)
            {
                CheckAndThrowForOneItemNullCompare();
                // The decorator applies the portable null-comparison rules during the search.
                return BinarySearch(item, new SpcfNullCheckComparatorDecorator<S>());
            }

            public void Sort()
            {
                Sort(new SpcfNullCheckComparatorDecorator<S>());
            }

            public Object Clone()
            {
                // The copy holds the same element references, which keeps it shallow, and is
                // itself an SpcfInternalListImpl, so it can be cloned again through reflection.
                return new SpcfInternalListImpl<S>(this);
            }
        }
    }
}
