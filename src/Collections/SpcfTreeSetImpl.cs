/*
 * Implements a sorted set on an RBTree whose keys are the members and whose values are left
 * unused; an optional comparator fixes the order. Mutating methods check membership before
 * touching the tree. ArgumentException, SpcfClassCastException and NotSupportedException raised by
 * the tree are turned into Spcf exceptions. AddAll and Clone both work by cloning the tree and
 * wrapping the copy through the private constructor.
 */
using System;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	/// <summary>
	/// This class implements the SpcfTreeSet.
	/// </summary>

	[Serializable]
	public class SpcfTreeSetImpl<T> : SpcfTreeSet<T>, ICloneable
	{
		protected RBTree<T, object> mThirdPartyTreeSet;
		
		public SpcfTreeSetImpl(ISpcfComparator<T> c)
		{
			mThirdPartyTreeSet = new RBTree<T, object>(c);
		}
		
		public SpcfTreeSetImpl()
		{
			mThirdPartyTreeSet = new RBTree<T, object>();
		}
		
		/// <summary>
		/// Wraps the given tree as is; Clone uses this to give the copy its own cloned tree.
		/// </summary>
		private SpcfTreeSetImpl(RBTree<T, object> rbTree)
		{
			SpcfParamValidator.CheckIsNotNull(rbTree, "rbTree");
			mThirdPartyTreeSet = rbTree;
		}
		
		public RBTree<T, object> ToSpecific()
		{
			return mThirdPartyTreeSet;
		}

		/// <summary>
		/// Returns true only when obj was absent and has now been inserted; the local named
		/// contains holds that result. The null check runs for reference values, null included, and
		/// is skipped for value types.
		/// </summary>
		public override bool Add(T obj)
		{
			bool contains = false;
			if(!(obj is ValueType))
				SpcfParamValidator.CheckIsNotNull(obj, "obj");
			try
			{
				if (!mThirdPartyTreeSet.Contains(obj))
				{
					mThirdPartyTreeSet.Add(obj);
					contains = true;
				}
			}
			catch (SpcfClassCastException classCastException)
			{
				throw new SpcfIllegalArgumentException(classCastException);
			}
			catch(System.ArgumentException argumentException)
			{
				throw new SpcfIllegalArgumentException(argumentException);
			}
			return contains;
		}
		
		/// <summary>
		/// Elements go into a clone, and this set's tree is replaced only after every element has
		/// been added. An exception partway through therefore leaves this set as it was. modified
		/// becomes true if at least one element was new.
		/// </summary>
		public override bool AddAll(SpcfCollection<T> collection)
		{
			bool modified = false;
			SpcfParamValidator.CheckIsNotNull(collection, "collection");
			try
			{
				SpcfTreeSetImpl<T> treeSet = (SpcfTreeSetImpl<T>)this.Clone();
				ISpcfIterator<T> colIt = collection.Iterator;
				SpcfParamValidator.CheckIsNotNull(colIt, "colIt");		
				while(colIt.HasNext()) 
				{
					if (treeSet.Add(colIt.Next())) 
					{
						modified = true;				
					}
				}
				this.mThirdPartyTreeSet = treeSet.ToSpecific();
			}
			catch(NotSupportedException notSupportedException)
			{
				throw new SpcfUnsupportedOperationException(notSupportedException);
			}
			catch (NullReferenceException nullReferenceException)
			{
				throw new SpcfNullPointerException(nullReferenceException);
			}
			return modified;
			
		}
		
		public override void Clear()
		{
			try
			{
				mThirdPartyTreeSet.Clear();
			}
			catch(NotSupportedException notSupportedException)
			{
				throw new SpcfUnsupportedOperationException(notSupportedException);
			}
		}

		/// <summary>
		/// Returns whether obj was present; the tree is asked to remove it only after Contains
		/// confirms it.
		/// </summary>
		public override bool Remove(T obj)
		{
			if(!(obj is ValueType))
				SpcfParamValidator.CheckIsNotNull(obj, "obj");
			try
			{
				bool contains = mThirdPartyTreeSet.Contains(obj);
				if (contains)
					mThirdPartyTreeSet.Remove(obj);
				return contains;
			}
			catch(NotSupportedException notSupportedException)
			{
				throw new SpcfUnsupportedOperationException(notSupportedException);
			}
			catch (ArgumentException argumentException)
			{
				throw new SpcfIllegalArgumentException(argumentException);
			}
			catch (SpcfClassCastException classCastException)
			{
				throw new SpcfIllegalArgumentException(classCastException);
			}
		}
		
		public override int Size
		{
			get
			{
				return mThirdPartyTreeSet.Count;
			}
		}
		
       public override ISpcfIterator<T> Iterator
        {
            get{
                return new SpcfIteratorImpl<T>(mThirdPartyTreeSet.GetEnumerator());
            }
        }
		
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		
		public override SpcfTreeSet<T> Clone()
		{			
			RBTree<T, object>  rbTree = (RBTree<T, object>) mThirdPartyTreeSet.Clone();
			return new SpcfTreeSetImpl<T>(rbTree);			
		}
		
		public override bool Contains(T obj)
		{
			try
			{
				if(!(obj is ValueType))
					SpcfParamValidator.CheckIsNotNull(obj, "obj");
				return mThirdPartyTreeSet.Contains(obj);				
				
			}
			catch(ArgumentException argumentException)
			{
				throw new SpcfIllegalArgumentException(argumentException);
			}
			catch(SpcfClassCastException classCastException)
			{
				throw new SpcfIllegalArgumentException(classCastException);
			}
		}
		
		public override object[] ToArray()
		{
			return SpcfToArrayImpl.ToArray(this);
		}
		
		public override E[] ToArray<E>(E[] a)
		{
			return SpcfToArrayImpl.ToArray(a ,this);
		}
		
		/// <summary>
		/// Smallest and largest members come from the tree's Min and Max under its ordering.
		/// </summary>
		public override T First()
		{
			return mThirdPartyTreeSet.Min;
		}
		
		public override T Last()
		{
			return mThirdPartyTreeSet.Max;
		}
		
		/// <summary>
		/// Any exception raised while reading the tree's comparator yields null instead.
		/// </summary>
		public override ISpcfComparator<T> Comparator()
		{
			try
			{
				return mThirdPartyTreeSet.Comparator;
			}
			catch (Exception)
			{
				return null;
			}
		}
		
	}
}
