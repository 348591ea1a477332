using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using System;
using System.Collections.Generic;


namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// This class gives the third party set generic a Portability interface.
    /// 
    /// The purpose of this class is to behave as expected to other 
    /// portability Spc Classes, but to actually do the real work using the third party set library.
    /// 
    /// The use of a third party collection gives us greater independence from any single third 
    /// party library, and gives us the potential to use different third party libraries that are available
    /// here or in the future. However, the main benefit of this class, is the wrapper layer this
    /// class provides for prediciable, and standardized behavior.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class SpcfHashSetImpl<T> : SpcfHashSet<T>
    {
        /// <summary>
        /// Third Party Set generic
        /// </summary>
        private Dictionary<Object, Object> mThirdPartySet;

        /// <summary>
        /// Create a set consisting of a hashing set generic object.
        /// </summary>
        public SpcfHashSetImpl()
        {
            // Every element is stored wrapped in a NullableKey, so null is a legal member; only
            // the keys form the set, and the dictionary value is always null. The starting
            // capacity is 10.
            mThirdPartySet = new Dictionary<Object, Object>(10, new NullableKeyEqualityComparer<T>());
        }

        /// <summary>
        /// Create a set consisting of a hashing set generic object.
        /// with the specified initial collection elements.
        /// 
        /// Contents of the passed collection will be copied in
        /// to the new third party set.
        /// </summary>
        /// <param name="c">collection with which to initialize hash set</param>
        public SpcfHashSetImpl(SpcfCollection<T> c)
        {
            SpcfParamValidator.CheckIsNotNull(c, "collection is null");
            // The comparer must be in place before AddAll runs, because AddAll goes through Add,
            // which looks keys up with it.
            mThirdPartySet = new Dictionary<Object, Object>(new NullableKeyEqualityComparer<T>());
            AddAll(c);
        }

        /// <summary>
        /// Create a set consisting of a hashing set generic object.
        /// with the specified initial collection elements.
        /// 
        /// New set will be empty, but it's initial capacity will be 
        /// "sized" to the passed value.
        /// </summary>
        /// <param name="initialCapacity">Initial capacity of collection.</param>
        public SpcfHashSetImpl(int initialCapacity)
        {
            mThirdPartySet = new Dictionary<Object, Object>(initialCapacity, new NullableKeyEqualityComparer<T>());
        }

        /// <summary>
        /// For use with Uncloneable underlying sets.
        /// </summary>
        /// <param name="hashSet"></param>
        protected SpcfHashSetImpl(Dictionary<Object, Object> hashSet)
        {
            SpcfParamValidator.CheckIsNotNull(hashSet, "hashSet is null");
            // Keys are checked before the dictionary is adopted, because the comparer and the
            // enumerator cast every key to NullableKey and would otherwise fail later, away from
            // the cause.
            foreach (Object key in hashSet.Keys)
            {
                if (key == null || !(key is NullableKey<T>))
                {
                    throw new SpcfIllegalArgumentException("Key is not the expected object of Nullable<T> type.");
                }
            }
            // The dictionary is adopted by reference, not copied, so the caller must not keep
            // changing it through another reference.
            mThirdPartySet = hashSet;
        }

		/// <summary>
		/// Adds the specified element to this collection, if the collection 
		/// "accepts" the element. For example, some Collections are "Sets" and 
		/// attempting to Add a duplicate element to a Set has no effect and will
		/// return false.
		/// </summary>
		/// <param name="o"></param>
		/// <returns>true if the this object was added as a result of this function call </returns>
        public override bool Add(T o)
        {
			bool rv = false;
			NullableKey<T> key = new NullableKey<T>(o);
            // Dictionary.Add throws on a duplicate key, so presence is checked first; a duplicate
            // leaves the set unchanged and returns false.
            if (!mThirdPartySet.ContainsKey(key))
            {
                mThirdPartySet.Add(key, null);
                rv = true;
            }
            return rv;
    }

		/// <summary>
		/// Adds all elements in the supplied collection
		/// 
		/// Please refer to Collection<T>.AddAll() for more information.
		/// </summary>
		/// <param name="c">Collection of elements to add</param>
		/// <returns>true if the this object was altered as a result of ths function call</returns>
        public override bool AddAll(SpcfCollection<T> c)
        {
            SpcfParamValidator.CheckIsNotNull(c, "collection is null");
            bool rv = false;
            try
            {
                // Elements added before a failure stay in the set. An InvalidOperationException
                // raised while enumerating c, for example because c changes mid-loop, is reported
                // as a concurrent modification.
                foreach (T o in c)
                {
                    if (Add(o)) rv = true;
                }
            }
            catch (InvalidOperationException ioe)
            {
                throw new SpcfConcurrentModificationException(ioe);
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
        /// Currently, clone is implemented using a third party clone operation.
        /// </summary>
        /// <returns></returns>
        public override SpcfHashSet<T> Clone()
        {
            // The copy reuses the same comparer so that null handling and equality match the
            // original. The wrapped elements themselves are shared, so the copy is shallow.
            Dictionary<Object, Object> clone = new Dictionary<Object, Object>(mThirdPartySet, mThirdPartySet.Comparer);
            return new SpcfHashSetImpl<T>(clone);
        }

        /// <summary>
        /// Returns true if this set contains the specified element.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Contains(T obj)
        {
            // A fresh wrapper finds the stored entry because the comparer compares the wrapped
            // values, not the wrapper references.
            return mThirdPartySet.ContainsKey(new NullableKey<T>(obj));
        }

        /// <summary>
        /// Removes the specified element from this set, if it is present.
        /// </summary>
        /// <param name="obj">object to remove from this set</param>
        /// <returns>true if the set contained the element</returns>
        public override bool Remove(T obj)
        {
            // Returns false when the element is absent and leaves the set unchanged.
            return mThirdPartySet.Remove(new NullableKey<T>(obj));
        }

        /// <summary>
        /// Removes all elements from the set.
        /// </summary>
        public override void Clear()
        {
            mThirdPartySet.Clear();
        }

        /// <summary>
        /// Returns the number of elements in this set.
        /// </summary>
        public override int Size
        {
            get { return mThirdPartySet.Count; }
        }

        /// <summary>
        /// Create an iterator for the underlying collection
        /// </summary>
        /// <returns></returns>
		public override ISpcfIterator<T> Iterator
        {
            // The iterator reads the live dictionary, so changing the set while iterating makes
            // the underlying enumerator throw.
            get { return new SpcfIteratorImpl<T>(this.GetEnumerator()); }
		}

        public IEnumerator<T> GetEnumerator()
        {
			// Exposes the set as plain T values by unwrapping each NullableKey.
			return new NullableKeyEnumerator<T>(mThirdPartySet.GetEnumerator());
        }

        /// <summary>
        /// Returns an array containing all of the elements in this set.
        /// </summary>
        /// <returns>an Object array containing all of the elements in this set</returns>
        public override Object[] ToArray()
        {
            return SpcfToArrayImpl.ToArray<T>(this);
        }

        /// <summary>
        /// Returns an array containing all of the elements in this set; the runtime
        /// type of the returned array is that of the specified array.
        /// </summary>
        /// <param name="a">the array into which the elements of this set are to be stored</param>
        /// <returns>an array containing all of the elements in this set</returns>
        public override E[] ToArray<E>(E[] a)
        {
            return SpcfToArrayImpl.ToArray<E, T>(a, this);
        }
        
        /// <summary>
        /// Adapts the dictionary enumerator so that callers see the wrapped values rather than
        /// key/value pairs.
        /// </summary>
        protected class NullableKeyEnumerator<U> :  IEnumerator<U>
        {
			private IEnumerator<KeyValuePair<Object, Object>> it;
			protected internal NullableKeyEnumerator(IEnumerator<KeyValuePair<Object, Object>> it)
            {
                this.it = it;
            }

			public U Current
			{ 
				// This relies on every key being a NullableKey of the element type, which the
				// protected constructor checks.
				get { return ((NullableKey<U>)it.Current.Key).Value; } 
			}

			public void Dispose() {it.Dispose(); }
			Object System.Collections.IEnumerator.Current { get { return ((NullableKey<U>)it.Current.Key).Value; } }
            public bool MoveNext()
            {
                return it.MoveNext();
            }

            public void Reset()
            {
                it.Reset();
            }
        }

        /// <summary>
        /// To get around the Key exception problem with Nullable, we use this comparer to compare keys without
        /// using Nullable<T>.
        /// </summary>
		[Serializable]
		protected class NullableKeyEqualityComparer<V> : IEqualityComparer<Object>
		{
            /// <summary>
            /// This is the hash used for a null element. Any fixed value works, because Equals
            /// treats two nulls as equal.
            /// </summary>
            protected int sHashConst = 65535;
            private bool isValueType = typeof(V).IsValueType;
			public bool Equals(Object x, Object y)
			{
				NullableKey<V> key1 = (NullableKey<V>)x;
				NullableKey<V> key2 = (NullableKey<V>)y;
				// The default comparer compares the unwrapped values, so two wrappers around equal
				// values count as one member, and null equals null.
				return EqualityComparer<V>.Default.Equals(key1.Value, key2.Value);
			}

			public int GetHashCode(Object obj)
			{
				NullableKey<V> key = (NullableKey<V>)obj;
				if (isValueType) key.Value.GetHashCode();
                // Null is checked before the value's GetHashCode is called, which would otherwise
                // throw.
                if (key.Value == null) return sHashConst;
                return key.Value.GetHashCode();
			}
        }

		/// <summary>
		/// To get around the Key exception problem with Nullable, we use a mock key object to
		/// wrap generic value.
		/// </summary>
		[Serializable]
		protected class NullableKey<U>
		{
			/// <summary>
			/// The wrapper is never changed after construction, so the same instance can be shared
			/// by a set and its clones.
			/// </summary>
			public NullableKey(U u)
			{
				this.u = u;
			}
			private U u;
			public U Value { get { return u; } }
		}
	}
}
