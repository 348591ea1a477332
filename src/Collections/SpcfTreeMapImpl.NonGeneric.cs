using System;
using System.Collections;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
/// <summary>   Red-Black Binary tree implementation of SpcfTreeMap, utilizing RBTree. </summary>
/// <seealso cref = "Intuit.Spc.Foundations.Portability.SpcfTreeMap"/>
	public class SpcfTreeMapImpl : SpcfTreeMap, System.ICloneable
	{
/// <summary>   An Red-Black Tree structure for the implementation, implements 
/// SpcfTreeSet. </summary>
		protected RBTree mThirdPartyTreeMap;

/// <summary>   Initializes a new sorted map with the default comparator, which is to call compartTo() 
/// on the key objects. The key objects must implement the IComparable interface. </summary>
		public SpcfTreeMapImpl()
		{
			mThirdPartyTreeMap = new RBTree();
		}

/// <summary>   Constructor. </summary>
/// <param name="c">    The object used to compare key objects. </param>
		public SpcfTreeMapImpl(ISpcfComparator c)
		{
			// The comparator is cast to IComparer, so a comparator that does not also implement
			// IComparer throws InvalidCastException here.
			mThirdPartyTreeMap = new RBTree((IComparer)c);
		}
		
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if thirdPartyTreeMap is null. </exception>
/// <param name="thirdPartyTreeMap">    The low-level Red-Black Binary tree structure to wrap. </param>
		public SpcfTreeMapImpl(RBTree thirdPartyTreeMap)
		{
			if(thirdPartyTreeMap == null)
				throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException("thirdPartyTreeMap cannot be null");
			mThirdPartyTreeMap = thirdPartyTreeMap;
		}
		
/// <summary>   Returns the low-level Red-Back Binary tree structure. </summary>
/// <returns>   The implementation TreeMap, RBTree. </returns>
		public RBTree ToSpecific()
		{
			// Hands out the live tree: changes made through it show up in this map.
			return mThirdPartyTreeMap;
		}
		
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the key is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the Map does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if class of key is a not the correct type to be added to this map. 
/// </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if class of val is a not the correct type to be added to this map. 
/// </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if some 
/// aspect of key or val prevents them from being added to this map. </exception>
/// <param name="key">  The key to associate val with. </param>
/// <param name="val">  The value to add to map. </param>
/// <returns>   The previous val if the key is already in the map. If the key is not in the map, 
///     returns null. </returns>
		public override Object Add(Object key, Object val)
		{
		    Object previousVal = null;

		    // Null keys are refused before the tree is touched.
		    if (key == null)
				throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException();

		    try
		    {
		        // Removing first makes Add replace the old value instead of failing on a duplicate
		        // key, and the removed value becomes the return value. If Add then throws, the old
		        // entry is already gone.
		        Object prevVal = mThirdPartyTreeMap.Remove(key);
                mThirdPartyTreeMap.Add(key, val);
		        return prevVal;
		    }
		    catch (System.NotSupportedException notSupportedEx)
		    {
		        throw new SpcfUnsupportedOperationException(notSupportedEx);
		    }
			catch(System.ArgumentException argEx)
			{
			    throw new SpcfIllegalArgumentException(argEx);
			}
		    catch (System.NullReferenceException nullRefEx)
		    {
		        throw new SpcfNullPointerException(nullRefEx);
		    }
		    catch (SpcfClassCastException classCastEx)
		    {
		        // Cast failures from comparing keys are reported as illegal arguments, not as
		        // class-cast errors.
		        throw new SpcfIllegalArgumentException(classCastEx);
		    }
		    catch (System.InvalidCastException invCastEx)
		    {
		        throw new SpcfIllegalArgumentException(invCastEx);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if map is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the Map does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Thrown if the map does not support null keys or values and the key or val are null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if class of key is a not the correct type to be added to this map. 
/// </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if class of val is a not the correct type to be added to this map. 
/// </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if some aspect 
/// of key or val prevents them from being added to this map. </exception>
/// <param name="map">  The map to add. </param>
		public override void AddAll(SpcfMap map)
		{
			if(map == null)
				throw new SpcfNullPointerException("map cannot be null");
			
			
			ICollection all = null;
			try
			{
				//Work on a copy so the current map stays unchanged if adding fails
				RBTree oldTreeMap = (RBTree)mThirdPartyTreeMap.Clone();
			
				SpcfCollection keyList = map.KeyList;
				SpcfCollection valueList = map.ValueList;
                // Keys and values are paired by position, so both lists have to come back in
                // matching order.
                if (keyList == null || valueList == null)
                    throw new SpcfNullPointerException("key or value list cannot be null");

                ISpcfIterator keyIter = keyList.Iterator;
                ISpcfIterator valueIter = valueList.Iterator;
                if (keyIter == null || valueIter == null)
                    throw new SpcfNullPointerException("key or value list iterator cannot be null");

                //Add each item in the map to our current map.
                Object key;
				// Stops at the shorter of the two iterators, so extra keys or values are ignored.
				while(keyIter.HasNext() && valueIter.HasNext())
				{
					key = keyIter.Next();
					// Same remove-then-add as Add, so a key that is already present takes the
					// incoming value.
					oldTreeMap.Remove(key);
					oldTreeMap.Add(key, valueIter.Next());
				}
				// Swapped in only after every pair succeeded. Any exception leaves the current
				// tree untouched.
				mThirdPartyTreeMap = oldTreeMap;
			}
            catch (System.NotSupportedException notSupportedEx)
            {
                throw new SpcfUnsupportedOperationException(notSupportedEx);
            }
            catch (System.NullReferenceException nullRefEx)
            {
                throw new SpcfNullPointerException(nullRefEx);
            }
			catch(System.ArgumentException argEx)
			{
				throw new SpcfIllegalArgumentException(argEx);
			}
			catch(SpcfClassCastException classCastEx)
			{
				throw new SpcfIllegalArgumentException(classCastEx);
			}
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the Map does not support this method. </exception>
		public override void Clear()
		{
			try
			{
				mThirdPartyTreeMap.Clear();
			}
		    catch (System.NotSupportedException notSupportedEx)
		    {
		        throw new SpcfUnsupportedOperationException(notSupportedEx);
		    }
		}
		
/// <summary>   Returns a copy of this map. This is a shallow copy, meaning that copies of the 
/// key/value pairs are done but not of the objects being referred to by the key/value pairs. Each 
/// object should implement the ICloneable interface. </summary>
/// <returns>   Copy of this object. </returns>
		public override Object Clone()
		{
			// A shallow tree copy: keys and values are shared with this map.
			RBTree mapCopy = (RBTree)mThirdPartyTreeMap.Clone();
			return new SpcfTreeMapImpl(mapCopy);
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is 
/// inappropriate for this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if key is null. </exception>
/// <param name="key">  Key to check for. </param>
/// <returns>   True if there is a mapping for key in this Map. </returns>
		public override bool ContainsKey(Object key)
		{
		    bool returnVal = false;

		    try
			{
			    // Thrown inside the try, but SpcfNullPointerException is not one of the caught
			    // types, so it reaches the caller unwrapped.
			    if (key == null)
			        throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException();
			    returnVal = mThirdPartyTreeMap.Contains(key);
			}
			catch (System.ArgumentException argEx)
			{
			    throw new SpcfIllegalArgumentException(argEx);
			}
			catch(System.InvalidCastException invCastEx)
			{
				throw new SpcfIllegalArgumentException(invCastEx);
			}
		    catch (SpcfClassCastException classCastEx)
		    {
		        throw new SpcfIllegalArgumentException(classCastEx);
		    }
		    catch (System.NullReferenceException nullRefEx)
		    {
		        throw new SpcfNullPointerException(nullRefEx);
		    }
			return returnVal;
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of val is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if val is 
/// inappropriate for this Map. </exception>
/// <param name="val">  The value to search for in this Map. </param>
/// <returns>   True if val is associated with a key in this map. </returns>
		public override bool ContainsValue(Object val)
		{
			try
			{
				ICollection valueSet = mThirdPartyTreeMap.ValueSet ();
				System.Collections.IEnumerator valueIter = valueSet.GetEnumerator();

				while(valueIter.MoveNext())
				{
					Object spcfElem = valueIter.Current;
					// Null is matched only by a null value; otherwise Equals is called on the
					// stored value, and null values are skipped.
					if(val == null)
					{
						if(spcfElem == null)
							return true;
					}
					else
						if(spcfElem == null)
						{
							continue;
						}
						else if(spcfElem.Equals(val))
							return true;
				}
				// An empty map returns false.
				return false;
			}
		    catch (System.ArgumentException argEx)
		    {
		        throw new SpcfIllegalArgumentException(argEx);
		    }
		    catch (System.InvalidOperationException invalidOpEx)
		    {
		        // The enumerator throws InvalidOperationException when the tree changes during the
		        // scan.
		        throw new SpcfConcurrentModificationException(invalidOpEx);
		    }
			catch(System.InvalidCastException invCastEx)
			{
				throw new SpcfIllegalArgumentException(invCastEx);
			}
		    catch (System.NullReferenceException nullRefEx)
		    {
		        throw new SpcfNullPointerException(nullRefEx);
		    }
		    catch (SpcfClassCastException classCastEx)
		    {
		        throw new SpcfIllegalArgumentException(classCastEx);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is an 
/// inappropriate type for this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Thrown if key argument is null. </exception>
/// <param name="key">  The key to look for. </param>
/// <returns>   The value associated with key or null if key not in map. </returns>
		public override Object GetItem(Object key)
		{
		    // Checked outside the try. Unlike the other lookups, null-reference and invalid-cast
		    // errors from Get are not translated here.
		    if (key == null)
		        throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException();

		    try
		    {
		        return mThirdPartyTreeMap.Get(key);
		    }
		    catch (SpcfClassCastException castEx)
		    {
		        throw new SpcfIllegalArgumentException(castEx);
		    }
		    catch (System.ArgumentException argEx)
		    {
		        throw new SpcfIllegalArgumentException(argEx);
		    }
		}
				
/// <summary>   Returns whether or not this collection is synchronized. </summary>
/// <returns>   True if this collection is synchronized. </returns>
		public override bool IsSynchronized()
		{
            // This map has no lock of its own. Wrap it in SpcfSynchronizedTreeMapImpl for shared
            // use.
            return false;
		}
				
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the map does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is 
/// inappropriate for this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Thrown if key argument is null. </exception>
/// <param name="key">  The key to remove inside this Map. </param>
/// <returns>   The value associated with key or null if key was not in the Map. </returns>
		public override Object Remove(Object key)
		{
		    Object retValue = null;

		    try
			{
				if(key == null)
					throw new Intuit.Spc.Foundations.Portability.SpcfNullPointerException();
				retValue = mThirdPartyTreeMap.Remove(key);
			}
			catch (System.ArgumentException argEx)
			{
				throw new SpcfIllegalArgumentException(argEx);
			}
		    catch (System.NotSupportedException notSupportedEx)
		    {
		        throw new SpcfUnsupportedOperationException(notSupportedEx);
		    }
			catch(System.InvalidCastException invCastEx)
			{
				throw new SpcfIllegalArgumentException(invCastEx);
			}
		    catch (System.NullReferenceException nullRefEx)
		    {
		        throw new SpcfNullPointerException(nullRefEx);
		    }
		    catch (SpcfClassCastException classCastEx)
		    {
		        throw new SpcfIllegalArgumentException(classCastEx);
		    }
		    return retValue;
		}

/// <value> The number of items in this Map. </value>
		public override int Size
		{
			get
			{
				return mThirdPartyTreeMap.Count;
			}
		}

/// <value> A Collection containing all the keys in this Map. The order of the keys will be 
///     dependent on the order that Iterators for this Map return keys. </value>
		public override SpcfCollection KeyList
		{
			get
			{
				// A read-only view of the key set returned by the tree.
				return new SpcfCollectionReadOnlyImpl(mThirdPartyTreeMap.KeySet());
			}
		}

/// <value> A Collection containing all the values in this Map. The order of the values will be 
///     dependent on the order that Iterators for this Map return values. </value>
		public override SpcfCollection ValueList
		{
			get
			{
				return new SpcfCollectionReadOnlyImpl(mThirdPartyTreeMap.ValueSet());
			}
		}
	}
}
