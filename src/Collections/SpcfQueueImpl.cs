/*
 * Adapts a System.Collections.Generic.Queue<T> to the SpcfQueue contract by forwarding calls to
 * the inner queue it owns. Remove deletes one element by rotating that queue in place, and array
 * conversion is handed to SpcfToArrayImpl.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	/// <summary>
	/// .Net runtime implementation for SpcfQueue. Used the Queue class from <c>System.Collections.Generic</c> namespace 
	/// </summary>
    [Serializable]
	internal class SpcfQueueImpl<T> : SpcfQueue <T>
	{
		protected System.Collections.Generic.Queue<T> mThirdPartyQueue;
		
		public SpcfQueueImpl()
		{
			mThirdPartyQueue = new System.Collections.Generic.Queue<T>();
		}
		
		/// <summary>
		/// Any exception from the inner queue is swallowed and reported as false rather than
		/// thrown.
		/// </summary>
		public override bool Enqueue(T o) 
		{
			try
			{
				mThirdPartyQueue.Enqueue(o);
				return true;	
			}
			catch (Exception)
			{
				return false;
			}
		}	
		
		public override T Dequeue() 
		{ 
			return mThirdPartyQueue.Dequeue();
		}
				
		public override T Peek()  { return mThirdPartyQueue.Peek();}
				
		public override bool Contains(T obj) { return mThirdPartyQueue.Contains(obj);}
		
		/// <summary>
		/// Deletes only the first element that object.Equals matches. It dequeues each of the
		/// original elements once and re-enqueues all but that one, so the rest keep their order:
		/// A,B,A with obj A ends as B,A. Size is read before the loop because Count shifts while
		/// items move.
		/// </summary>
		public override bool Remove(T obj) 
		{ 
			bool found = false;
			int size = mThirdPartyQueue.Count;			
			if (Contains(obj))
			{
				for (int index = 0; index < size; index++)
				{
					T fetchedObj = mThirdPartyQueue.Dequeue();
					if (!object.Equals(fetchedObj, obj) || found)
					{
						mThirdPartyQueue.Enqueue(fetchedObj);
					}
					else 
					{
						found = true;
					}
				}
			}
			return found;
		}
		
		public override object[] ToArray()
		{
			return SpcfToArrayImpl.ToArray(this);
		}

		public override E[] ToArray<E>(E[] a)
        {
             return SpcfToArrayImpl.ToArray(a, this);
        }
		
	    public override int Size
		{
			get{ return mThirdPartyQueue.Count;}
		}
		
		public override ISpcfIterator<T> Iterator 
		{
			get
			{
				return new SpcfIteratorImpl<T>(mThirdPartyQueue.GetEnumerator());
			}
		}
		
        public override int GetHashCode()
        {
			return mThirdPartyQueue.GetHashCode();
        }
		
		/// <summary>
		/// Hands out the inner queue itself, so changes made through it show up in this wrapper.
		/// </summary>
		public System.Collections.Generic.Queue<T> ToSpecific()
		{
			return mThirdPartyQueue;
		}
	}
}
