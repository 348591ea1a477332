using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	/// <summary>
	/// Briefly, this class contains some handy functions that might be useful while converting a collection to an array. This is consumed by various
	/// Collection classes like ArrayList, HashTable, etc in this package and is not meant as a public API.
	/// 
	/// This may not be a very well designed code but it actually saves a lot of repeatetive code and some convenince too.      
	/// </summary>
	public static class SpcfToArrayImpl
	{
		/// <summary>
		/// The buffer length comes from Size, and the loop fills one slot per enumerated element.
		/// </summary>
		public static object[] ToArray(SpcfCollection<object> c)
		{
			SpcfParamValidator.CheckIsNotNull(c, "Collection Argument");
			object[] buffer = null;
			if (c.Size == 0)
			{
				// An empty collection always gets a fresh zero-length array.
				return new object[0];
			}
			buffer = new object[c.Size];
			int i = 0;
			foreach (object o in c)
			{
				buffer[i++] = o;
			}
			return buffer;
		}
		
		/// <summary>
		/// The array a is filled in place when it is long enough; otherwise a new array of a's
		/// runtime element type is returned.
		/// </summary>
		public static E[] ToArray<E>(E[] a, SpcfCollection<object> c)
		{
			SpcfParamValidator.CheckIsNotNull(a, "Array Argument");
			SpcfParamValidator.CheckIsNotNull(c, "Collection Argument");
			E[] buf = InitializeArray(a, c.Size);
			if (buf.Length == 0) return buf; // In this case, this is emptyarray.
		    int i = 0;
			foreach (object o in c)
			{
				// This cast might fail if the Destination's type is not same as that of Source's type.
				// If it is not same we rely on the cast to fail and we throw an exception.
				// May be an overhead but safer.
				object k = o;
				E e = default(E);
				try
				{
					// Unboxing needs the exact type. For example, a boxed int cast to long throws,
					// and that ends up as an SpcfClassCastException.
					e = (E) k;
				}
				catch (Exception ex)
				{
					throw new SpcfClassCastException("Collection element type not convertable to fixed element type.", ex);
				}
				buf[i++] = e;
			}
			return buf;
		}
		
		public static object[] ToArray<T>(SpcfCollection<T> c)
		{
			SpcfParamValidator.CheckIsNotNull(c, "Collection Argument");
			object[] buffer = null;
			if (c.Size == 0)
			{
				return new object[0];
			}			
			buffer = new object[c.Size];
			int i = 0;
		    foreach(T o in c)
			{
				buffer[i++] = o;
			}
		   return buffer;
		}
		
		/// <summary>
		/// Same contract as the object overload: a is reused when it is large enough, otherwise a
		/// new array of a's runtime element type is returned.
		/// </summary>
		public static E[] ToArray<E, T>(E[] a, SpcfCollection<T> c)
		{
			SpcfParamValidator.CheckIsNotNull(a, "Array Argument");
			SpcfParamValidator.CheckIsNotNull(c, "Collection Argument");
			E[] buf = InitializeArray(a, c.Size);
			if (buf.Length == 0) return buf; // In this case, this is emptyarray.
		    int i = 0;
		    foreach (T o in c)
			{
				// This cast might fail if the Destination's type is not same as that of Source's type.
				// If it is not same we rely on the cast to fail and we throw an exception.
				// May be an overhead but safer.
				object k = o;
				E e = default(E);
				try
				{
					e = (E) k;
				}
				catch (Exception ex)
				{
					throw new SpcfClassCastException("Collection element type not convertable to fixed element type.", ex);
				}
				buf[i++] = e;
			}
			return buf;
		}

		/*
		 * This function initializes the array that need to be returned to the application on a call to ToArray(E[] a);
		 * 
		 */
		private static E[] InitializeArray<E>(E[] a, int requestedSize)
		{
			E[] buffer = a;
			// For an empty collection, a itself is returned with all of its entries cleared.
			if (requestedSize == 0)
			{
				if (buffer.Length > 0) // non-empty array.
				{
					System.Array.Clear(buffer, 0, buffer.Length);// Clear all entries.
				}
				return buffer;
			}
			// With a.Length 2 and a size of 5, a new array of length 5 is made. With a.Length 5
			// and a size of 3, a is reused, slots 0..2 are filled and slots 3..4 stay at their
			// default value.
			if (buffer.Length < requestedSize)
			{ // get a new buffer of bigger size
			    // As we've done handling about requestedSize == 0 prior to this, it is guaranteed not to be 0.
			    buffer = (E[]) Array.CreateInstance(a.GetType().GetElementType(), requestedSize);
			}
			else
			{ // clear all other elements
				System.Array.Clear(buffer, 0, buffer.Length);
			}
		    return buffer;
		}
	}
}
