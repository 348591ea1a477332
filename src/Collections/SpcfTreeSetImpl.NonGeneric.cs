/*
 * Keeps a sorted set of distinct, non-null objects in an RBTree and presents it through the
 * SpcfTreeSet contract, turning .NET and comparator exceptions into Spcf exception types. Add
 * consults Contains first, so a duplicate is left alone and reported with false. AddAll adds into
 * a clone and stores the clone's tree in the field only after every item has gone in, so an
 * exception part-way leaves the field pointing at the tree it had before. Clone copies the tree
 * with RBTree.Clone and wraps the copy with the private constructor.
 */
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Lang;
using Intuit.Spc.Foundations.PortabilitySpecific;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	public class SpcfTreeSetImpl : SpcfTreeSet, ICloneable
	{
        /// <summary>
        /// Holds every element; AddAll replaces this reference, so a tree obtained earlier from
        /// ToSpecific can stop being the one this set uses.
        /// </summary>
        protected RBTree mThirdPartyTreeSet;
	    /// <summary>
	    /// Element order and equality come from c, which is handed straight to the tree.
	    /// </summary>
	    public SpcfTreeSetImpl(ISpcfComparator c)
        {
            this.mThirdPartyTreeSet = new RBTree(c);
        }

        /// <summary>
        /// Leaves ordering to the RBTree parameterless constructor.
        /// </summary>
        public SpcfTreeSetImpl()
        {
            this.mThirdPartyTreeSet = new RBTree();   
        }

	    /// <summary>
	    /// Used by Clone to wrap a tree that is already built; refusing null keeps the field
	    /// non-null for every instance.
	    /// </summary>
	    private SpcfTreeSetImpl(RBTree rbTree)
	    {
            if (rbTree == null)
                throw new SpcfNullPointerException("rbTree cannot be null");
            this.mThirdPartyTreeSet = rbTree;
	    }

	    /// <summary>
	    /// Returns the live tree rather than a copy, so changes made through it show up in this
	    /// set.
	    /// </summary>
	    public RBTree ToSpecific()
	    {
	        return this.mThirdPartyTreeSet;
	    }

        public override bool Add(Object obj)
        {
            bool mustInsert = false;
            if (obj == null)
                throw new SpcfNullPointerException();
            try
            {
                // Checking Contains first is what makes a duplicate return false instead of
                // reaching RBTree.Add.
                if (!this.mThirdPartyTreeSet.Contains(obj))
                {
                    this.mThirdPartyTreeSet.Add(obj);
                    mustInsert = true;
                }
            }catch (SpcfClassCastException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            return mustInsert;
        }

        public override bool AddAll(SpcfCollection collection)
        {
            bool mustInsert = false;
            if (collection == null)
                throw new SpcfNullPointerException("collection cannot be null");
            try
            {
                // The clone's Add applies the null and duplicate rules to each item, and this set
                // stays untouched until the loop finishes.
                SpcfTreeSetImpl backup = (SpcfTreeSetImpl)this.Clone();
                ISpcfIterator it = collection.Iterator;
                if (it == null)
                    throw new SpcfNullPointerException("collection iterator cannot be null");
                while (it.HasNext())
                {
                    Object item = it.Next();
                    // mustInsert ends true if at least one item was new, e.g. adding {1, 2} to {1}
                    // returns true, while adding {1} to {1} returns false.
                    if (backup.Add(item))
                    {
                        mustInsert = true;
                    }
                }

                this.mThirdPartyTreeSet = backup.ToSpecific();

            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            catch (NullReferenceException ex)
            {
                throw new SpcfNullPointerException(ex);
            }
            
            return mustInsert;
        }

        public override void Clear()
        {
            try
            {
                this.mThirdPartyTreeSet.Clear();
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            return;
        }

        public override bool IsSynchronized()
        {
            return this.mThirdPartyTreeSet.IsSynchronized;
        }

        /// <summary>
        /// Returns nothing, so callers cannot tell from this call whether obj was present.
        /// </summary>
        public override void Remove(Object obj)
        {
            if (obj == null)
                throw new SpcfNullPointerException();
            try
            {
                this.mThirdPartyTreeSet.Remove(obj);   
            }
            catch (NotSupportedException e)
            {
                throw new SpcfUnsupportedOperationException(e);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (SpcfClassCastException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            return;
        }

        public override int Size
        {
            get { return this.mThirdPartyTreeSet.Count; }
        }

        public override ISpcfIterator Iterator
        {
            // Each access wraps a fresh enumerator of the tree.
            get { return new SpcfIteratorImpl(this.mThirdPartyTreeSet.GetEnumerator()); }
        }

        /// <summary>
        /// Forwards to the public override so both routes return a SpcfTreeSetImpl.
        /// </summary>
        Object ICloneable.Clone()
        {
            return this.Clone();
        }

        public override Object Clone()
        {
            RBTree nativeSetClone = (RBTree)this.mThirdPartyTreeSet.Clone();
            return new SpcfTreeSetImpl(nativeSetClone);
        }
        

        public override bool Contains(Object obj)
        {
            try
            {
                // Null is rejected before reaching the tree, matching Add and Remove.
                if (obj == null)
                    throw new SpcfNullPointerException();
                return this.mThirdPartyTreeSet.Contains(obj);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (SpcfClassCastException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }


        
	}
}
