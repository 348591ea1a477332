/*
 * Keeps a hash map that also remembers insertion order. mHashMap holds the mappings and answers
 * lookups. mKeyList and mValueList are parallel lists whose nodes at the same position form one
 * entry, in the order keys were first added. Add, Remove, Clear and AddAll update all three
 * together, so both lists keep matching the map's keys. Lookups and Size use only the map, while
 * KeyList, ValueList, Equals and GetHashCode walk the lists to expose or compare the order.
 */
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using CC = Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    [Serializable]
    public class SpcfLinkedHashMapImpl<K, V> : SpcfLinkedHashMap<K, V>
    {
        private const int HASH_CONST = 31;

        protected SpcfHashMapImpl<K, V> mHashMap;
        /// <summary>
        /// Must stay the same length as mValueList and hold each map key once; FindNodes relies on
        /// this.
        /// </summary>
        protected LinkedList<K> mKeyList;
        protected LinkedList<V> mValueList;

        public SpcfLinkedHashMapImpl()
            : this(10)
        { }

        public SpcfLinkedHashMapImpl(int initialCapacity)
        {
            mHashMap = new SpcfHashMapImpl<K, V>(initialCapacity);

            mKeyList = new LinkedList<K>();
            mValueList = new LinkedList<V>();
        }


        /// <summary>
        /// Note that order for the map is preserved when looping here since
        /// the keys and values are iterated in order.
        /// </summary>
        /// <param name="thirdPartyDictionary"></param>
        public SpcfLinkedHashMapImpl(IDictionary<K, V> thirdPartyDictionary)
        {
            SpcfParamValidator.CheckIsNotNull(thirdPartyDictionary, "thirdPartyDictionary");
            mHashMap = new SpcfHashMapImpl<K, V>(thirdPartyDictionary);

            mKeyList = new LinkedList<K>();
            mValueList = new LinkedList<V>();

            try
            {
                foreach (K key in thirdPartyDictionary.Keys)
                {
                    mKeyList.AddLast(key);
                    mValueList.AddLast(thirdPartyDictionary[key]);
                }
            }
            catch (InvalidOperationException ex)
            {
                // A change to the dictionary during the loop surfaces as InvalidOperationException
                // and is reported as a concurrent modification.
                throw new SpcfConcurrentModificationException(ex);
            }
        }

        protected SpcfLinkedHashMapImpl(SpcfLinkedHashMapImpl<K, V> toCopy)
        {
            SpcfParamValidator.CheckIsNotNull(toCopy, "toCopy");
            mHashMap = (SpcfHashMapImpl<K, V>) toCopy.mHashMap.Clone();
            // Builds new node lists with the same elements, so changing the copy's order does not
            // touch toCopy. The keys and values themselves are shared.
            mKeyList = new LinkedList<K>(toCopy.mKeyList);
            mValueList = new LinkedList<V>(toCopy.mValueList);
        }


        /// <summary>
        /// A new key goes to the end of the order; an existing key keeps its place and only its
        /// value is replaced. Returns the value replaced, or default(V).
        /// </summary>
        public override V Add(K key, V val)
        {
            LinkedListNode<K> keyNode;
            // Must run before mHashMap.Add. FindNodes first asks the map whether key exists, and
            // after the add it always would, so a new key would be searched for in lists that lack
            // it and the walk would run off their end.
            LinkedListNode<V> valNode = FindNodes(key, out keyNode);
            V oldVal = mHashMap.Add(key, val);
            if (valNode != null)
            {
                valNode.Value = val;
            }
            else
            {
                mKeyList.AddLast(key);
                mValueList.AddLast(val);
            }
            return oldVal;
        }

        /// <summary>
        /// Drops the key and its value from the map and from the order.
        /// </summary>
        public override V Remove(K key)
        {
            LinkedListNode<K> keyNode;
            // Likewise looked up before mHashMap.Remove, because afterwards the map no longer
            // holds key and the nodes could not be found.
            LinkedListNode<V> valNode = FindNodes(key, out keyNode);
            V oldVal = mHashMap.Remove(key);
            if (valNode != null)
            {
                mKeyList.Remove(keyNode);
                mValueList.Remove(valNode);
            }
            return oldVal;
        }

        /// <summary>
        /// The value node of key and, through keyNode, its key node; both null when key is absent.
        /// </summary>
        private LinkedListNode<V> FindNodes(K key, out LinkedListNode<K> keyNode)
        {
            keyNode = null;
            // Walks both lists in step, so finding a key takes time linear in Size. The map check
            // first guarantees the walk ends on a match.
            if (!mHashMap.ContainsKey(key)) return null;
            keyNode = mKeyList.First;
            LinkedListNode<V> valNode = mValueList.First;
            while (!EqualityComparer<K>.Default.Equals(keyNode.Value, key))
            {
                keyNode = keyNode.Next;
                valNode = valNode.Next;
            }
            return valNode;
        }

        public override void AddAll(CC.SpcfMap<K, V> map)
        {
            SpcfParamValidator.CheckIsNotNull(map, "map");

            try
            {
                // All adds go into a copy, and the three fields are swapped in only after every
                // pair succeeds, so an exception leaves this map unchanged.
                SpcfLinkedHashMapImpl<K, V> clone = (SpcfLinkedHashMapImpl<K, V>) this.Clone();

                SpcfCollection<K> keyCol = map.KeyList;
                SpcfCollection<V> valCol = map.ValueList;
                SpcfParamValidator.CheckIsNotNull(keyCol, "keyList");
                SpcfParamValidator.CheckIsNotNull(valCol, "valueList");
                ISpcfIterator<K> keyIt = keyCol.Iterator;
                ISpcfIterator<V> valueIt = valCol.Iterator;
                SpcfParamValidator.CheckIsNotNull(keyIt, "keyIt");
                SpcfParamValidator.CheckIsNotNull(valueIt, "valueIt");

                // Keys and values are paired by position, and the loop stops when either iterator
                // runs out. Keys already present keep their place, as Add does.
                while (keyIt.HasNext() && valueIt.HasNext())
                {
                    clone.Add(keyIt.Next(), valueIt.Next());
                }

                mHashMap = clone.mHashMap;
                mKeyList = clone.mKeyList;
                mValueList = clone.mValueList;

            }
            catch (NotSupportedException ex)
            {
                // NotSupportedException and ArgumentNullException from the adds or iterators
                // become their Spcf equivalents, and the map is left as it was.
                throw new SpcfUnsupportedOperationException(ex);
            }
            catch (ArgumentNullException ex)
            {
                throw new SpcfNullPointerException(ex);
            }
        }

        public override void Clear()
        {
            mHashMap.Clear();
            mKeyList.Clear();
            mValueList.Clear();
        }

        public override SpcfHashMap<K, V> Clone()
        {
            // Uses the protected copy constructor, so the clone has its own map and its own order
            // lists.
            return new SpcfLinkedHashMapImpl<K, V>(this);
        }

        public override bool ContainsKey(K key)
        {
            return mHashMap.ContainsKey(key);
        }

        public override bool ContainsValue(V val)
        {
            return mHashMap.ContainsValue(val);
        }

        public override bool Equals(object o)
        {
            if (o == null) return false;

            SpcfLinkedHashMapImpl<K, V> v = o as SpcfLinkedHashMapImpl<K, V>;
            if (v == null) return false;
            if (this == v) return true;

            // Equal only to another SpcfLinkedHashMapImpl with the same mappings in the same
            // order. After the map check, the lists are compared pair by pair, and a null value
            // matches only null.
            if (!this.mHashMap.Equals(v.mHashMap)) return false;
            if (mKeyList.Count != v.mKeyList.Count) return false;
            if (mValueList.Count != v.mValueList.Count) return false;

            LinkedListNode<K> thisK = mKeyList.First;
            LinkedListNode<V> thisV = mValueList.First;
            LinkedListNode<K> thatK = v.mKeyList.First;
            LinkedListNode<V> thatV = v.mValueList.First;

            // The counts were checked equal, so all four nodes reach null together and only this
            // map's nodes need testing.
            while ((thisK != null) && (thisV != null))
            {
                if (!thisK.Value.Equals(thatK.Value)) return false;
                if (thisV.Value == null)
                {
                    if (thatV.Value != null) return false;
                }
                else if (!thisV.Value.Equals(thatV.Value)) return false;

                thisK = thisK.Next;
                thisV = thisV.Next;
                thatK = thatK.Next;
                thatV = thatV.Next;
            }

            return true;
        }

        /// <summary>
        /// Order-sensitive: each element is added and the running sum multiplied by 31, so swapping
        /// two entries changes the result. Example with keys hashing to 1 then 2: (1*31+2)*31 =
        /// 1023. A null value counts as 0.
        /// </summary>
        public override int GetHashCode()
        {
            int mapHash = mHashMap.GetHashCode();
            int keyHash = 0;
            int valHash = 0;

            LinkedListNode<K> keyNode = mKeyList.First;
            LinkedListNode<V> valNode = mValueList.First;
            while (keyNode != null && valNode != null)
            {
                keyHash += keyNode.Value.GetHashCode();
                valHash += valNode.Value == null ? 0 : valNode.Value.GetHashCode();

                keyHash *= HASH_CONST;
                valHash *= HASH_CONST;

                keyNode = keyNode.Next;
                valNode = valNode.Next;
            }

            // Mixes in mHashMap's own hash, so the result depends on both the map's contents and
            // the list order.
            return mapHash ^ keyHash ^ valHash;
        }

        public override V GetItem(K key)
        {
            return mHashMap.GetItem(key);
        }

        public override CC.SpcfCollection<K> KeyList
        {
            // Returns a new read-only wrapper on each call, listing keys in insertion order.
            get { return new SpcfCollectionReadOnlyImpl<K>(mKeyList); }
        }

        public override int Size
        {
            // Taken from the map, which holds one entry per key just as the lists do.
            get { return mHashMap.Size; }
        }

        public override CC.SpcfCollection<V> ValueList
        {
            get { return new SpcfCollectionReadOnlyImpl<V>(mValueList); }
        }

        public IDictionary<K, V> ToSpecific()
        {
            // Comes from mHashMap alone; the order lists play no part.
            return mHashMap.ToSpecific();
        }
    }
}
