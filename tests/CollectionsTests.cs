/*
 * Exercises the collections made by the factory through their portable interfaces: array lists,
 * sets, maps, queues, stacks, iterators and the empty collections. The tests check contents,
 * order, return values and the portable exception each misuse throws. The array-list tests change
 * the global platform version string to get the variant with change events, and they restore it in
 * finally. For that reason they sit in a collection that xUnit runs apart from the others. Shared
 * helpers drive or fill a collection, so the same checks run against several implementations.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.PortabilitySpecific.Collections;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    /// <summary>
    /// Tests that change SpcfSystem.RunningAsPlatformVersionString run alone, as it is global.
    /// </summary>
    [CollectionDefinition("Platform", DisableParallelization = true)]
    public class PlatformCollection
    {
    }

    /// <summary>
    /// Orders ints from largest to smallest by comparing y with x. The tree tests use it to show
    /// that a supplied comparator replaces natural order.
    /// </summary>
    internal class ReverseComparator : ISpcfComparator<int>
    {
        public int Compare(int x, int y)
        {
            return y.CompareTo(x);
        }
    }

    [Collection("Platform")]
    public class ArrayListTests
    {
        /// <summary>
        /// Runs one fixed script against an array list and leaves it empty. The list must start
        /// empty for the asserted contents to hold, and each implementation and constructor gets
        /// the same checks.
        /// </summary>
        private static void CheckListOperations(SpcfArrayList<string> list)
        {
            Assert.True(list.Add("b"));
            // An indexed Add inserts before the item at that index, so "b" becomes a, b. Then "d"
            // is appended, and SetItem(2) replaces it with "c", which leaves three items.
            list.Add(0, "a");
            list.Add("d");
            list.SetItem(2, "c");
            Assert.Equal("a", list.GetItem(0));
            Assert.Equal(2, list.IndexOf("c"));
            Assert.True(list.Contains("b"));
            Assert.Equal(3, list.Size);
            Assert.Equal(new[] { "a", "b", "c" }, list.ToList());
            Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());
            // A zero-length array argument still yields all three items, so this overload sizes
            // its result itself.
            Assert.Equal(new[] { "a", "b", "c" }, list.ToArray(new string[0]));

            // The clone is independent: adding "x" leaves the list at three items. AddAll then
            // appends all four items of the clone, which gives seven.
            SpcfArrayList<string> clone = list.Clone();
            clone.Add("x");
            Assert.Equal(3, list.Size);
            Assert.True(list.AddAll(clone));
            Assert.Equal(new[] { "a", "b", "c", "a", "b", "c", "x" }, list.ToList());

            // RemoveAt(0) drops the first "a" and Remove("x") the only "x". Removing an absent
            // item returns false and changes nothing, so five items remain.
            list.RemoveAt(0);
            Assert.True(list.Remove("x"));
            Assert.False(list.Remove("zz"));
            Assert.Equal(new[] { "b", "c", "a", "b", "c" }, list.ToList());
            // With five items the valid indices are 0 to 4, so 5 is the first read out of range.
            // Negative and far-off indices fail for SetItem, RemoveAt and the inserting Add alike.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => list.GetItem(5));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => list.SetItem(-1, "q"));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => list.RemoveAt(9));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => list.Add(9, "q"));
            list.Clear();
            Assert.Equal(0, list.Size);
        }

        [Fact]
        public void DefaultPlatformGivesTheArrayList()
        {
            // A guard: if the global version were left at 3.0, the factory would return the other
            // list type.
            Assert.False(SpcfSystem.RunningAsPlatformVersionString.StartsWith("3.0"));
            SpcfArrayList<string> list = Spcf.Factory.CreateArrayList<string>();
            Assert.IsType<SpcfArrayListImpl<string>>(list);
            CheckListOperations(list);
            // The script holds up to seven items, more than the initial capacity of 2.
            CheckListOperations(Spcf.Factory.CreateArrayList<string>(2));
        }

        [Fact]
        public void Platform30GivesTheListWithChangeEvents()
        {
            string before = SpcfSystem.RunningAsPlatformVersionString;
            // The list made inside the try keeps its event-raising type after finally restores the
            // version. So the type is fixed when the list is created.
            SpcfSystem.RunningAsPlatformVersionString = "3.0";
            SpcfArrayList<string> list;
            try
            {
                list = Spcf.Factory.CreateArrayList<string>();
                Assert.IsType<SpcfArrayList30Impl<string>>(Spcf.Factory.CreateArrayList<string>(4));
            }
            finally
            {
                SpcfSystem.RunningAsPlatformVersionString = before;
            }
            SpcfArrayList30Impl<string> observed = Assert.IsType<SpcfArrayList30Impl<string>>(list);
            List<NotifyCollectionChangedAction> actions = new List<NotifyCollectionChangedAction>();
            int propertyChanges = 0;
            observed.CollectionChanged += (s, e) => actions.Add(e.Action);
            observed.PropertyChanged += (s, e) => propertyChanges++;

            // Two adds, one replace and two removals each raise one collection event. The failed
            // Remove raises none and Clear raises Reset, which gives the six actions asserted
            // below.
            list.Add("a");
            list.Add(0, "b");
            list.SetItem(1, "c");
            list.RemoveAt(0);
            list.Remove("c");
            Assert.False(list.Remove("absent"));
            list.Clear();
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add,
                NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove,
                NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Reset }, actions);
            // The handler counts notifications for any property, and six are expected across the
            // six successful changes.
            Assert.Equal(6, propertyChanges);
            // Running the shared script afterwards shows that raising events leaves the list's
            // behaviour the same.
            CheckListOperations(list);
        }

        [Fact]
        public void CollectionsUtilSortsAndSearchesAndRefusesNullCompare()
        {
            SpcfCollectionsUtil util = Spcf.Factory.CreateCollectionsUtil();
            SpcfArrayList<int> list = Spcf.Factory.CreateArrayList<int>();
            foreach (int i in new[] { 5, 1, 4, 2 }) list.Add(i);
            // Sorting 5, 1, 4, 2 gives 1, 2, 4, 5. BinarySearch then finds 4 at index 2 and
            // returns a negative value for the absent 3; the test relies only on that sign.
            util.Sort(list);
            Assert.Equal(new[] { 1, 2, 4, 5 }, list.ToList());
            Assert.Equal(2, util.BinarySearch(list, 4));
            Assert.True(util.BinarySearch(list, 3) < 0);

            SpcfArrayList<string> words = Spcf.Factory.CreateArrayList<string>();
            words.Add("b");
            words.Add("a");
            util.Sort(words);
            Assert.Equal(new[] { "a", "b" }, words.ToList());

            SpcfArrayList<string> oneNull = Spcf.Factory.CreateArrayList<string>();
            oneNull.Add(null);
            // A null element makes both search and sort fail with
            // SpcfUnsupportedOperationException instead of placing null at one end.
            Assert.Throws<SpcfUnsupportedOperationException>(() => util.BinarySearch(oneNull, "a"));
            words.Add(null);
            Assert.Throws<SpcfUnsupportedOperationException>(() => util.Sort(words));
        }
    }

    public class SetTests
    {
        [Fact]
        public void HashSetHoldsEachElementOnceWithNull()
        {
            SpcfHashSet<string> set = Spcf.Factory.CreateHashSet<string>();
            // Adding a duplicate returns false, and null can be stored as an element, so the size
            // is 2.
            Assert.True(set.Add("a"));
            Assert.False(set.Add("a"));
            Assert.True(set.Add(null));
            Assert.True(set.Contains(null));
            Assert.Equal(2, set.Size);
            // The clone is taken before the removal, so it still holds "a" after the original
            // loses it.
            SpcfHashSet<string> clone = set.Clone();
            Assert.True(set.Remove("a"));
            Assert.False(set.Remove("a"));
            Assert.True(clone.Contains("a"));

            SpcfArrayList<string> list = Spcf.Factory.CreateArrayList<string>();
            list.Add("x");
            list.Add("x");
            list.Add("y");
            // Building from the list collapses the two "x" items into one. AddAll returns true the
            // first time because x and y are new to the set, and false the second time when
            // nothing changes.
            SpcfHashSet<string> fromList = Spcf.Factory.CreateHashSet<string>(list);
            Assert.Equal(2, fromList.Size);
            Assert.True(set.AddAll(fromList));
            Assert.False(set.AddAll(fromList));
            // The set now holds null, x and y. Copying it into a .NET HashSet makes the comparison
            // ignore iteration order.
            Assert.Equal(new HashSet<string> { null, "x", "y" }, new HashSet<string>(set));
            Assert.Equal(0, Spcf.Factory.CreateHashSet<string>(5).Size);
        }

        [Fact]
        public void TreeSetKeepsSortedOrder()
        {
            SpcfTreeSet<string> set = Spcf.Factory.CreateTreeSet<string>();
            // The duplicate "apple" is dropped, iteration follows string order, and First and Last
            // give the two ends. A null Comparator means natural ordering.
            foreach (string s in new[] { "pear", "apple", "fig", "apple" }) set.Add(s);
            Assert.Equal(new[] { "apple", "fig", "pear" }, set.ToList());
            Assert.Equal("apple", set.First());
            Assert.Equal("pear", set.Last());
            Assert.Null(set.Comparator());

            // The clone gains "kiwi" without touching the original. AddAll then merges it, and
            // kiwi falls into its sorted place between fig and pear.
            SpcfTreeSet<string> clone = set.Clone();
            clone.Add("kiwi");
            Assert.Equal(3, set.Size);
            Assert.True(set.AddAll(clone));
            Assert.Equal(new[] { "apple", "fig", "kiwi", "pear" }, set.ToList());
            Assert.True(set.Remove("fig"));
            Assert.False(set.Contains("fig"));
        }

        [Fact]
        public void TreeSetRulesAndErrors()
        {
            ReverseComparator reverse = new ReverseComparator();
            // With the reverse comparator, 2, 9, 5 iterate as 9, 5, 2, and Comparator returns that
            // same instance.
            SpcfTreeSet<int> numbers = Spcf.Factory.CreateTreeSet<int>(reverse);
            foreach (int i in new[] { 2, 9, 5 }) numbers.Add(i);
            Assert.Equal(new[] { 9, 5, 2 }, numbers.ToList());
            Assert.Same(reverse, numbers.Comparator());

            SpcfTreeSet<string> set = Spcf.Factory.CreateTreeSet<string>();
            // Null elements are refused, and First on an empty set throws instead of returning a
            // default value.
            Assert.Throws<SpcfArgumentNullException>(() => set.Add(null));
            Assert.Throws<SpcfNoSuchElementException>(() => set.First());
            set.Add("a");
            set.Add("b");
            // The iterator fails fast. After one Next, adding "c" to the set makes the following
            // Next throw SpcfConcurrentModificationException.
            ISpcfIterator<string> it = set.Iterator;
            it.Next();
            set.Add("c");
            Assert.Throws<SpcfConcurrentModificationException>(() => it.Next());

            // Plain objects have no natural order. The first add needs no comparison and succeeds;
            // the second must compare and is refused.
            SpcfTreeSet<object> mixed = Spcf.Factory.CreateTreeSet<object>();
            mixed.Add(new object());
            Assert.Throws<SpcfIllegalArgumentException>(() => mixed.Add(new object()));
        }

        [Fact]
        public void EmptyCollectionsHaveNothingAndRefuseAdding()
        {
            SpcfList<string> list = Spcf.Factory.CreateEmptyList<string>();
            SpcfSet<string> set = Spcf.Factory.CreateEmptySet<string>();
            SpcfMap<string, int> map = Spcf.Factory.CreateEmptyMap<string, int>();
            Assert.Equal(0, list.Size + set.Size + map.Size);
            Assert.False(list.Iterator.HasNext());
            Assert.False(set.Iterator.MoveNext());
            // The empty set's iterator gives SpcfUnsupportedOperationException here, not the
            // no-such-element error that the array-list iterator gives.
            Assert.Throws<SpcfUnsupportedOperationException>(() => set.Iterator.Next());
            Assert.Empty(map.KeyList);
            Assert.Empty(list.ToArray());
            // Adding to any empty collection throws. Remove, ContainsKey and Clear are quiet
            // no-ops, while GetItem(0) is out of range.
            Assert.Throws<SpcfUnsupportedOperationException>(() => list.Add("a"));
            Assert.Throws<SpcfUnsupportedOperationException>(() => set.Add("a"));
            Assert.Throws<SpcfUnsupportedOperationException>(() => map.Add("a", 1));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => list.GetItem(0));
            Assert.False(list.Remove("a"));
            Assert.False(map.ContainsKey("a"));
            list.Clear();
            // An empty map equals a fresh empty hash map, so equality goes by contents and not by
            // type.
            Assert.Equal(map, Spcf.Factory.CreateHashMap<string, int>());
        }
    }

    public class MapTests
    {
        /// <summary>
        /// Inserts three pairs out of alphabetical order, so sorted maps visibly reorder them and
        /// linked maps visibly keep insertion order.
        /// </summary>
        private static void Fill(SpcfMap<string, int> map)
        {
            map.Add("pear", 3);
            map.Add("apple", 1);
            map.Add("fig", 2);
        }

        [Fact]
        public void HashMapAddsReplacesAndRemoves()
        {
            SpcfHashMap<string, int> map = Spcf.Factory.CreateHashMap<string, int>();
            Fill(map);
            // Add returns the replaced value, 3 for pear, and the value type's default, 0, for a
            // new key. Remove likewise returns the removed value, or 0 when the key is absent.
            Assert.Equal(3, map.Add("pear", 4));
            Assert.Equal(0, map.Add("kiwi", 5));
            Assert.Equal(4, map.GetItem("pear"));
            Assert.True(map.ContainsKey("fig"));
            Assert.True(map.ContainsValue(5));
            // Pear now holds 4, so no value is 3.
            Assert.False(map.ContainsValue(3));
            Assert.Equal(5, map.Remove("kiwi"));
            Assert.Equal(0, map.Remove("kiwi"));
            Assert.Equal(new HashSet<string> { "pear", "apple", "fig" }, new HashSet<string>(map.KeyList));
            // The values are pear 4, apple 1 and fig 2, which sum to 7.
            Assert.Equal(7, map.ValueList.Sum());
            Assert.Throws<SpcfUnsupportedOperationException>(() => map.KeyList.Add("x"));
            Assert.Throws<SpcfUnsupportedOperationException>(() => map.ValueList.Add(1));

            // The clone gains plum without touching the map. After AddAll copies plum over, both
            // hold the same pairs, so they are equal and hash alike.
            SpcfHashMap<string, int> clone = map.Clone();
            clone.Add("plum", 9);
            Assert.False(map.ContainsKey("plum"));
            map.AddAll(clone);
            Assert.Equal(clone, map);
            Assert.Equal(clone.GetHashCode(), map.GetHashCode());
            // The hash map refuses null keys with SpcfArgumentNullException, while the tree map
            // below uses SpcfNullPointerException.
            Assert.Throws<SpcfArgumentNullException>(() => map.Add(null, 1));
            Assert.Equal(0, Spcf.Factory.CreateHashMap<string, int>(3).Size);
        }

        [Fact]
        public void LinkedHashMapKeepsInsertionOrder()
        {
            SpcfLinkedHashMap<string, int> map = Spcf.Factory.CreateLinkedHashMap<string, int>();
            Fill(map);
            // Replacing pear's value keeps pear in first position; only new keys go to the end.
            Assert.Equal(3, map.Add("pear", 30));
            map.Add("kiwi", 4);
            Assert.Equal(new[] { "pear", "apple", "fig", "kiwi" }, map.KeyList.ToList());
            Assert.Equal(new[] { 30, 1, 2, 4 }, map.ValueList.ToList());
            Assert.Equal(1, map.Remove("apple"));
            Assert.Equal(new[] { "pear", "fig", "kiwi" }, map.KeyList.ToList());
            Assert.Equal(new[] { 30, 2, 4 }, map.ValueList.ToList());

            // Clone is typed as SpcfHashMap, yet its values come back as 30, 20, 4, so it keeps
            // insertion order. Changing fig there leaves the original at 2.
            SpcfHashMap<string, int> clone = map.Clone();
            clone.Add("fig", 20);
            Assert.Equal(2, map.GetItem("fig"));
            Assert.Equal(new[] { 30, 20, 4 }, clone.ValueList.ToList());
            // The first AddAll only updates fig's value in place. Once plum is in the clone, the
            // second AddAll appends it at the end.
            map.AddAll(clone);
            clone.Add("plum", 5);
            map.AddAll(clone);
            Assert.Equal(new[] { "pear", "fig", "kiwi", "plum" }, map.KeyList.ToList());
            Assert.Equal(new[] { 30, 20, 4, 5 }, map.ValueList.ToList());
            Assert.True(map.ContainsKey("plum") && map.ContainsValue(20));
            map.Clear();
            Assert.Empty(map.KeyList);
            Assert.Equal(0, map.Size);
        }

        [Fact]
        public void LinkedHashMapEqualityFollowsContentsAndOrder()
        {
            // Maps with the same pairs in the same order are equal and hash alike, whatever their
            // initial capacity, and a null value is compared as a value. The same pairs in another
            // order, or a changed value, make them unequal.
            SpcfLinkedHashMap<string, string> a = Spcf.Factory.CreateLinkedHashMap<string, string>(4);
            SpcfLinkedHashMap<string, string> b = Spcf.Factory.CreateLinkedHashMap<string, string>();
            a.Add("x", null);
            a.Add("y", "1");
            b.Add("x", null);
            b.Add("y", "1");
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            SpcfLinkedHashMap<string, string> swapped = Spcf.Factory.CreateLinkedHashMap<string, string>();
            swapped.Add("y", "1");
            swapped.Add("x", null);
            Assert.NotEqual(a, swapped);
            b.Add("y", "2");
            Assert.NotEqual(a, b);
        }

        [Fact]
        public void MapEqualityIsSymmetricWithALinkedHashMap()
        {
            SpcfHashMap<string, int> hash = Spcf.Factory.CreateHashMap<string, int>();
            SpcfTreeMap<string, int> tree = Spcf.Factory.CreateTreeMap<string, int>();
            SpcfLinkedHashMap<string, int> linked = Spcf.Factory.CreateLinkedHashMap<string, int>();
            foreach (SpcfMap<string, int> map in new SpcfMap<string, int>[] { hash, tree, linked })
            {
                map.Add("x", 1);
                map.Add("y", 2);
            }
            // Whatever a linked map's equality with the other map kinds returns, the answer must
            // be the same both ways. Hash and tree maps with the same pairs are equal both ways
            // and hash alike.
            Assert.Equal(linked.Equals(hash), hash.Equals(linked));
            Assert.Equal(linked.Equals(tree), tree.Equals(linked));
            Assert.True(hash.Equals(tree) && tree.Equals(hash));
            Assert.Equal(hash.GetHashCode(), tree.GetHashCode());
        }

        [Fact]
        public void TreeMapKeepsKeysSorted()
        {
            SpcfTreeMap<string, int> map = Spcf.Factory.CreateTreeMap<string, int>();
            Fill(map);
            // Keys come back sorted, and the values follow their keys: apple 1, fig 2, pear 3.
            Assert.Equal(new[] { "apple", "fig", "pear" }, map.KeyList.ToList());
            Assert.Equal(new[] { 1, 2, 3 }, map.ValueList.ToList());
            Assert.Equal(3, map.Add("pear", 4));
            Assert.Equal(4, map.GetItem("pear"));
            Assert.True(map.ContainsKey("fig"));
            Assert.True(map.ContainsValue(4));
            Assert.Equal(2, map.Remove("fig"));
            Assert.False(map.ContainsKey("fig"));

            // After fig was removed the map holds apple and pear, and adding banana to the clone
            // leaves it at two.
            SpcfTreeMap<string, int> clone = map.Clone();
            clone.Add("banana", 7);
            Assert.Equal(2, map.Size);
            SpcfHashMap<string, int> more = Spcf.Factory.CreateHashMap<string, int>();
            more.Add("cherry", 8);
            more.Add("apple", 10);
            // AddAll from the hash map puts cherry in sorted place and overwrites apple's 1 with
            // 10.
            map.AddAll(more);
            Assert.Equal(new[] { "apple", "cherry", "pear" }, map.KeyList.ToList());
            Assert.Equal(10, map.GetItem("apple"));

            // The comparator reverses key order, so 3 comes before 1.
            SpcfTreeMap<int, string> reverse = Spcf.Factory.CreateTreeMap<int, string>(new ReverseComparator());
            reverse.Add(1, "one");
            reverse.Add(3, "three");
            Assert.Equal(new[] { 3, 1 }, reverse.KeyList.ToList());
        }

        [Fact]
        public void TreeMapRefusesNullKeys()
        {
            SpcfTreeMap<string, int> map = Spcf.Factory.CreateTreeMap<string, int>();
            // Null keys are refused with SpcfNullPointerException, and reads and removals refuse
            // them too instead of answering that the key is absent.
            Assert.Throws<SpcfNullPointerException>(() => map.Add(null, 1));
            Assert.Throws<SpcfNullPointerException>(() => map.GetItem(null));
            Assert.Throws<SpcfNullPointerException>(() => map.ContainsKey(null));
            Assert.Throws<SpcfNullPointerException>(() => map.Remove(null));
            Assert.Throws<SpcfNullPointerException>(() => map.AddAll(null));
        }
    }

    public class QueueStackIteratorTests
    {
        [Fact]
        public void QueueIsFirstInFirstOut()
        {
            SpcfQueue<string> queue = Spcf.Factory.CreateQueue<string>();
            // Remove takes out only the first "a" from a, b, a, c, which leaves b, a, c; the later
            // "a" keeps its place.
            foreach (string s in new[] { "a", "b", "a", "c" }) queue.Enqueue(s);
            Assert.True(queue.Remove("a"));
            Assert.Equal(new[] { "b", "a", "c" }, queue.ToList());
            Assert.False(queue.Remove("z"));
            // Peek and Dequeue both give the head, "b", and only Dequeue removes it, which leaves
            // a, c.
            Assert.Equal("b", queue.Peek());
            Assert.Equal("b", queue.Dequeue());
            Assert.True(queue.Contains("c"));
            Assert.Equal(2, queue.Size);
            // Add appends like Enqueue. AddAll of an empty set adds nothing and returns false.
            Assert.True(queue.Add("d"));
            Assert.False(queue.AddAll(Spcf.Factory.CreateHashSet<string>()));
            Assert.Equal(new[] { "a", "c", "d" }, queue.ToArray(new string[0]));
            queue.Clear();
            Assert.Equal(0, queue.Size);
        }

        [Fact]
        public void StackIsLastInFirstOut()
        {
            SpcfStack<string> stack = Spcf.Factory.CreateStack<string>();
            // ToList lists from the top down, so after c is popped the stack reads b, a.
            foreach (string s in new[] { "a", "b", "c" }) stack.Push(s);
            Assert.Equal("c", stack.Peek());
            Assert.Equal("c", stack.Pop());
            Assert.Equal(new[] { "b", "a" }, stack.ToList());
            SpcfStack<string> sized = Spcf.Factory.CreateStack<string>(3);
            // After pushing a, b, a, c the stack reads c, a, b, a from the top. Remove("a") takes
            // the upper "a", which leaves c, b, a.
            foreach (string s in new[] { "a", "b", "a", "c" }) sized.Push(s);
            Assert.True(sized.Remove("a"));
            Assert.Equal(new[] { "c", "b", "a" }, sized.ToList());
            Assert.True(sized.Contains("b"));
            // AddAll pushes the other stack's items in its listing order, b then a. That leaves a
            // on top, so the top-down array is a, b, c, b, a.
            Assert.True(sized.AddAll(stack));
            Assert.Equal(new object[] { "a", "b", "c", "b", "a" }, sized.ToArray());
            sized.Clear();
            // After Clear, Add pushes onto the empty stack, so the size is 1.
            Assert.True(sized.Add("z"));
            Assert.Equal(1, sized.Size);
        }

        [Fact]
        public void IteratorWalksAndStopsAtTheEnd()
        {
            SpcfArrayList<int> list = Spcf.Factory.CreateArrayList<int>();
            list.Add(1);
            list.Add(2);
            ISpcfIterator<int> it = list.Iterator;
            // HasNext does not advance the iterator. Calling Next past the last item throws
            // instead of returning a default.
            Assert.True(it.HasNext());
            Assert.Equal(1, it.Next());
            Assert.Equal(2, it.Next());
            Assert.False(it.HasNext());
            Assert.Throws<SpcfNoSuchElementException>(() => it.Next());
        }
    }
}
