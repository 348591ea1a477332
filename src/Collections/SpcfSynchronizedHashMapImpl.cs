using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{

/// <summary>   Synchronised version of SpcfHashMapImpl. </summary>
/// <seealso cref = "Intuit.Spc.Foundations.Portability.SpcfHashMap"/>
	public class SpcfSynchronizedHashMapImpl : SpcfHashMap, System.ICloneable
	{
/// <summary>   A portable hash map. </summary>
        private SpcfHashMap mPortableHashMap;

/// <summary>   Mutex. </summary>
        private object mMutex;

/// <summary>   Initializes the synchronized hash map. </summary>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if portableHashMap is null. </exception>
/// <param name="portableHashMap">  The portable hash map to synchronize. </param>
        public SpcfSynchronizedHashMapImpl(SpcfHashMap portableHashMap)
            : this(portableHashMap, null)
		{
		}

/// <summary>   Constructor. </summary>
/// <param name="portableHashMap">  The portable hash map to synchronize. </param>
/// <param name="mutex">            object to synchronize on. </param>
        public SpcfSynchronizedHashMapImpl(SpcfHashMap portableHashMap,
                object mutex)
		{
            // Rejected here because every later member dereferences mPortableHashMap without
            // checking it.
            if (portableHashMap == null)
                throw new SpcfNullPointerException("portableHashMap cannot be null");

            // Without a caller-supplied mutex the wrapper locks on itself, so outside code can
            // join its critical sections with lock on the wrapper.
            if (mutex == null)
                mMutex = this;
            else
                mMutex = mutex;

            mPortableHashMap = portableHashMap;
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// Map does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException">"> Thrown if the map does 
/// not support null keys or values and key or val are null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if class of key is a 
/// not the correct type to be added to this map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if class of val is a not 
/// the correct type to be added to this map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if some 
/// aspect of key or val prevents them from being added to this map. </exception>
/// <param name="key">  The key to associate val with. </param>
/// <param name="val">  The value to add to map. </param>
/// <returns>   The previous val if the key is already in the map. If the key is not in the map, 
///     returns null. </returns>
        public override Object Add(Object key, Object val)
		{
		    lock (mMutex)
		    {
		        return mPortableHashMap.Add(key, val);
		    } 
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if map is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the 
/// Map does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> Thrown if the map does not 
/// support null keys or values and the key or val are null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if class of key is a 
/// not the correct type to be added to this map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> Thrown if class of val is a not 
/// the correct type to be added to this map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if some 
/// aspect of key or val prevents them from being added to this map. </exception>
/// <param name="map">  The map to add. </param>
        public override void AddAll(SpcfMap map)
		{
		    lock (mMutex)
		    {
		        mPortableHashMap.AddAll(map);
		    } 
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException"> 
/// Thrown if the map does not support this method. </exception>
        public override void Clear()
		{
		    lock (mMutex)
		    {
		        mPortableHashMap.Clear();
		    } 
		}

/// <summary>   Returns a copy of this Map. This copy is shallow, meaning that copies of the 
/// key/value pairs are done but not of the objects that the key/value pairs refer to. Each object 
/// should implement the ICloneable interface. </summary>
/// <returns>   Copy of this object. </returns>
        public override Object Clone()
		{
		    lock (mMutex)
		    {
		        // The copy is made under the lock so it sees a consistent map.
		        SpcfHashMap mapCopy =
		            (SpcfHashMap) mPortableHashMap.Clone();
		        // The clone gets its own lock (itself) and does not share the original's mutex.
		        return new SpcfSynchronizedHashMapImpl(mapCopy);
		    }
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if the key is null. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is 
/// inappropriate for this Map. </exception>
/// <param name="key">  Key to check for. </param>
/// <returns>   True if there is a mapping for key in this Map. </returns>
        public override bool ContainsKey(Object key)
		{
		    lock (mMutex)
		    {
		        return mPortableHashMap.ContainsKey(key);
		    } 
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of val is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if val is 
/// inappropriate for this Map. </exception>
/// <param name="val">  The value to search for in this Map. </param>
/// <returns>   True if val is associated with a key in this map. </returns>
        public override bool ContainsValue(Object val)
		{
		    lock (mMutex)
		    {
		        return mPortableHashMap.ContainsValue(val);
		    } 
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if very rare null key contraints. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is an 
/// inappropriate type for this Map. </exception>
/// <param name="key">  The key to look for. </param>
/// <returns>   The value associated with key or null if key not in map. </returns>
        public override Object GetItem(Object key)
		{
		    lock (mMutex)
		    {
		        return mPortableHashMap.GetItem(key);
		    } 
		}

/// <summary>   Returns whether or not this collection is synchronized. </summary>
/// <returns>   True if this collection is synchronized. </returns>
		public override bool IsSynchronized()
		{
            // Constant: always true, whatever the wrapped map reports.
            return true;
		}

/// <exception cref = "Intuit.Spc.Portability.SpcfNullPointerException"> 
/// Throws SpcfNullPointerException if very rare null key contraints. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfUnsupportedOperationException">"> Thrown if the map 
/// does not support this method. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfClassCastException"> 
/// Throws SpcfClassCastException if type of key is incompatible with this Map. </exception>
/// <exception cref = "Intuit.Spc.Portability.SpcfIllegalArgumentException">"> Thrown if key is 
/// inappropriate for this Map. </exception>
/// <param name="key">  The key to remove inside this Map. </param>
/// <returns>   The value associated with key or null if key was not in the Map. </returns>
        public override Object Remove(Object key)
		{
		    lock (mMutex)
		    {
		        return mPortableHashMap.Remove(key);
		    } 
		}

/// <value> The number of items in this Map. </value>
		public override int Size
		{
			get
			{
			    lock (mMutex)
			    {
			        return mPortableHashMap.Size;
			    } 
			}
		}

/// <value> A Collection containing all the keys in this Map. The order of the keys will be 
///     dependent on the order that Iterators for this Map return keys. </value>
		public override SpcfCollection KeyList
		{
			get
			{
			    lock (mMutex)
			    {
			        // The lock covers only fetching the collection. Iterating it afterwards
			        // happens outside mMutex.
			        return mPortableHashMap.KeyList;
			    } 
			}
		}

/// <value> A Collection containing all the values in this Map. The order of the values will be 
///     dependent on the order that Iterators for this Map return values. </value>
		public override SpcfCollection ValueList
		{
			get
			{
			    lock (mMutex)
			    {
			        return mPortableHashMap.ValueList;
			    }
			}
		}

/// <seealso cref = "Clone"/>
		Object ICloneable.Clone()
		{
			// Explicit ICloneable member forwards to the override above so both paths return a
			// synchronized copy.
			return Clone();
		}
	}
}
