using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using SPCFCollections = Intuit.Spc.Foundations.Portability.Collections;
using System.Security.Permissions;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    #region RBTreeModifiedHandler

    /// <summary>
    /// Takes no arguments; handlers are only told that a change occurred, not what changed.
    /// </summary>
    internal delegate void RBTreeModifiedHandler<K, V>();

    #endregion

    /// <summary>
    /// Red-black tree implementation of SpcfTreeMap, on RBTree. Keys are kept in sorted order,
    /// by the comparator or by their natural order; a null key is refused.
    /// </summary>
    [Serializable]
    public class SpcfTreeMapImpl<K, V> : SpcfTreeMap<K, V>, ICloneable
    {
        protected RBTree<K, V> mThirdPartyTreeMap;

        /// <summary>
        /// Orders the keys by their natural order, so they must implement IComparable.
        /// </summary>
        public SpcfTreeMapImpl()
        {
            mThirdPartyTreeMap = new RBTree<K, V>();
        }

        public SpcfTreeMapImpl(ISpcfComparator<K> c)
        {
            mThirdPartyTreeMap = new RBTree<K, V>(c);
        }

        public SpcfTreeMapImpl(RBTree<K, V> thirdPartyTreeMap)
        {
            if (thirdPartyTreeMap == null)
                throw new SpcfNullPointerException("thirdPartyTreeMap cannot be null");
            mThirdPartyTreeMap = thirdPartyTreeMap;
        }

        /// <summary>
        /// Returns the live tree: changes made through it show up in this map.
        /// </summary>
        public RBTree<K, V> ToSpecific()
        {
            return mThirdPartyTreeMap;
        }

        /// <summary>
        /// Returns the value that key had, or default(V) when it was new.
        /// </summary>
        public override V Add(K key, V val)
        {
            if (key == null)
                throw new SpcfNullPointerException();

            try
            {
                // Removing first makes Add replace the old value instead of failing on a duplicate
                // key, and the removed value becomes the return value.
                V prevVal = mThirdPartyTreeMap.Remove(key);
                mThirdPartyTreeMap.Add(key, val);
                return prevVal;
            }
            catch (NotSupportedException notSupportedEx)
            {
                throw new SpcfUnsupportedOperationException(notSupportedEx);
            }
            catch (ArgumentException argEx)
            {
                throw new SpcfIllegalArgumentException(argEx);
            }
            catch (InvalidCastException invCastEx)
            {
                throw new SpcfIllegalArgumentException(invCastEx);
            }
        }

        public override void AddAll(SpcfMap<K, V> map)
        {
            if (map == null)
                throw new SpcfNullPointerException("map cannot be null");

            try
            {
                // Work on a copy so the current map stays unchanged if adding fails.
                RBTree<K, V> newTreeMap = (RBTree<K, V>)mThirdPartyTreeMap.Clone();

                SpcfCollection<K> keyList = map.KeyList;
                SpcfCollection<V> valueList = map.ValueList;
                // Keys and values are paired by position, so both lists have to come back in
                // matching order.
                if (keyList == null || valueList == null)
                    throw new SpcfNullPointerException("key or value list cannot be null");

                ISpcfIterator<K> keyIter = keyList.Iterator;
                ISpcfIterator<V> valueIter = valueList.Iterator;
                if (keyIter == null || valueIter == null)
                    throw new SpcfNullPointerException("key or value list iterator cannot be null");

                while (keyIter.HasNext() && valueIter.HasNext())
                {
                    K key = keyIter.Next();
                    if (key == null)
                        throw new SpcfNullPointerException();
                    newTreeMap.Remove(key);
                    newTreeMap.Add(key, valueIter.Next());
                }
                mThirdPartyTreeMap = newTreeMap;
            }
            catch (NotSupportedException notSupportedEx)
            {
                throw new SpcfUnsupportedOperationException(notSupportedEx);
            }
            catch (ArgumentException argEx)
            {
                throw new SpcfIllegalArgumentException(argEx);
            }
        }

        public override void Clear()
        {
            mThirdPartyTreeMap.Clear();
        }

        /// <summary>
        /// A shallow copy: keys and values are shared with this map.
        /// </summary>
        public override SpcfTreeMap<K, V> Clone()
        {
            return new SpcfTreeMapImpl<K, V>((RBTree<K, V>)mThirdPartyTreeMap.Clone());
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public override bool ContainsKey(K key)
        {
            if (key == null)
                throw new SpcfNullPointerException();
            try
            {
                return mThirdPartyTreeMap.Contains(key);
            }
            catch (ArgumentException argEx)
            {
                throw new SpcfIllegalArgumentException(argEx);
            }
        }

        public override bool ContainsValue(V val)
        {
            try
            {
                foreach (V value in mThirdPartyTreeMap.ValueSet())
                {
                    if (EqualityComparer<V>.Default.Equals(value, val))
                        return true;
                }
                return false;
            }
            catch (InvalidOperationException invalidOpEx)
            {
                // The enumerator throws when the tree changes during the scan.
                throw new SpcfConcurrentModificationException(invalidOpEx);
            }
        }

        /// <summary>
        /// The value of key, or default(V) when it is absent.
        /// </summary>
        public override V GetItem(K key)
        {
            if (key == null)
                throw new SpcfNullPointerException();
            try
            {
                return mThirdPartyTreeMap.Get(key);
            }
            catch (ArgumentException argEx)
            {
                throw new SpcfIllegalArgumentException(argEx);
            }
        }

        public override V Remove(K key)
        {
            if (key == null)
                throw new SpcfNullPointerException();
            try
            {
                return mThirdPartyTreeMap.Remove(key);
            }
            catch (ArgumentException argEx)
            {
                throw new SpcfIllegalArgumentException(argEx);
            }
        }

        public override int Size
        {
            get { return mThirdPartyTreeMap.Count; }
        }

        /// <summary>
        /// A read-only view of the keys, in sorted order.
        /// </summary>
        public override SpcfCollection<K> KeyList
        {
            get { return new SpcfCollectionReadOnlyImpl<K>(mThirdPartyTreeMap.KeySet()); }
        }

        /// <summary>
        /// A read-only view of the values, in the order of their keys.
        /// </summary>
        public override SpcfCollection<V> ValueList
        {
            get { return new SpcfCollectionReadOnlyImpl<V>(mThirdPartyTreeMap.ValueSet()); }
        }
    }
}
