using System;
using System.Collections;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
/// <summary>   Implementation class for converting between the default third-party iterator and an Intuit 
/// portable iterator. </summary>
	public class SpcfIteratorImpl : ISpcfIterator, System.Collections.IEnumerator
	{
/// <summary>   A third-party iterator. </summary>
		protected System.Collections.IEnumerator mThirdPartyIterator;


		/// <summary>
		/// Holds the look-ahead result: the adapter advances the wrapped enumerator one step ahead
		/// so HasNext can answer without moving it.
		/// </summary>
		private bool mHasNextElement = false;
	
/// <summary>   Initializes the default iterator. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if thirdPartyIterator is null. </exception>
/// <param name="thirdPartyIterator">   The third-party (default) iterator.. </param>
		public SpcfIteratorImpl(System.Collections.IEnumerator thirdPartyIterator)
		{
			if (thirdPartyIterator == null)
			throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException("thirdPartyIterator cannot be null");

			mThirdPartyIterator = thirdPartyIterator;

			try
			{
				// Primes the enumerator so Current already points at the first element. A
				// collection changed under it is reported as in Next; other failures pass through.
				mHasNextElement = mThirdPartyIterator.MoveNext();
			}
			catch (System.InvalidOperationException invalidOperationEx)
			{
				throw new SpcfConcurrentModificationException(invalidOperationEx);
			}
		}

/// <summary>   Gets the embedded third-party (default) iterator. </summary>
/// <returns>   The embedded third-party (default) iterator. </returns>
		public System.Collections.IEnumerator ToSpecific()
		{
			// Reset puts the returned enumerator before its first element, so the caller starts
			// over and the look-ahead state kept here no longer matches it. Enumerators that do
			// not support Reset throw from this call.
			mThirdPartyIterator.Reset();
			return mThirdPartyIterator;
		}
	#region ISpcfIterator Members

/// <summary>   Returns true if this iterator has more elements. </summary>
/// <returns>   True if this iterator has more elements. </returns>
		public bool HasNext()
		{
			// Never touches the enumerator, so repeated calls give the same answer until Next is
			// called.
			return mHasNextElement;
		}

/// <exception cref = "Intuit.Spc.Portability.Collections.SpcfConcurrentModificationException">
/// Thrown if the underlying collection is modified. </exception>
/// <exception cref = "Intuit.Spc.Portability.Collections.SpcfNoSuchElementException">
/// Thrown if there are no more elements in the Iterator. </exception>
/// <returns>   The next object in the collection. </returns>
		public Object Next()
		{
		    Object returnObj = null;
			try
			{
				// Current is read before advancing because the constructor or the previous Next
				// already moved onto this element.
				returnObj = mThirdPartyIterator.Current;
			}
			catch(System.InvalidOperationException invalidOperationEx)
			{
				// Current throws InvalidOperationException when positioned before the start or
				// past the end, which is reported as no such element.
				throw new SpcfNoSuchElementException(invalidOperationEx);
			}
			try
			{
				// Advancing after the read keeps the one-step look-ahead. A standard enumerator
				// throws InvalidOperationException here once its collection has changed.
				mHasNextElement = mThirdPartyIterator.MoveNext();
			}
			catch (System.InvalidOperationException invalidOperationEx)
			{
				throw new SpcfConcurrentModificationException(invalidOperationEx);
			}

			return returnObj;
		}

	#endregion

	#region System.Collections.IEnumerator Members

/// <summary>   Gets the current. </summary>
/// <value> The current. </value>
		object System.Collections.IEnumerator.Current
		{
			get
			{
				// These explicit IEnumerator members pass straight through and bypass
				// mHasNextElement, so mixing them with HasNext and Next puts the two views out of
				// step.
				return mThirdPartyIterator.Current;
			}
		}

/// <summary>   Move next. </summary>
/// <returns>   true if it succeeds, false if it fails. </returns>
		bool System.Collections.IEnumerator.MoveNext()
		{
			return mThirdPartyIterator.MoveNext();
		}

/// <summary>   Resets this object. </summary>
		void System.Collections.IEnumerator.Reset()
		{
			mThirdPartyIterator.Reset();
		}

	#endregion
	}
}
