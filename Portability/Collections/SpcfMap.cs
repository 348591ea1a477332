using System;
using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// Maps keys to values. Two maps are equal when they hold the same key/value pairs, whatever
    /// their kind or order, and equal maps have equal hash codes; a linked hash map's own Equals
    /// decides whenever one of the two is a linked hash map.
    /// </summary>
    [Serializable]
    public abstract class SpcfMap<K, V>
    {
        /// <summary>
        /// Associates val with key and returns the value it replaced, or default(V).
        /// </summary>
        public abstract V Add(K key, V val);

        public abstract void AddAll(SpcfMap<K, V> map);

        public abstract void Clear();

        public abstract bool ContainsKey(K key);

        public abstract bool ContainsValue(V val);

        public abstract V GetItem(K key);

        /// <summary>
        /// Removes key and returns its value, or default(V) when it was absent.
        /// </summary>
        public abstract V Remove(K key);

        public abstract int Size { get; }

        public abstract SpcfCollection<K> KeyList { get; }

        public abstract SpcfCollection<V> ValueList { get; }

        public override bool Equals(object o)
        {
            if (o == this) return true;
            SpcfMap<K, V> other = o as SpcfMap<K, V>;
            if (other == null || other.Size != Size) return false;
            if (other is SpcfLinkedHashMap<K, V> && !(this is SpcfLinkedHashMap<K, V>)) return other.Equals(this);
            foreach (K key in KeyList)
            {
                if (!other.ContainsKey(key)) return false;
                if (!EqualityComparer<V>.Default.Equals(GetItem(key), other.GetItem(key))) return false;
            }
            return true;
        }

        /// <summary>
        /// The sum of each pair's key hash XOR value hash; a null key or value hashes as 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (K key in KeyList)
            {
                V val = GetItem(key);
                hash += (key == null ? 0 : key.GetHashCode()) ^ (val == null ? 0 : val.GetHashCode());
            }
            return hash;
        }
    }

    /// <summary>
    /// A map kept in a hash table.
    /// </summary>
    [Serializable]
    public abstract class SpcfHashMap<K, V> : SpcfMap<K, V>
    {
        public abstract SpcfHashMap<K, V> Clone();

        /// <summary>
        /// Creates an empty hash map through the installed factory.
        /// </summary>
        public static SpcfHashMap<A, B> CreateInstance<A, B>()
        {
            return SpcfFactory.Instance.CreateHashMap<A, B>();
        }
    }

    /// <summary>
    /// A hash map whose keys and values keep the order in which the keys were first added.
    /// </summary>
    [Serializable]
    public abstract class SpcfLinkedHashMap<K, V> : SpcfHashMap<K, V>
    {
    }

    /// <summary>
    /// A map kept sorted by key, by the keys' natural order or by a comparator. Null keys are
    /// refused.
    /// </summary>
    [Serializable]
    public abstract class SpcfTreeMap<K, V> : SpcfMap<K, V>
    {
        public abstract SpcfTreeMap<K, V> Clone();
    }
}
