using System;
using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// An ordered collection whose elements are reached by index. Two lists are equal when they
    /// hold equal items in the same order, whatever their kind, and equal lists have equal hash
    /// codes.
    /// </summary>
    [Serializable]
    public abstract class SpcfList<T> : SpcfCollection<T>
    {
        public abstract void Add(int index, T obj);

        public abstract T GetItem(int index);

        public abstract void SetItem(int index, T obj);

        public abstract void RemoveAt(int index);

        public abstract int IndexOf(T obj);

        public override bool Equals(object o)
        {
            if (o == this) return true;
            SpcfList<T> other = o as SpcfList<T>;
            if (other == null || other.Size != Size) return false;
            for (int i = 0; i < Size; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(GetItem(i), other.GetItem(i))) return false;
            }
            return true;
        }

        /// <summary>
        /// Each item's hash is added in order and the running sum multiplied by 31 first; a null
        /// item hashes as 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            for (int i = 0; i < Size; i++)
            {
                T item = GetItem(i);
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            }
            return hash;
        }
    }

    /// <summary>
    /// A list that is growable and can be copied.
    /// </summary>
    [Serializable]
    public abstract class SpcfArrayList<T> : SpcfList<T>
    {
        public abstract SpcfArrayList<T> Clone();
    }

    /// <summary>
    /// A list with no elements that cannot be changed: reads find nothing and every change that
    /// would add an element is refused.
    /// </summary>
    [Serializable]
    public abstract class SpcfEmptyList<T> : SpcfList<T>
    {
        public override bool Add(T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override void Add(int index, T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override bool AddAll(SpcfCollection<T> collection)
        {
            throw new SpcfUnsupportedOperationException();
        }

        /// <summary>
        /// Clearing an empty list leaves it as it is.
        /// </summary>
        public override void Clear()
        {
        }

        public override bool Contains(T obj)
        {
            return false;
        }

        public override bool Remove(T obj)
        {
            return false;
        }

        public override int Size
        {
            get { return 0; }
        }

        public override T GetItem(int index)
        {
            throw new SpcfIndexOutOfBoundsException("Index: " + index + ", Size: 0");
        }

        public override void SetItem(int index, T obj)
        {
            throw new SpcfUnsupportedOperationException();
        }

        public override void RemoveAt(int index)
        {
            throw new SpcfIndexOutOfBoundsException("Index: " + index + ", Size: 0");
        }

        public override int IndexOf(T obj)
        {
            return -1;
        }
    }
}
