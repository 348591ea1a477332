using System;
using System.Collections;
using System.Reflection;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	/// <summary>
	/// SpcfArrayListImpl is the bridge between SPC ArrayList and .Net Framwork ArrayList
	/// </summary>
  public class SpcfArrayListImpl : SpcfArrayList, ICloneable
  {
    protected IList mThirdPartyList;

    // standard init w/capacity
    public SpcfArrayListImpl(int initialCapacity)
    {
      try
      {
        // A negative capacity is reported as an illegal argument.
        mThirdPartyList = new ArrayList(initialCapacity);        
      }
      catch (ArgumentOutOfRangeException x)
      {
        throw new SpcfIllegalArgumentException(x);
      }
    }
    // standard init w/default capacity of 10 elements
    public SpcfArrayListImpl()
    {
      mThirdPartyList = new ArrayList(10);
    }
    // standard init w/an already existing .Net list
    public SpcfArrayListImpl(IList thirdPartyList) 
    {
      if(null == thirdPartyList)
        throw new SpcfNullPointerException("thirdPartyList cannot be null");
      // The list is kept by reference, not copied, so changes made through it and through this
      // wrapper show up in both.
      mThirdPartyList = thirdPartyList;
    }
    // manually cast this instance to the appropriate
    // specific type, returns null if not applicable
    public IList ToSpecific()
    {
      return mThirdPartyList;
    }
    // add an object item at a given index in the array
    // raise an exception if index out of bounds
    public override void Add(int index, object obj)
    {
      try
      {
        // Insert accepts an index equal to Size, which appends. A negative index, or one past
        // Size, becomes an index error, and fixed-size or read-only lists become unsupported.
        mThirdPartyList.Insert(index, obj);
      }
      catch (ArgumentOutOfRangeException x)
      {
        throw new SpcfIndexOutOfBoundsException(x);
      }
      catch (NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // add all items in an existing instance of a SpcfCollection instance
    // to the end of the this list.  raise exception if the supplied
    // class is not a valid instance of SpcfCollection or if the operation
    // is not supported by this instance, guarantee that current list is rolled
    // back to its initial state if an exception is thrown.  return true if
    // all supplied objects were added to the end of this list (strong supplied
    // list instance is not null)
    public override bool AddAll(SpcfCollection collection)
    {
      bool bAdded = false;
      if(null == collection)
        throw new SpcfNullPointerException("collection cannot be null");

      try
      {
        // Items are added to a clone, which is swapped in only after every item succeeds, so a
        // failure midway leaves this list as it was. Clone throws if the wrapped list has no
        // public Clone, and that happens before anything changes.
        SpcfArrayListImpl tmp = (SpcfArrayListImpl)this.Clone();
        ISpcfIterator target = collection.Iterator;
        if(null == target)
          throw new SpcfNullPointerException("list iterator cannot be null");
        // The result is true if at least one item went in. An empty collection returns false and
        // still replaces the list with an equal copy.
        while(target.HasNext())
          if(tmp.Add(target.Next()))
            bAdded = true;
        mThirdPartyList = tmp.ToSpecific();
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch(NullReferenceException x)
      {
        throw new SpcfNullPointerException(x);
      }
      return bAdded;
    }
    // make a copy of this instance and return it as an object
    public override object Clone()
    {
      IList resolved;
      try
      {
        // IList has no Clone, so the runtime type's public Clone is found by reflection. For
        // ArrayList this is a shallow copy that shares the items. A Clone that returns something
        // other than an IList fails the cast and becomes a class cast error.
        resolved = (IList)mThirdPartyList.GetType().InvokeMember(
          "Clone", 
          BindingFlags.InvokeMethod,
          null, 
          mThirdPartyList, new object[]{} 
          );
      }
      catch (MissingMethodException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch (TargetException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch(AmbiguousMatchException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch(InvalidCastException x)
      {
        throw new SpcfClassCastException(x);
      }

      return new SpcfArrayListImpl(resolved);
    }
    // get a reference to an item in the array at an index
    // raise exceptions if index is out of bounds
    public override object GetItem(int index)
    {
      Object obj = null;
      try
      {
        obj = mThirdPartyList[index];
      }
      catch(ArgumentOutOfRangeException x)
      {
        throw new SpcfIndexOutOfBoundsException(x);
      }
      return obj;
    }
    // check to see if the specified item is in fact
    // in this collection
    public override bool Contains(object obj)
    {
      return mThirdPartyList.Contains(obj);
    }
    // return the index of the specified item
    // instance if it is present in this list
    // -1 otherwise
    public override int IndexOf(object obj)
    {
      return mThirdPartyList.IndexOf(obj);
    }
    // remove item at specified index of list
    public override void Remove(int index)
    {
      try
      {
        mThirdPartyList.RemoveAt(index);
      }
      catch(ArgumentOutOfRangeException x)
      {
        throw new SpcfIndexOutOfBoundsException(x);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // search for a specified object within this list
    // returns zero based index of list or -1 if not found
    // uses instance of ISpcfSearchStrategy if applicable
    // otherwise perform a default search
    public override int Search(object obj)
    {
      int nResult = -1;
      if(null == mSearchStrategy)
      {
        try
        {
          // BinarySearch is reached by reflection because IList lacks it, and it only gives
          // meaningful answers on a list already sorted by the default comparer. For ArrayList a
          // miss is any negative number, the complement of the insertion index. For example, -3
          // means the item would go at index 2.
          nResult = (int)mThirdPartyList.GetType().InvokeMember(
            "BinarySearch", 
            BindingFlags.InvokeMethod,
            null, 
            mThirdPartyList, 
            new Object[] {obj});
        }
        catch(Exception x)
        {
          // Every failure here, including comparison errors, surfaces as unsupported.
          throw new SpcfUnsupportedOperationException(x);
        }
      }
      else
      {
        try
        {
          // The strategy receives this wrapper, not the inner list, and anything it throws is
          // wrapped as an application error.
          nResult = mSearchStrategy.Search(this, obj);
        }
        catch(Exception x)
        {
          throw new SpcfApplicationException("exception occurred in ISpcfSearchStrategy instance", x);
        }
      }
      return nResult;
    }
    // replace object at index of current instance with object supplied
    public override void SetItem(int index, object obj)
    {
      try
      {
        mThirdPartyList[index] = obj;
      }
      catch(ArgumentOutOfRangeException x)
      {
        throw new SpcfIndexOutOfBoundsException(x);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // sort to list.  if this instance contains a native list reference
    // perform a default sort, otherwise if an instance of this class has
    // been supplied to this instance either in constructor or via mutator
    // invoke the instance's sort operation
    public override void Sort()
    {
      if(null == mSortStrategy)
      {
        try
        {
          // Sort is also reached by reflection, so a list without a public parameterless Sort ends
          // up as unsupported.
          mThirdPartyList.GetType().InvokeMember(
            "Sort", 
            BindingFlags.InvokeMethod,
            null, 
            mThirdPartyList, new Object[]{});
        }
        catch(Exception x)
        {
          throw new SpcfUnsupportedOperationException(x);
        }
      }
      else
      {
        try
        {
          mSortStrategy.Sort(this);
        }
        catch(Exception x)
        {
          throw new SpcfApplicationException("exception occurred in ISpcfSortStrategy instance", x);
        }
      }
    }
    // add an object to the end of the list, return
    // true if successfully added to the list
    // raise exception if object is not valid for the given list
    public override bool Add(object obj)
    {
      bool bAdded = false;
      try
      {
        // IList.Add returns the new index, or -1 when the item was not added.
        bAdded = (mThirdPartyList.Add(obj) > -1);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      return bAdded;
    }
    // remove all objects in the list and make it functionally empty
    public override void Clear()
    {
      try
      {
        mThirdPartyList.Clear();
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // alert if access to the array by many threads is synchronized
    public override bool IsSynchronized()
    {
      // This is always false, whatever the wrapped list reports.
      return false;
    }
    // remove specified object from array,
    // raise exception if object is not valid for the given list
    public override void Remove(object obj)
    {
      try
      {
        // Only the first equal item is removed, and an absent item is not an error.
        mThirdPartyList.Remove(obj);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // query number of items in the array
    public override int Size
    {
      get
      {
        return mThirdPartyList.Count;
      }
    }
    // return a new instance of an iterator to traverse items in this list
    public override ISpcfIterator Iterator
    {
      get
      {
        // This wraps the live enumerator. For ArrayList, changing the list during iteration makes
        // the next step throw.
        return new SpcfIteratorImpl(mThirdPartyList.GetEnumerator());
      }
    }
    object ICloneable.Clone()
    {
      return this.Clone();
    }
  }
	/// <summary>
	/// SpcfCollectionReadOnlyImpl lets you use a simple collection instance in .Net Framwork
	/// This is a read only collection
	/// </summary>
  public class SpcfCollectionReadOnlyImpl : SpcfCollection
  {
    protected ICollection mThirdPartyCollection;

    public SpcfCollectionReadOnlyImpl(ICollection thirdPartyCollection)
    {
      if(null == thirdPartyCollection)
        throw new SpcfNullPointerException("thirdPartyCollection cannot be null");
      // The collection is kept by reference, so views over a dictionary's Keys or Values follow
      // later changes to that dictionary.
      mThirdPartyCollection = thirdPartyCollection;
    }
    public override bool Add(object obj)
    {
      throw new SpcfUnsupportedOperationException();
    }
    public override bool AddAll(SpcfCollection collection)
    {
      throw new SpcfUnsupportedOperationException();
    }
    public override void Clear()
    {
      throw new SpcfUnsupportedOperationException();
    }
    public override bool Contains(object obj)
    {
      // Contains throws as well; only Size, IsSynchronized, Iterator and ToSpecific work.
      throw new SpcfUnsupportedOperationException();
    }
    public override bool IsSynchronized()
    {
      return false;
    }
    public override void Remove(object obj)
    {
      throw new SpcfUnsupportedOperationException();
    }
    public override int Size
    {
      get
      {
        return mThirdPartyCollection.Count;
      }
    }
    public System.Collections.ICollection ToSpecific()
    {
      return mThirdPartyCollection;
    }
    public override ISpcfIterator Iterator
    {
      get
      {
        return new SpcfIteratorImpl(mThirdPartyCollection.GetEnumerator());
      }
    }
  }
	/// <summary>
	/// SpcfHashMapImpl lets you use a simple Map in .Net Framwork
	/// Can be cloned
	/// </summary>
  public class SpcfHashMapImpl : SpcfHashMap, ICloneable
  {
    protected IDictionary mThirdPartyDictionary;

    // default constructor
    public SpcfHashMapImpl()
    {
      mThirdPartyDictionary = new Hashtable(10);
    }
    // constructor w/initial capacity
    public SpcfHashMapImpl(int initialCapacity)
    {
      try
      {
        mThirdPartyDictionary = new Hashtable(initialCapacity);
      }
      catch (ArgumentOutOfRangeException x)
      {
        throw new SpcfIllegalArgumentException(x);
      }
    }
    // constructor w/initial capacity and load factor
    public SpcfHashMapImpl(int initialCapacity, float loadFactor)
    {
      try
      {
        // Hashtable rejects a negative capacity or a load factor outside 0.1 to 1.0, and both
        // become illegal arguments.
        mThirdPartyDictionary = new Hashtable(initialCapacity, loadFactor);
      }
      catch (ArgumentOutOfRangeException x)
      {
        throw new SpcfIllegalArgumentException(x);
      }
    }
    // constructor w/dictionary
    public SpcfHashMapImpl(IDictionary thirdPartyDictionary)
    {
      if(null == thirdPartyDictionary)
        throw new SpcfNullPointerException("thirdPartyDictionary cannot be null");
      mThirdPartyDictionary = thirdPartyDictionary;
    }
    public System.Collections.IDictionary ToSpecific()
    {
      return mThirdPartyDictionary;
    }
    // add key value to map, return previously added key's value
    // add new key/value pairs only if not present, update only the value for
    // those keys that are in the map
    public override object Add(object key, object val)
    {
      Object prev = null;
      try
      {
        // Read the old value first. The Hashtable indexer returns null for a missing key, so null
        // means either no entry or a stored null. An existing entry is removed and re-added rather
        // than assigned through the indexer.
        prev = mThirdPartyDictionary[key];
        if(mThirdPartyDictionary.Contains(key))
          mThirdPartyDictionary.Remove(key);
        mThirdPartyDictionary.Add(key, val);
      }
      catch(ArgumentNullException x)
      {
        throw new SpcfNullPointerException(x);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      return prev;
    }
    // add given collection to this map, raise exception if map or key/value
    // collection is null.  this op is guaranteed to be atomic.  if exception
    // is thrown map is rolled back to its previous state
    public override void AddAll(SpcfMap map)
    {
      if(null == map)
        throw new SpcfNullPointerException("map cannot be null");
      try
      {
        // Work on a clone and swap it in only at the end, so a failure leaves this map unchanged.
        // A dictionary that is not ICloneable fails here before any change.
        SpcfHashMapImpl tmp = (SpcfHashMapImpl)this.Clone();
        SpcfCollection keys = map.KeyList;
        SpcfCollection vals = map.ValueList;
        if(null == keys || null == vals)
          throw new SpcfNullPointerException("key or value list cannot be null");

        ISpcfIterator kit = keys.Iterator;
        ISpcfIterator vit = vals.Iterator;
        if(null == kit || null == vit)
          throw new SpcfNullPointerException("key or value list iterator cannot be null");

        // Keys and values are paired by position, so this relies on the two iterators yielding in
        // matching order. It stops as soon as either runs out.
        while(kit.HasNext() && vit.HasNext())
          tmp.Add(kit.Next(), vit.Next());

        mThirdPartyDictionary = tmp.ToSpecific();
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch(NullReferenceException x)
      {
        throw new SpcfNullPointerException(x);
      }
    }
    // clear all KEY:VALUE PAIRS from this collection
    public override void Clear()
    {
      try
      {
        mThirdPartyDictionary.Clear();
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
    }
    // make a copy of this instance and return it as an object.
    public override object Clone()
    {
      if(false == (mThirdPartyDictionary is ICloneable))
        throw new SpcfUnsupportedOperationException("third party obj is not cloneable");
      SpcfHashMapImpl ret;
      // Cloning a Hashtable is shallow, so keys and values are shared with the copy.
      System.Collections.IDictionary obj = (System.Collections.IDictionary)((ICloneable)mThirdPartyDictionary).Clone();
      ret = new SpcfHashMapImpl(obj);
      return ret;
    }
    // return true if a given key is present in the map
    public override bool ContainsKey(object key)
    {
      bool ret = false;
      try
      {
        ret = mThirdPartyDictionary.Contains(key);
      }
      catch(ArgumentNullException x)
      {
        throw new SpcfNullPointerException(x);
      }
      return ret;
    }
    // return true if a given value is present in the map
    // linear search, don't use if you need performance
    public override bool ContainsValue(object val)
    {
      // Null is checked separately because calling Equals on a null argument would throw.
      if(null == val)
        return ContainsNullValue();
      else
      {
        // The argument's Equals decides each match.
        IEnumerator etr = mThirdPartyDictionary.Values.GetEnumerator();
        while(etr.MoveNext())
          if (val.Equals(etr.Current))
            return true;
        return false;
      }
    }
    // linear search for a null value to find out if it is contained
    private bool ContainsNullValue()
    {
      IEnumerator etr = mThirdPartyDictionary.Values.GetEnumerator();
      while(etr.MoveNext())
        if(etr.Current == null)
          return true;
      return false;
    }
    // return object reference in map based on its
    // key value. will return null if object is not present
    public override object GetItem(object key)
    {
      Object prev = null;
      try
      {
        // A missing key gives null, just like a key stored with a null value; only a null key
        // throws.
        prev = mThirdPartyDictionary[key];
      }
      catch(ArgumentNullException x)
      {
        throw new SpcfNullPointerException(x);
      }
      return prev;
    }
    // report if this map is synchronized or not in thread safety
    public override bool IsSynchronized()
    {
      // Unlike the list wrapper, this reports the wrapped dictionary's own setting.
      return mThirdPartyDictionary.IsSynchronized;
    }
    // remove object and key from map, return object value
    // will return null if object is not present
    public override object Remove(object key)
    {
      Object prev = null;
      try
      {
        prev = mThirdPartyDictionary[key];
        // Removing an absent key is a no-op, so the result is null.
        mThirdPartyDictionary.Remove(key);
      }
      catch(NotSupportedException x)
      {
        throw new SpcfUnsupportedOperationException(x);
      }
      catch(ArgumentNullException x)
      {
        throw new SpcfNullPointerException(x);
      }
      return prev;
    }
    // query size of map
    public override int Size
    {
      get
      {
        return mThirdPartyDictionary.Count;
      }
    }
    // get key list as a list instance that implements itself, read only
    public override SpcfCollection KeyList
    {
      get
      {
        // Each call builds a new read-only view over the live Keys collection.
        return new SpcfCollectionReadOnlyImpl(mThirdPartyDictionary.Keys);
      }
    }
    // get value list as a list instance that implements itself, read only
    public override SpcfCollection ValueList
    {
      get
      {
        return new SpcfCollectionReadOnlyImpl(mThirdPartyDictionary.Values);
      }
    }
    object ICloneable.Clone()
    {
      return this.Clone();
    }
  }
}
