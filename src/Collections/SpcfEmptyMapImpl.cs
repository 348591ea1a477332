/*
 * Acts as a fixed empty map: calls that would add entries throw, while lookups, removal and
 * clearing behave as on a map with nothing in it.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>
    /// A map with no entries that cannot be changed: adding is refused, lookups find nothing and
    /// its key and value lists are empty.
    /// </summary>
    [Serializable]
    internal class SpcfEmptyMapImpl<K, V> : SpcfMap<K, V>
    {
        public override V Add(K key, V val)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override void AddAll(SpcfMap<K, V> map)
        {
            throw new SpcfUnsupportedOperationException();
        }

        /// <summary>
        /// There is nothing to clear, so this returns quietly instead of throwing as Add does.
        /// </summary>
        public override void Clear()
        {
        }

        public override bool ContainsKey(K key)
        {
            return false;
        }

        public override bool ContainsValue(V val)
        {
            return false;
        }

        public override V GetItem(K key)
        {
            // Gives the same result a missing key gives: null for a reference type V, zero for a
            // numeric one.
            return default(V);
        }

        public override V Remove(K key)
        {
            return default(V);
        }

        public override int Size
        {
            get { return 0; }
        }

        public override SpcfCollection<K> KeyList
        {
            // Builds a new empty set on each read, while ValueList hands back one shared empty
            // list.
            get { return new SpcfEmptySetImpl<K>(); }
        }

        public override SpcfCollection<V> ValueList
        {
            get { return SpcfEmptyListImpl<V>.Instance; }
        }
    }
}
