/*
 * Adapts a .NET IDictionary to the SpcfHashMap contract and turns each .NET exception it catches
 * into its Spcf counterpart. A lookup that misses returns default(V) instead of throwing, and Add
 * and Remove report the previous value the same way. The default backing store is a nested
 * Dictionary subclass that can clone itself, and Clone and AddAll depend on that. AddAll fills a
 * clone and then swaps it in as the backing dictionary. ToSpecific hands out the backing
 * dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    [Serializable]
    public class SpcfHashMapImpl<K, V> : SpcfHashMap<K, V>, ICloneable
    {
        /// <summary>
        /// A Dictionary that implements ICloneable, so Clone and AddAll work on maps built with the
        /// parameterless or capacity constructors.
        /// </summary>
        [Serializable]
        internal class SpcfCloneableDictionary<L, W> : Dictionary<L, W>, ICloneable
        {
            internal SpcfCloneableDictionary()
                : base()
            {

            }

            internal SpcfCloneableDictionary(int capacity)
                : base(capacity)
            {

            }

            internal SpcfCloneableDictionary(IDictionary<L, W> dictionary, IEqualityComparer<L> comparer)
                : base(dictionary, comparer)
            {

            }

            /// <summary>
            /// Serialization constructor, which Dictionary's ISerializable deserialization needs to
            /// rebuild instances of this subclass.
            /// </summary>
            protected SpcfCloneableDictionary(System.Runtime.Serialization.SerializationInfo info,
                                          System.Runtime.Serialization.StreamingContext context) :
                                          base(info, context)
            {

            }

            public object Clone()
            {
                // Shallow copy: the entries go into a new dictionary with the same key comparer,
                // but the key and value objects are shared with the original.
                return new SpcfCloneableDictionary<L, W>(this, Comparer);
            }
        }

         /// <summary>
         /// The backing store for every operation. AddAll replaces it with a new instance.
         /// </summary>
         protected IDictionary<K, V> mThirdPartyDictionary;

         public SpcfHashMapImpl()
        {
            mThirdPartyDictionary = new SpcfCloneableDictionary<K, V>(10);
        }

         public SpcfHashMapImpl(int initialCapacity)
        {
            try
            {
                mThirdPartyDictionary = new SpcfCloneableDictionary<K, V>(initialCapacity);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        /// <summary>
        /// Keeps the given dictionary itself, not a copy, so changes made on either side show on
        /// the other. Clone and AddAll then need it to implement ICloneable.
        /// </summary>
        public SpcfHashMapImpl(IDictionary<K, V> thirdPartyDictionary)
        {
            SpcfParamValidator.CheckIsNotNull(thirdPartyDictionary, "thirdPartyDictionary");
            mThirdPartyDictionary = thirdPartyDictionary;
        }

        public IDictionary<K, V> ToSpecific()
        {
            return mThirdPartyDictionary;
        }

        public override V Add(K key, V val)
        {
            // TryGetValue leaves oldVal as default(V) when the key is new. Adding key "a" for the
            // first time returns default(V), and overwriting "a" later returns the value that was
            // replaced.
            V oldVal = default(V);
            try
            {
                mThirdPartyDictionary.TryGetValue(key, out oldVal);
                mThirdPartyDictionary[key] = val;
            }
            catch (ArgumentNullException e)
            {
                throw new SpcfArgumentNullException(e);
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            return oldVal;
        }

        public override void AddAll(SpcfMap<K, V> map)
        {
            SpcfParamValidator.CheckIsNotNull(map, "map");

            try
            {
                // Entries go into a clone that is swapped in only after the loop, so an exception
                // partway through leaves this map unchanged. A reference obtained earlier from
                // ToSpecific keeps pointing at the old dictionary.
                SpcfHashMapImpl<K, V> tempHash = (SpcfHashMapImpl<K,V>)Clone();
                SpcfCollection<K> keys = map.KeyList;
                SpcfCollection<V> values = map.ValueList;

                SpcfParamValidator.CheckIsNotNull(keys, "keyList");
                SpcfParamValidator.CheckIsNotNull(values, "valueList");

                ISpcfIterator<K> keyIt = keys.Iterator;
                ISpcfIterator<V> valueIt = values.Iterator;
                SpcfParamValidator.CheckIsNotNull(keyIt, "keyIt");
                SpcfParamValidator.CheckIsNotNull(valueIt, "valueIt");

                // Keys and values are paired by iteration order, and the loop stops as soon as
                // either iterator runs out.
                while (keyIt.HasNext() && valueIt.HasNext())
                {
                    tempHash.Add(keyIt.Next(), valueIt.Next());
                }

                mThirdPartyDictionary = tempHash.ToSpecific();
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            catch (ArgumentNullException e)
            {
                throw new SpcfNullPointerException(e);
            }
        }

        public override void Clear()
        {
            try
            {
                mThirdPartyDictionary.Clear();
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
        }

        public override SpcfHashMap<K, V> Clone()
        {
             if( !(mThirdPartyDictionary is ICloneable))
        	   throw new SpcfUnsupportedOperationException("third party obj is not cloneable");

            IDictionary<K, V> clonedHash = (IDictionary<K, V>)((ICloneable)mThirdPartyDictionary).Clone();
            return new SpcfHashMapImpl<K, V>(clonedHash);
        }

        public override bool ContainsKey(K key)
        {
            bool contains = false;
            try
            {
                contains = mThirdPartyDictionary.ContainsKey(key);
            }
            catch (ArgumentNullException e)
            {
                throw new SpcfArgumentNullException(e);
            }

            return contains;
        }

        public override bool ContainsValue(V val)
        {
            try
            {
                // A linear scan using the default equality comparer for V. If enumeration fails
                // with InvalidOperationException, as happens when the dictionary changes during
                // the scan, it becomes a concurrent-modification exception.
                foreach (KeyValuePair<K, V> pair in mThirdPartyDictionary)
                {
                    if (EqualityComparer<V>.Default.Equals(pair.Value, val))
                        return true;
                }
            }
            catch (InvalidOperationException e)
            {
                throw new SpcfConcurrentModificationException(e);
            }

            return false;
        }

        public override int Size
        {
            get
            {
                return mThirdPartyDictionary.Count;
            }
        }

        public override V GetItem(K key)
        {
            V val = default(V);

            try
            {
                // A missing key yields default(V), which callers cannot tell apart from a stored
                // default value. ContainsKey distinguishes the two.
                mThirdPartyDictionary.TryGetValue(key, out val);
            }
            catch (ArgumentNullException e)
            {
                throw new SpcfArgumentNullException(e);
            }

            return val;
        }

        public override V Remove(K key)
        {
            V removedValue = default(V);

            try
            {
                // Fetches the value before removing the key so it can be returned. An absent key
                // removes nothing and returns default(V).
                if (mThirdPartyDictionary.TryGetValue(key, out removedValue))
                {
                    mThirdPartyDictionary.Remove(key);
                }
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            catch (ArgumentNullException e)
            {
                throw new SpcfArgumentNullException(e);
            }

            return removedValue;

        }

        public override SpcfCollection<K> KeyList
        {
            get
            {
                // Wraps the dictionary's Keys collection in a read-only collection. For a
                // Dictionary, Keys and Values enumerate in matching order, which the key/value
                // pairing in AddAll depends on.
                return new SpcfCollectionReadOnlyImpl<K>(mThirdPartyDictionary.Keys);
            }
        }

        public override SpcfCollection<V> ValueList
        {
            get
            {
                return new SpcfCollectionReadOnlyImpl<V>(mThirdPartyDictionary.Values);
            }
        }

        /// <summary>
        /// Explicit ICloneable member that delegates to the typed Clone, so the same cloneable
        /// requirement applies.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }

}
