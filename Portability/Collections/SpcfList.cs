using System;

namespace Intuit.Spc.Foundations.Portability.Collections
{
    /// <summary>
    /// An ordered collection whose elements are reached by index.
    /// </summary>
    [Serializable]
    public abstract class SpcfList<T> : SpcfCollection<T>
    {
        public abstract void Add(int index, T obj);

        public abstract T GetItem(int index);

        public abstract void SetItem(int index, T obj);

        public abstract void RemoveAt(int index);

        public abstract int IndexOf(T obj);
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
