using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	
/// <summary>   Synchronized version of SpcfTreeSetImpl. </summary>
/// <seealso cref = "Intuit.Spc.Foundations.Portability.SpcfTreeSet"/>
	public class SpcfSynchronizedTreeSetImpl : SpcfTreeSet, System.ICloneable
	{
/// <summary>   An Red-Black Tree for the implementation, implements SpcfTreeSet. </summary>
        private SpcfTreeSet mPortableTreeSet;

//Object to synchronize on for concurrent management
        private object mMutex;

/// <summary>   Initializes the synchronized TreeSet implementation using SpcfTreeSet. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if portableTreeSet is null. </exception>
/// <param name="portableTreeSet">  The low-level Red-Black Tree structure to synchronize. </param>
        public SpcfSynchronizedTreeSetImpl(SpcfTreeSet portableTreeSet)
            : this(portableTreeSet, null)
		{
		}

/// <summary>   Constructor. </summary>
/// <param name="portableTreeSet">  The low-level Red-Black Tree structure to synchronize. </param>
/// <param name="mutex">            object to synchronize on. </param>
        public SpcfSynchronizedTreeSetImpl(SpcfTreeSet portableTreeSet,
                                           object mutex)
		{
            // Rejected here because every later member dereferences mPortableTreeSet without
            // checking it.
            if (portableTreeSet == null)
                throw new SpcfNullPointerException("portableTreeSet cannot be null");

            // Without a caller-supplied mutex the wrapper locks on itself, so outside code can
            // join its critical sections with lock on the wrapper.
            if (mutex == null)
                mMutex = this;
            else
                mMutex = mutex;

            mPortableTreeSet = portableTreeSet;
		}

/// <summary>   Returns a copy of this tree set. Shallow copy, meaning that clone 
/// will only be performed on the parent object and not on the objects being referred to. The 
/// objects being referred to should implement the ICloneable interface. </summary>
/// <returns>   Copy of this object. </returns>
        public override Object Clone()
		{
			lock(mMutex)
			{
				// The copy is made under the lock so it sees a consistent set.
				SpcfTreeSet setCopy = (SpcfTreeSet)mPortableTreeSet.Clone();
				// The clone gets its own lock (itself) and does not share the original's mutex.
				return new SpcfSynchronizedTreeSetImpl(setCopy);
			}
		}		
		
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if the class of obj is not the correct type to be compared to 
/// elements in this collection. </exception>
/// <param name="obj">  The object to look for. </param>
/// <returns>   True if this collection contains an object equal to obj. </returns>
        public override bool Contains(Object obj)
		{
			lock(mMutex)
			{
				return mPortableTreeSet.Contains(obj);
			}
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if the class of obj is not the correct type to be compared to 
/// elements in this collection. </exception>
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
			lock(mMutex)
			{
				return mPortableTreeSet.Add(obj);
			}
		}
		
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// collection does not support this method. </exception>
/// <param name="collection">   Collection of objects to add to this collection. </param>
/// <returns>   True if the collection changed. </returns>
        public override bool AddAll(SpcfCollection collection)
		{
			lock(mMutex)
			{
				return mPortableTreeSet.AddAll(collection);
			}
		}
	
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the collection does not support this method. </exception>
        public override void Clear()
		{
			lock(mMutex)
			{
				mPortableTreeSet.Clear();
			}
		}
		
/// <summary>   Returns whether or not this collection is synchronized. </summary>
/// <returns>   True if this collection is synchronized. </returns>
		public override bool IsSynchronized()
		{
            // Constant: always true, whatever the wrapped set reports.
            return true;
		}
	
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if the class of obj is not the correct type to be compared to 
/// elements in this collection. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the collection does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointer if the object to remove is null. </exception>
/// <param name="obj">  The object to remove. </param>
        public override void Remove(Object obj)
		{
			lock(mMutex)
			{
				mPortableTreeSet.Remove(obj);
			}
		}

/// <value> The number of objects in the collection. </value>
		public override int Size
		{
			get
			{
				lock(mMutex)
				{
					return mPortableTreeSet.Size;
				}
			}
		}
	
///<summary>   An iterator for the object collection. Provides for safe traversal of
/// an object collection without having to worry about concurrently updating objects.</summary>
		public override ISpcfIterator Iterator
		{
			get
			{
				// Not locked: the iterator is used outside mMutex, so callers have to lock the
				// same mutex themselves while iterating.
				return mPortableTreeSet.Iterator;
			}
		}
	}

}
