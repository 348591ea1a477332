using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	
/// <summary>   A synchronised version of SpcfArrayListImpl. </summary>
/// <seealso cref = "Intuit.Spc.Foundations.Portability.SpcfArrayList"/>
	public class SpcfSynchronizedArrayListImpl : SpcfArrayList, System.ICloneable
	{
        /// <summary>
        /// All calls are forwarded to this list while holding mMutex.
        /// </summary>
        private SpcfArrayList mPortableList;

        /// <summary>
        /// Lock object shared by every member. Passing the same object to several wrappers makes
        /// them exclude each other.
        /// </summary>
        private object mMutex;

/// <summary>   Initializes the synchronized array list. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException");"> 
/// Throws SpcfNullPointerException if portableList is null. </exception>
/// <param name="portableList"> The portable list to synchronize. </param>
		public SpcfSynchronizedArrayListImpl(SpcfArrayList portableList)
		    : this(portableList, null)
		{
		}

/// <summary>   Constructor. </summary>
/// <param name="portableList"> The portable list to synchronize. </param>
/// <param name="mutex">        object to synchronize on. </param>
		public SpcfSynchronizedArrayListImpl(SpcfArrayList portableList,
		                                     object mutex)
		{
            // Rejected here because every later member dereferences mPortableList without checking
            // it.
            if (portableList == null)
                throw new SpcfNullPointerException("portableList cannot be null");

            // Without a caller-supplied mutex the wrapper locks on itself, so outside code can
            // join its critical sections with lock on the wrapper.
            if (mutex == null)
                mMutex = this;
            else
                mMutex = mutex;

		    mPortableList = portableList;
		}

/// <summary>   Adds an Object at a specific location in the ArrayList. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfIndexOutOfBoundsException");"> has more 
/// information about this exception. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the ArrayList is backed by an object that doesn't support this method. </exception>
/// <param name="index"> The index at which to add the Object. </param>
/// <param name="obj">   The Object to add. </param>
		public override void Add(int index, Object obj)
		{
		    lock (mMutex)
		    {
		        mPortableList.Add(index, obj);
		    }
		}
	
/// <summary>   Returns a copy of this ArrayList. </summary>
/// <remarks>   Copy is considered to be shallow. This means that the parent Objects will be cloned, 
/// but the other objects in the list will not. Each object should implement the ICloneable 
/// interface. </remarks>
/// <returns>   Clone of this object. </returns>
		public override Object Clone()
		{
		    lock (mMutex)
		    {
		        // The copy is made under the lock so it sees a consistent list.
		        SpcfArrayList list =
		            (SpcfArrayList) mPortableList.Clone();
		        // The clone gets its own lock (itself) and does not share the original's mutex.
		        return new SpcfSynchronizedArrayListImpl(list);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfIndexOutOfBoundsException">"> Thrown if the 
/// specified index is outside of the range of items in the list. </exception>
/// <param name="index">    An index. </param>
/// <returns>   The object located at the specified index. </returns>
		public override Object GetItem(int index)
		{
		    lock (mMutex)
		    {
		        return mPortableList.GetItem(index);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the object to search for is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of the specified object prevent it from being compared 
/// to the objects in the ArrayList. </exception>
/// <param name="obj">  The object to look for. </param>
/// <returns>   True if this ArrayList contains the specified object. </returns>
		public override bool Contains(Object obj)
		{
		    lock (mMutex)
		    {
		        return mPortableList.Contains(obj);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the object to search for is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException">"> Thrown if type of the 
/// specified object prevent it from being compared to the objects in the ArrayList. </exception>
/// <param name="obj">  The object to look for. </param>
/// <returns>   The index of the object in the ArrayList or -1 if the object is not found. </returns>
		public override int IndexOf(Object obj)
		{
		    lock (mMutex)
		    {
		        return mPortableList.IndexOf(obj);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfIndexOutOfBoundsException">"> Thrown if the 
/// specified index is outside of the range of items in the list. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// ArrayList is backed by an object that doesn't support this method. </exception>
/// <param name="index">    The index of the object to remove. </param>
		public override void Remove(int index)
		{
		    lock (mMutex)
		    {
		        mPortableList.Remove(index);
		    }
		}
	
/// <exception cref = "Intuit.Spc.Portability.SpcfNotSupportedException"> Thrown if searching is not 
/// supported. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if type of the 
/// specified object prevent it from being compared to the objects in the ArrayList. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if the 
/// Iteratee is not of the correct type for this ArrayList's Searcher, or the Searcher's 
/// ValidateIteratee() method fails.  Search by index cannot be used if elements have already been 
/// removed from the ArrayList. </exception>
/// <param name="obj">  The object to search for. </param>
/// <returns>   The index at which an object has been found or -1 if the object was not found. Index
///     is zero-based. </returns>
		public override int Search(Object obj)
		{
		    lock (mMutex)
		    {
                return mPortableList.Search(obj); 
            }
		}

/// <summary>   Sets an object in the Array List. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfIndexOutOfBoundsException">"> Thrown if the 
/// specified index is outside of the range of items in the list. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// ArrayList is backed by an object that doesn't support this method. </exception>
/// <param name="index">    The index to set object at. </param>
/// <param name="obj">      The object to set. </param>
		public override void SetItem(int index, Object obj)
		{
		    lock (mMutex)
		    {
		        mPortableList.SetItem(index, obj);
		    }
		}

/// <summary>   Sorts the objects in the Array List. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfNotSupportedException"> Thrown if sorting is not 
/// supported. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if type of the 
/// specified object prevent it from being compared to the objects in the Array List. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalStateException"> Thrown if the ArrayList's 
/// Sorter's ValidateIteratee() method fails. </exception>
		public override void Sort()
		{
		    lock (mMutex)
		    {
		        mPortableList.Sort();
		    }   
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the object to add is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException"> 
/// Thrown if the object is not of the correct type to add to this collection. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the object cannot be added to this collection. </exception>
/// <param name="obj">  The object to add. </param>
/// <returns>   True if the collection changed. </returns>
		public override bool Add(Object obj)
		{
		    lock (mMutex)
		    {
		        return mPortableList.Add(obj);
		    } 
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// collection does not support this method. </exception>
/// <param name="collection">   Collection of objects to add to this collection. </param>
/// <returns>   True if the collection changed. </returns>
		public override bool AddAll(SpcfCollection collection)
		{
		    lock (mMutex)
		    {
		        return mPortableList.AddAll(collection);
		    } 
		}
	
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// collection does not support this method. </exception>
		public override void Clear()
		{
		    lock (mMutex)
		    {
		        mPortableList.Clear();
		    } 
		}
		
/// <summary>   Returns whether or not this collection is synchronized. </summary>
/// <returns>   True if this collection is synchronized. </returns>
		public override bool IsSynchronized()
		{
            // Constant: this wrapper always reports itself synchronized, whatever the wrapped list
            // reports.
            return true;
		}
	
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the object to remove is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of the specified object prevent it from being compared 
/// to the objects in the collection. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// collection does not support this method. </exception>
/// <param name="obj">  The object to remove. </param>
		public override void Remove(Object obj)
		{
		    lock (mMutex)
		    {
		        mPortableList.Remove(obj);
		    } 
		}

/// <value> The number of items in this ArrayList. </value>
		public override int Size
		{
			get
			{
			    lock (mMutex)
			    {
			        return mPortableList.Size;
			    }
			}
		}

///<summary>   An iterator for the object collection. Provides for safe traversal of
/// an object collection without having to worry about concurrently updating objects.</summary>
		public override ISpcfIterator Iterator
		{
			get
			{
				// Not locked: the iterator is obtained and then used without mMutex, so callers
				// who walk it while others write have to lock the same mutex themselves.
				return mPortableList.Iterator;
			}
		}

/// <value> Search strategy to use for this ArrayList. </value>
		public override ISpcfSearchStrategy SearchStrategy
		{
			set
			{
			    lock (mMutex)
			    {
			    	// Sets the strategy on this wrapper's base and on mPortableList, which keeps
			    	// its own strategies for Search and Sort.
			    	base.SearchStrategy = value;
			    	mPortableList.SearchStrategy = value;
                }
			}
		}

/// <value> Sort strategy to use for this ArrayList. </value>
		public override ISpcfSortStrategy SortStrategy
		{
			set
			{
			    lock (mMutex)
			    {
			        // Same as SearchStrategy: the wrapped list gets the sort strategy too.
			        base.SortStrategy = value;
			        mPortableList.SortStrategy = value;
                }
			}
		}
	}
}
