using System;
using System.Collections;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
	/// <summary>
	/// RBTreeEnumerator is the type for internal use.  It doesn't implement
	/// any difference from the .Net IEnumerator interface.
	/// </summary>
  public class RBTreeEnumerator : IEnumerator
  {
    private RBTreeNode current;
    private RBTree tree;
    private bool started;
    private bool isValid;

    /// <summary>
    /// Constructor function
    /// The node will be set to the first node
    /// </summary>
    /// <param name="t"></param>
    internal RBTreeEnumerator(RBTree t)
    {
      tree = t;
      started = false;
      isValid = true;

      // Start on the leftmost node, which holds the smallest key. On an empty tree current stays
      // null, so the first MoveNext returns false.
      current = tree.root;
      if (current != null)
        while(current.Left != null)
          current = current.Left;
    }

    /// <summary>
    /// Return current, maybe will raise exceptions
    /// </summary>
    /// <returns></returns>
    public object Current
    {
      get
      {
        // Invalidation is checked before position, so a stale enumerator throws the modification
        // message even when it is also before the start or past the end.
        if (!isValid)
          throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
        if (!started)
          throw new InvalidOperationException("Before first element");
        if (current == null)
          throw new InvalidOperationException("After last element");
        return current.Key;
      }
    }
    /// <summary>
    /// Make move next
    /// </summary>
    /// <returns></returns>
    public bool MoveNext()
    {
      if (!isValid)
        throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
      // advance
      if (!started)
      {
        // The first call does not move. The constructor or Reset already placed current on the
        // leftmost node, so this call only reports whether the tree had one.
        started = true;
        // trivial case, handle root
        return (current != null);
      }
      else
      {
        // non-trivial case, real enumeration
        // already at end
        if (current == null)
          return false;

        // This is the inorderly enumeration of a tree, the architecture
        // is a recursive algorithm like the next recursive code:
        // 
        //   inorder_walk(node x)
        //     if x <> eof then
        //       inorder_walk(x.left)
        //       inorder_walk(x.right)
        //     else
        //       x has been enumerated
        //       x := x.nofather;

        if (current.Right == null)	// this is what left nodes do to return up
        {
          // upstairs alert! we don't have any right kid, so we got finished,
          // let's go up to father!
          RBTreeNode xTmp;
          // Climb while arriving from a right child, since that subtree is done; the first
          // ancestor reached from its left side is the in-order successor. Example: with root 2
          // and children 1 and 3, the climb from 1 stops at 2, and the climb from 3 passes 2 and
          // ends at null, which ends the walk.
          do
          {
            xTmp = current;
            current = current.Father;
          }
          while((current != null) && (current.Right == xTmp));	// this is the "return" from inorder_walk
        }
        else // the recursive case: the line "inorder_walk(x.right)"
        {
          // With a right subtree present, the successor is that subtree's leftmost node.
          current = current.Right;	// starting case
          // go down to search lowest kid
          while(current.Left != null)
            current = current.Left;
        }

        // Null here means the last node was passed. Later calls return false through the null
        // check above without moving.
        return (current != null);
      }
    }
    /// <summary>
    /// Reset current item to the first
    /// </summary>
    public void Reset()
    {
      if (!isValid)
        throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
      started = false;
      // Go back to the leftmost node with started cleared, so the next MoveNext yields that node
      // again rather than its successor.
      current = tree.root;

      if (current != null)
        while(current.Left != null)
          current = current.Left;
    }
    /// <summary>
    /// Invalidate this instance
    /// </summary>
    internal void Invalidate()
    {
      // Nothing in this class sets isValid back to true, so from now on Current, MoveNext and
      // Reset always throw.
      isValid = false;
    }
  }

	/// <summary>
	/// RBTreeNode Summary
	/// </summary>
  internal class RBTreeNode
  {
    private RBTreeNode father;
    private RBTreeNode left;
    private RBTreeNode right;
    private object key;
    private object valuePart;

    // red is false, black is true
    private bool color;

    /// <summary>
    /// Default constructor
    /// </summary>
    internal RBTreeNode()
    {
      key = null;
      valuePart = null;
      father = null;
      left = null;
      right = null;
      color = true;
    }
    /// <summary>
    /// Constructor with three params, the usable one
    /// </summary>
    /// <param name="k">Key value</param>
    /// <param name="v">Value value</param>
    /// <param name="fatherRBTreeNode">Father node</param>
    internal RBTreeNode(object k, object v, RBTreeNode fatherRBTreeNode)
    {
      key = k;
      valuePart = v;
      father = fatherRBTreeNode;
      left = null;
      right = null;
      // Nodes start with color true, which the field's comment defines as black.
      color = true;
    }

    /// <summary>
    /// Return key value of this node
    /// </summary>
    internal object Key
    {
      get
      {
        return key;
      }
      set
      {
        key = value;
      }
    }
    /// <summary>
    /// Return value of current node
    /// </summary>
    internal object Value
    {
      get
      {
        return valuePart;
      }
      set
      {
        valuePart = value;
      }
    }

    /// <summary>
    /// Return father node
    /// </summary>
    internal RBTreeNode Father
    {
      get
      {
        return father;
      }
      set
      {
        father = value;
      }
    }
    /// <summary>
    /// Return left node
    /// </summary>
    internal RBTreeNode Left
    {
      get
      {
        return left;
      }
      set
      {
        left = value;
      }
    }
    /// <summary>
    /// Return right node
    /// </summary>
    internal RBTreeNode Right
    {
      get
      {
        return right;
      }
      set
      {
        right=value;
      }
    }
    /// <summary>
    /// Return color of such rb-node
    /// </summary>
    internal bool Color
    {
      get
      {
        return color;
      }
      set
      {
        color = value;
      }
    }
  }

	/// <summary>
	/// RBTreeKeyValueList is th key / value list
	/// </summary>
  public class RBTreeKeyValueList : System.Collections.ICollection
  {
    /// <summary>
    /// key list env
    /// </summary>
    public const bool KeyList = true;
    /// <summary>
    /// value list env
    /// </summary>
    public const bool ValueList = false;

    /// <summary>
    /// This is a live view, not a copy: Count and enumeration read the tree as it is at the time of
    /// the call.
    /// </summary>
    private RBTree tree;
    private bool keyList;

    /// <summary>
    /// Default constructor should not be published
    /// </summary>
    /// <param name="t"></param>
    /// <param name="bKeyList"></param>
    internal RBTreeKeyValueList(RBTree t, bool bKeyList)
    {
      tree = t;
      keyList = bKeyList;
    }

    #region #ICollection Members

    /// <summary>
    /// Return enumerator
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator GetEnumerator()
    {
      if(keyList)
        return tree.GetKeyEnumerator();
      else
        return tree.GetValueEnumerator();
    }
    /// <summary>
    /// Return length of this list
    /// </summary>
    public int Count
    {
      get
      {
        return tree.Count;
      }
    }
    /// <summary>
    /// For thread safe
    /// </summary>
    public bool IsSynchronized
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Return myself
    /// </summary>
    public object SyncRoot
    {
      get
      {
        // IsSynchronized is false, so nothing here locks; callers that lock on this object only
        // exclude each other.
        return this;
      }
    }
    /// <summary>
    /// Copying to an array is not supported
    /// </summary>
    /// <param name="array"></param>
    /// <param name="index"></param>
    public void CopyTo(Array array, int index)
    {
      // This always throws, so callers that need an array must enumerate instead.
      throw new NotSupportedException();
    }
    #endregion
  }

	/// <summary>
	/// RBTreeKeyValueEnumerator Class
	/// </summary>
  public class RBTreeKeyValueEnumerator : IEnumerator
  {
    /// <summary>
    /// key list env
    /// </summary>
    public const bool KeyList = true;
    /// <summary>
    /// value list env
    /// </summary>
    public const bool ValueList = false;

    private bool keyList;
    private RBTreeNode current;
    private RBTree tree;
    private bool started;
    private bool isValid;

    /// <summary>
    /// Default constructor should not be public
    /// </summary>
    /// <param name="t"></param>
    /// <param name="bKeyList"></param>
    internal RBTreeKeyValueEnumerator(RBTree t, bool bKeyList)
    {
      tree = t;
      keyList = bKeyList;

      started = false;
      isValid = true;

      // Same leftmost start and walk as RBTreeEnumerator. keyList only decides whether Current
      // yields the key or the value.
      current = tree.root;
      if (current != null)
        while(current.Left != null)
          current = current.Left;
    }

    #region -IEnumerator Members
    /// <summary>
    /// Return current, maybe will raise exceptions
    /// </summary>
    /// <returns></returns>
    public object Current
    {
      get
      {
        if (!isValid)
          throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
        if (!started)
          throw new InvalidOperationException("Before first element");
        if (current == null)
          throw new InvalidOperationException("After last element");

        if (keyList)
          return current.Key;
        else
          return current.Value;
      }
    }
    /// <summary>
    /// Make move next
    /// </summary>
    /// <returns></returns>
    public bool MoveNext()
    {
      if (!isValid)
        throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
      // advance
      if (!started)
      {
        // The first call does not move, since current already sits on the leftmost node.
        started = true;
        // trivial case, handle root
        return (current != null);
      }
      else
      {
        // non-trivial case, real enumeration
        // already at end
        if (current == null)
          return false;

        // This is the inorderly enumeration of a tree, the architecture
        // is a recursive algorithm like the next recursive code:
        // 
        //   inorder_walk(node x)
        //     if x <> eof then
        //       inorder_walk(x.left)
        //       inorder_walk(x.right)
        //     else
        //       x has been enumerated
        //       x := x.nofather;

        if (current.Right == null)	// this is what left nodes do to return up
        {
          // upstairs alert! we don't have any right kid, so we got finished,
          // let's go up to father!
          RBTreeNode xTmp;
          // Climb past ancestors reached from their right child. The first one reached from its
          // left is next in order, and null past the root ends the walk.
          do
          {
            xTmp = current;
            current = current.Father;
          }
          while((current != null) && (current.Right == xTmp));	// this is the "return" from inorder_walk
        }
        else // the recursive case: the line "inorder_walk(x.right)"
        {
          current = current.Right;	// starting case
          // go down to search lowest kid
          while(current.Left != null)
            current = current.Left;
        }

        return (current != null);
      }
    }
    /// <summary>
    /// Reset current item to the first
    /// </summary>
    public void Reset()
    {
      if (!isValid)
        throw new InvalidOperationException("The RBTree was modified after the enumerator was created");
      started = false;
      current = tree.root;

      if (current != null)
        while(current.Left != null)
          current = current.Left;
    }
    #endregion

    #region -Internal
    /// <summary>
    /// Invalidate this instance
    /// </summary>
    internal void Invalidate()
    {
      // Once invalidated, Current, MoveNext and Reset all throw, and nothing here clears the flag.
      isValid = false;
    }
    #endregion
  }
}
