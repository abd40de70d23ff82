using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.IdentityModel.Tokens;

namespace Sellerix.EnumerableExtensions
{
    /// <summary>
    /// Represents a set of methods for working with the <see cref="IEnumerable{TSource}" />.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns empty IEnumerable if collections in null.
        /// </summary>
        /// <typeparam name="TResult">The type of the elements of IEnumerable.</typeparam>
        /// <param name="collection">The IEnumerable.</param>
        public static IEnumerable<TResult> EmptyIfNull<TResult>(this IEnumerable<TResult> collection)
        {
            return collection ?? Enumerable.Empty<TResult>();
        }

        /// <summary>
        ///     Performs the specified function on each item of a collection using a for statement.
        /// </summary>
        /// <typeparam name="TInput">The type of the collection items.</typeparam>
        /// <param name="collection">The collection items via which the for is to be performed.</param>
        /// <param name="action">The action performed on each item.</param>
        /// <param name="i">The iteration.</param>
        public static void For<TInput>(this IEnumerable<TInput> collection, Action<TInput, int> action, int i = 0)
        {
            // The count is taken once, and i is the starting index, so a start at or beyond the
            // count does nothing. For sources that are not lists, ElementAtOrDefault enumerates
            // again on every step.
            for (int count = collection.Count(); i < count; i++)
            {
                action.Invoke(collection.ElementAtOrDefault(i), i);
            }
        }

        /// <summary>
        ///     Add values in a collection.
        /// </summary>
        /// <typeparam name="TResult">The type of the collection items.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="values">The values.</param>
        public static IEnumerable<TResult> Add<TResult>(this IEnumerable<TResult> collection,
            params TResult[] values)
        {
            // A null collection is treated as empty, and the values follow its items.
            return collection.EmptyIfNull().Concat(values);
        }

        /// <summary>
        ///     Performs the specified function on each item of a collection.
        /// </summary>
        /// <typeparam name="TInput">The type of the collection items.</typeparam>
        /// <param name="collection">The collection items via which the foreach is to be performed.</param>
        /// <param name="action">The action performed on each item.</param>
        public static void ForEach<TInput>(this IEnumerable<TInput> collection, Action<TInput> action)
        {
            foreach (TInput item in collection)
            {
                action.Invoke(item);
            }
        }

        /// <summary>
        ///     Performs the specified function on each item of a collection.
        /// </summary>
        /// <typeparam name="TInput">The type of the collection items.</typeparam>
        /// <param name="collection">The collection items via which the foreach is to be performed.</param>
        /// <param name="action">The action performed on each item.</param>
        public static void ForEach<TInput>(this IEnumerable collection, Action<TInput> action)
        {
            var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // An element that is not a TInput throws InvalidCastException.
                action.Invoke((TInput) enumerator.Current);
            }
        }

        /// <summary>
        ///     Performs the specified function on each item of a collection.
        /// </summary>
        /// <typeparam name="TInput">The type of the collection items.</typeparam>
        /// <param name="collection">The collection items via which the foreach is to be performed.</param>
        /// <param name="action">The action performed on each item.</param>
        public static void ForEach<TInput>(this IEnumerable<TInput> collection, Action<TInput, int> action)
        {
            int i = 0;
            foreach (TInput item in collection)
            {
                action.Invoke(item, i);
                i++;
            }
        }

        /// <summary>
        ///     Performs the specified function on each item of a collection.
        /// </summary>
        /// <typeparam name="TInput">The type of the collection items.</typeparam>
        /// <param name="collection">The collection items via which the foreach is to be performed.</param>
        /// <param name="action">The action performed on each item.</param>
        public static void ForEach<TInput>(this IEnumerable collection, Action<TInput, int> action)
        {
            var i = 0;
            var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                action.Invoke((TInput) enumerator.Current, i);
                i++;
            }
        }

        /// <summary>
        ///     Projects each element of a sequence into a new form.
        /// </summary>
        /// <param name="collection">The collection items via which the foreach is to be performed.</param>
        /// <param name="func">The function which projects each item of the collection.</param>
        public static IEnumerable<TResult> ForEach<T, TResult>(this IEnumerable<T> collection, Func<T, TResult> func)
        {
            // ToArray runs the projection at once, unlike a plain Select.
            return collection.Select(func).ToArray();
        }
        
        /// <summary>
        ///     Sorts the elements of a collection in ascending order.
        /// </summary>
        public static List<T> ToSortedList<T, TProperty>(this IEnumerable<T> collection, Func<T, TProperty> func)
            where T : class
            where TProperty : IComparable
        {
            // The items are copied, so the source stays unchanged. List.Sort is not stable, so
            // equal keys may change order. A null key throws when it is compared.
            var list = collection.ToList();
            list.Sort((x, y) => func(x).CompareTo(func(y)));
            return list;
        }
        
        /// <summary>
        ///     Projects each element of a collection to it and then traverses selector
        /// </summary>
        public static IEnumerable<TNode> SelectRecursive<TNode>(
            this IEnumerable<TNode> source,
            Func<TNode, IEnumerable<TNode>> selector,
            Func<TNode, bool> predicate = default)
        {
            foreach (TNode item in source)
            {
                if (predicate == default || predicate(item))
                {
                    yield return item;
                }

                // Each child has already passed the predicate inside the recursive call, so the
                // predicate runs more than once per descendant and should have no side effects. A
                // null result from the selector counts as no children. The nodes must not form a
                // cycle, or recursion never ends.
                foreach (TNode child in SelectRecursive(selector(item).EmptyIfNull(), selector, predicate))
                {
                    if (predicate == default || predicate(child))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        ///     Projects element to it and then traverses by selector
        /// </summary>
        public static IEnumerable<TNode> SelectRecursive<TNode>(
            this TNode source,
            Func<TNode, IEnumerable<TNode>> selector,
            Func<TNode, bool> predicate = default)
        {
            if (predicate == default || predicate(source))
            {
                yield return source;
            }

            // The selector's result is read once into an array, so it is enumerated only one time
            // per node. A null result counts as no children.
            TNode[] results = selector(source)?.ToArray();
            if (results.IsNullOrEmpty())
            {
                yield break;
            }

            // The predicate only decides which nodes are yielded. Children of a rejected node are
            // still traversed and can still be yielded.
            foreach (TNode item in results.SelectMany(item => SelectRecursive(item, selector, predicate)))
            {
                if (predicate == default || predicate(item))
                {
                    yield return item;
                }
            }
        }
        
        /// <summary>
        ///     Projects each element of a sequence into a new List object. It also aims to count the number of pages that can be strung together from the collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="totalPages">The total pages.</param>
        public static List<T> ToPaginationList<T>(this IOrderedQueryable<T> collection,
            out int totalPages, int? pageSize = default, int? pageNumber = default)
        {
            // This runs as its own query, separate from the one that fetches the rows.
            int count = collection.Count();

            // This rounds up. For example, 23 rows with a page size of 10 give 3 pages, and 0 rows
            // give 0 pages. Without a page size the result is 1 page, and a page size of 0 throws
            // DivideByZeroException.
            totalPages = pageSize != default 
                ? count % pageSize.Value == 0 
                    ? count / pageSize.Value 
                    : (count / pageSize.Value) + 1 
                : 1;

            // Paging applies only when both values are given. The page number is 1-based, so page
            // 3 with size 10 skips 20 rows. Otherwise every row is returned.
            return pageSize != null && pageNumber != null 
                ? collection
                    .Skip((pageNumber.Value - 1) * pageSize.Value)
                    .Take(pageSize.Value)
                    .ToList() 
                : collection.ToList();
        }
    }
}
