/*
 * Tests the Sellerix enumerable extensions with xUnit, one group of facts per method family. A
 * private Node tree, read back through Names as one string, drives the depth-first traversal
 * checks. Rows builds an ordered queryable of 1 to count for the paging checks. Each fact builds
 * its own input, so the facts share no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sellerix.EnumerableExtensions;
using Xunit;

namespace EnumerableExtensions.Tests
{
    public class EnumerableExtensionsTests
    {
        /// <summary>
        /// Children may be null: the SelectRecursive facts pass null to show that a null child list
        /// ends the walk instead of throwing.
        /// </summary>
        private sealed class Node
        {
            public Node(string name, params Node[] children)
            {
                Name = name;
                Children = children;
            }

            public string Name { get; }

            public Node[] Children { get; }
        }

        // a has the children b and d, and b has the child c.
        private static Node Tree() => new Node("a", new Node("b", new Node("c")), new Node("d"));

        /// <summary>
        /// Joins the names in visit order, so "abcd" checks both which nodes came out and their
        /// order.
        /// </summary>
        private static string Names(IEnumerable<Node> nodes) => string.Concat(nodes.Select(node => node.Name));

        /// <summary>
        /// Orders the rows the same way the example does before calling ToPaginationList, and each
        /// value equals its one-based position.
        /// </summary>
        private static IOrderedQueryable<int> Rows(int count) => Enumerable.Range(1, count).AsQueryable().OrderBy(row => row);

        [Fact]
        public void EmptyIfNull_GivesEmptyForNull_AndTheCollectionOtherwise()
        {
            Assert.Empty(((IEnumerable<int>) null).EmptyIfNull());
            var items = new[] { 1, 2 };
            Assert.Same(items, items.EmptyIfNull());
        }

        [Fact]
        public void For_RunsFromTheStartIndex_AndNotAtOrPastTheCount()
        {
            var seen = new List<string>();
            new[] { "a", "b", "c", "d" }.For((item, i) => seen.Add(item + i), 2);
            // A start index equal to the count runs nothing, so only c2 and d3 from the first call
            // reach the list. The index passed is the item's real position.
            new[] { "a", "b" }.For((item, i) => seen.Add(item + i), 2);
            Assert.Equal(new[] { "c2", "d3" }, seen);
        }

        [Fact]
        public void Add_AppendsTheValues_AndTreatsNullAsEmpty()
        {
            Assert.Equal(new[] { 1, 2, 3 }, new[] { 1 }.Add(2, 3));
            Assert.Equal(new[] { 4 }, ((IEnumerable<int>) null).Add(4));
        }

        [Fact]
        public void ForEach_WithAction_VisitsEveryItemInOrder_GenericAndNot()
        {
            var seen = new List<string>();
            new[] { "a", "b" }.ForEach(item => seen.Add(item));
            new ArrayList { "c", "d" }.ForEach<string>(item => seen.Add(item));
            Assert.Equal(new[] { "a", "b", "c", "d" }, seen);
            // The non-generic overload casts each item, so an int in the ArrayList fails with
            // InvalidCastException instead of being skipped.
            Assert.Throws<InvalidCastException>(() => new ArrayList { 1 }.ForEach<string>(item => seen.Add(item)));
        }

        [Fact]
        public void ForEach_WithIndex_CountsFromZero_GenericAndNot()
        {
            var seen = new List<string>();
            new[] { "a", "b" }.ForEach((item, i) => seen.Add(item + i));
            new ArrayList { "c", "d", "e" }.ForEach<string>((item, i) => seen.Add(item + i));
            Assert.Equal(new[] { "a0", "b1", "c0", "d1", "e2" }, seen);
        }

        [Fact]
        public void ForEach_WithProjection_ProjectsEveryItemAtOnce()
        {
            var calls = 0;
            var result = new[] { 1, 2, 3 }.ForEach(item =>
            {
                calls++;
                return item * 2;
            });
            // calls is already 3 before the result is read, so the projection runs eagerly rather
            // than deferred.
            Assert.Equal(3, calls);
            Assert.Equal(new[] { 2, 4, 6 }, result);
        }

        [Fact]
        public void ToSortedList_SortsByTheKey_AndLeavesTheSourceAsItIs()
        {
            var source = new[] { "pear", "apple", "fig" };
            Assert.Equal(new[] { "apple", "fig", "pear" }, source.ToSortedList(item => item));
            Assert.Equal(new[] { "pear", "apple", "fig" }, source);
        }

        [Fact]
        public void SelectRecursive_OverACollection_GoesDepthFirst_AndFiltersWithoutPruning()
        {
            var roots = new[] { Tree(), new Node("e") };
            Assert.Equal("abcde", Names(roots.SelectRecursive(node => node.Children)));
            // Leaving out b drops only b itself. Its child c still appears, so the predicate
            // filters the output without pruning the walk.
            Assert.Equal("acde", Names(roots.SelectRecursive(node => node.Children, node => node.Name != "b")));
            Assert.Equal("ab", Names(new[] { new Node("a", new Node("b", null)) }.SelectRecursive(node => node.Children)));
        }

        [Fact]
        public void SelectRecursive_FromOneNode_GivesItFirst_AndFiltersWithoutPruning()
        {
            Assert.Equal("abcd", Names(Tree().SelectRecursive(node => node.Children)));
            Assert.Equal("bcd", Names(Tree().SelectRecursive(node => node.Children, node => node.Name != "a")));
            Assert.Equal("ab", Names(new Node("a", new Node("b", null)).SelectRecursive(node => node.Children)));
        }

        [Fact]
        public void ToPaginationList_ReturnsThePage_AndCountsThePages()
        {
            // 23 rows at ten a page give page 3 as the last three rows, and 2.3 pages round up to
            // 3. 20 rows give exactly 2.
            Assert.Equal(new[] { 21, 22, 23 }, Rows(23).ToPaginationList(out var pages, 10, 3));
            Assert.Equal(3, pages);
            Rows(20).ToPaginationList(out pages, 10, 1);
            Assert.Equal(2, pages);
        }

        [Fact]
        public void ToPaginationList_WithoutPageNumber_ReturnsEveryRow_AndAPageSizeOfZeroThrows()
        {
            // With no page number, every row comes back. The count is 1 with no page size and 3
            // with size 10.
            Assert.Equal(23, Rows(23).ToPaginationList(out var pages).Count);
            Assert.Equal(1, pages);
            Assert.Equal(23, Rows(23).ToPaginationList(out pages, 10).Count);
            Assert.Equal(3, pages);
            // A page size of zero throws DivideByZeroException instead of returning rows.
            Assert.Throws<DivideByZeroException>(() => Rows(23).ToPaginationList(out _, 0, 1));
        }
    }
}
