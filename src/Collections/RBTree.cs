using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// The sorted tree under SpcfTreeSetImpl and SpcfTreeMapImpl: a SortedDictionary (itself a
    /// red-black tree) ordered by the comparator, or by the keys' natural order when there is none.
    /// </summary>
    [Serializable]
    public class RBTree<K, V> : ICloneable
    {
        private readonly ISpcfComparator<K> mComparator;
        private readonly SortedDictionary<K, V> mDictionary;

        public RBTree()
            : this((ISpcfComparator<K>)null)
        {
        }

        public RBTree(ISpcfComparator<K> comparator)
        {
            mComparator = comparator;
            mDictionary = comparator == null ? new SortedDictionary<K, V>() : new SortedDictionary<K, V>(comparator);
        }

        private RBTree(RBTree<K, V> toCopy)
        {
            mComparator = toCopy.mComparator;
            mDictionary = new SortedDictionary<K, V>(toCopy.mDictionary, toCopy.mDictionary.Comparer);
        }

        /// <summary>
        /// The comparator given at construction, or null for the natural order.
        /// </summary>
        public ISpcfComparator<K> Comparator
        {
            get { return mComparator; }
        }

        public int Count
        {
            get { return mDictionary.Count; }
        }

        /// <summary>
        /// Adds a key with the default value, as a set does. A key already present throws
        /// ArgumentException.
        /// </summary>
        public void Add(K key)
        {
            mDictionary.Add(key, default(V));
        }

        public void Add(K key, V val)
        {
            mDictionary.Add(key, val);
        }

        public bool Contains(K key)
        {
            return mDictionary.ContainsKey(key);
        }

        /// <summary>
        /// The value of key, or default(V) when it is absent.
        /// </summary>
        public V Get(K key)
        {
            V val;
            mDictionary.TryGetValue(key, out val);
            return val;
        }

        /// <summary>
        /// Removes key and returns its value, or default(V) when it was absent.
        /// </summary>
        public V Remove(K key)
        {
            V val;
            if (mDictionary.TryGetValue(key, out val))
            {
                mDictionary.Remove(key);
            }
            return val;
        }

        public void Clear()
        {
            mDictionary.Clear();
        }

        /// <summary>
        /// The smallest key; an empty tree throws SpcfNoSuchElementException.
        /// </summary>
        public K Min
        {
            get
            {
                foreach (K key in mDictionary.Keys)
                {
                    return key;
                }
                throw new SpcfNoSuchElementException("The tree is empty.");
            }
        }

        /// <summary>
        /// The largest key; an empty tree throws SpcfNoSuchElementException.
        /// </summary>
        public K Max
        {
            get
            {
                if (mDictionary.Count == 0)
                {
                    throw new SpcfNoSuchElementException("The tree is empty.");
                }
                K last = default(K);
                foreach (K key in mDictionary.Keys)
                {
                    last = key;
                }
                return last;
            }
        }

        /// <summary>
        /// Enumerates the keys in order. Changing the tree ends the enumeration with
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<K> GetEnumerator()
        {
            return mDictionary.Keys.GetEnumerator();
        }

        /// <summary>
        /// The live keys, in order.
        /// </summary>
        public ICollection<K> KeySet()
        {
            return mDictionary.Keys;
        }

        /// <summary>
        /// The live values, in the order of their keys.
        /// </summary>
        public ICollection<V> ValueSet()
        {
            return mDictionary.Values;
        }

        /// <summary>
        /// A shallow copy with the same order: keys and values are shared.
        /// </summary>
        public object Clone()
        {
            return new RBTree<K, V>(this);
        }
    }
}
