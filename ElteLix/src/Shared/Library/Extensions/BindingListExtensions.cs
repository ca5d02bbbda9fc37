/*
 * Keeps a BindingList in step with another sequence by matching items through a caller-supplied
 * IEqualityComparer instead of the items' own equality. Delete, Insert and Update each lock the
 * list and act only on comparer matches. Merge runs Update, then Insert, then removes target items
 * that have no source match, so afterwards the target matches the source under the comparer while
 * existing objects are kept and updated in place. Each public operation has a params overload that
 * copies its arguments to a list and calls the sequence version. The locks only coordinate with
 * other code that locks the same list instance, and nested calls re-enter the monitor this thread
 * already holds.
 */
namespace ElteLix.Shared.Library.Extensions
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Contains extension methods for working with <see cref="BindingList{T}"/>.
    /// </summary>
    public static class BindingListExtensions
    {       
        /// <summary>
        /// Removes the specifed source items from the target.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to remove the specified items from.</param>
        /// <param name="source">A <see cref="BindingList"/> of items to remove.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        public static void Delete<T>(this BindingList<T> target, IEnumerable<T> source, IEqualityComparer<T> comparer) where T : class
        {
            // The lock only serializes callers that lock this same list object; other code can
            // still change the list while it is held.
            lock (target)
            {
                // Intersect returns distinct target items that have a comparer match in source, so
                // if the target holds two items the comparer treats as equal, only the first is
                // removed; for example, target [A1, A2, B] with source [A'] leaves [A2, B]. ToList
                // takes a snapshot so the list is not changed while the query is still reading it.
                IEnumerable<T> deleteSet = target.Intersect(source, comparer).ToList();
                deleteSet.ForEach( item => target.Remove(item) );
            }
        }

        /// <summary>
        /// Removes the specified source items from the target.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to remove the specified items from.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        /// <param name="source">A sequence of <typeparamref name="T">objects</typeparamref> to remove.</param>
        public static void Delete<T>(this BindingList<T> target, IEqualityComparer<T> comparer, params T[] source) where T : class
        {
            // With no arguments the array is empty and nothing is removed.
            target.Delete(source.ToList(), comparer);
        }

        /// <summary>
        /// Inserts the specifed source items into the target if they do not already exist.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to insert the specified items in to.</param> 
        /// <param name="source">A <see cref="BindingList"/> of items to insert.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        public static void Insert<T>(this BindingList<T> target, IEnumerable<T> source, IEqualityComparer<T> comparer) where T : class
        {
            lock (target)
            {
                IEnumerable<T> insertSet = null;
                // Count() enumerates the sequence, so a lazy source query runs once here and again
                // when the insert set is built below.
                int targetCount = target.Count();
                int sourceCount = source.Count();

                // An empty source gives an empty insert set, so the target is left unchanged.
                if (sourceCount == 0)
                {
                    insertSet = new List<T>();
                }
                else if (targetCount == 0)
                {
                    // When the target is empty every source item is added as is, including items
                    // the comparer would treat as duplicates, because Except, which would collapse
                    // them, is skipped.
                    insertSet = source.ToList();
                }
                else
                {
                    // Except keeps distinct source items with no comparer match in the target; for
                    // example, target [A] with source [A', B, B'] adds only B.
                    insertSet = source.Except(target, comparer).ToList();
                }

                // insertSet is an IEnumerable<T> and no comparer is passed, so this resolves to
                // the private overload that appends without checking for matches.
                target.Insert(insertSet);
            }
        }

        /// <summary>
        /// Inserts the specified source items into the target if they do not already exist.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to insert the specified items in to.</param> 
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        /// <param name="source">A sequence of <typeparamref name="T">objects</typeparamref> to insert.</param>
        public static void Insert<T>(this BindingList<T> target, IEqualityComparer<T> comparer, params T[] source) where T : class
        {
            target.Insert(source.ToList(), comparer);
        }

        /// <summary>
        /// Inserts the specified source items into the target.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to insert the specified items in to.</param>
        /// <param name="source">A <see cref="BindingList"/> of items to insert.</param>
        private static void Insert<T>(this BindingList<T> target, IEnumerable<T> source) where T : class
        {
            lock (target)
            {
                // Items are appended to the end in source order, and BindingList raises a
                // ListChanged event for each Add.
                source.ForEach( item => target.Add(item) );
            }
        }

        /// <summary>
        /// Inserts the specified source items into the target. 
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to insert the specified items in to.</param>
        /// <param name="source">A sequence of <typeparamref name="T">objects</typeparamref> to insert.</param>
        private static void Insert<T>(this BindingList<T> target, params T[] source) where T : class
        {
            // Copies the params array to a list and appends every element without any comparer
            // check.
            target.Insert(source.ToList());
        }

        /// <summary>
        /// Updates target items which correspond to source items.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list (must implement <see cref="IMergeable{T}"/>).</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to update the specified items in.</param>
        /// <param name="source">A <see cref="BindingList"/> of items to update.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        public static void Update<T>(this BindingList<T> target, IEnumerable<T> source, IEqualityComparer<T> comparer) where T : class, IMergeable<T>
        {
            lock (target)
            {
                // Both counts are taken up front; source_count holds the target's count and
                // target_count holds the source's count.
                int source_count = target.Count();
                int target_count = source.Count();

                // If either list is empty there is nothing to pair, so nothing is merged.
                if (source_count <= 0 || target_count <= 0)
                {
                    return;
                }

                // The branch taken depends on which list is smaller, and in both branches the
                // matched target item receives Merge with its source counterpart as the argument.
                if (source_count <= target_count)
                {
                    IEnumerable<T> item_set = target.Intersect(source, comparer);
                    item_set.ForEach( item =>
                    {
                        // SingleOrDefault throws InvalidOperationException if more than one source
                        // item matches, so source items must be unique under the comparer.
                        T match = source.SingleOrDefault( s => comparer.Equals(item, s) );
                        if (match != null)
                        {
                            // The target object is updated in place and stays at its position in
                            // the list.
                            item.Merge(match);
                        }
                    } );
                }
                else if (target_count < source_count)
                {
                    // Here the source side is iterated: distinct source items that have at least
                    // one comparer match in the target.
                    IEnumerable<T> sourceSet = source.Intersect(target, comparer);
                    sourceSet.ForEach( merge =>
                    {
                        // This lookup throws if two target items match the same source item, so
                        // target items must also be unique under the comparer.
                        T match = target.SingleOrDefault( s => comparer.Equals(merge, s) );
                        if (match != null)
                        {
                            match.Merge(merge);
                        }
                    } );
                }
            }
        }

        /// <summary>
        /// Updates target items which correspond to source items.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list (must implement <see cref="IMergeable{T}"/>).</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to update the specified items in.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        /// <param name="source">A sequence of <typeparamref name="T">objects</typeparamref> to update.</param>
        public static void Update<T>(this BindingList<T> target, IEqualityComparer<T> comparer, params T[] source) where T : class, IMergeable<T>
        {
            target.Update(source.ToList(), comparer);
        }

        /// <summary>
        /// Merges source items into the target. Those target items that do not exist in the source list are removed.
        /// If the target count is greater than 0, existing items ar updated, otherwise the target is updated. 
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list (must implement <see cref="IMergeable{T}"/>).</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to merge items in to.</param>
        /// <param name="source">A <see cref="BindingList"/> of source items to merge.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        public static void Merge<T>(this BindingList<T> target, IEnumerable<T> source, IEqualityComparer<T> comparer) where T : class, IMergeable<T>
        {
            lock (target)
            {
                // This is captured before Insert, so a list that starts empty only receives
                // inserts and skips the removal pass.
                bool targetNotEmpty = target.Count() > 0;
                if (targetNotEmpty)
                {
                    // Update runs before Insert so that only items already present are merged;
                    // items added next come straight from the source.
                    target.Update(source, comparer);
                }

                target.Insert(source, comparer);

                if (targetNotEmpty)
                {
                    // Target items with no source match are snapshotted and then removed; for
                    // example, target [A, B] with source [A', C] merges A' into A, adds C and
                    // removes B, leaving [A, C].
                    IEnumerable<T> existsLocal = target.Except(source, comparer).ToList();
                    existsLocal.ForEach( item => target.Remove(item) );
                }
            }
        }

        /// <summary>
        /// Merges item into the target. Those target items that do not exist in the source list are removed.
        /// If the target count is greater than 0, existing items ar updated, otherwise the target is updated. 
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list (must implement <see cref="IMergeable{T}"/>).</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to merge items in to.</param>
        /// <param name="source">A sequence of <typeparamref name="T">objects</typeparamref> to merge.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        public static void Merge<T>(this BindingList<T> target, IEqualityComparer<T> comparer, params T[] source) where T : class, IMergeable<T>
        {
            // Calling this with no items on a non-empty target removes every target item, because
            // nothing in the empty source matches.
            target.Merge(source.ToList(), comparer);
        }

        /// <summary>
        /// Finds the first item in the target which matches the item.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to find the item in.</param>
        /// <param name="item">The item to find.</param>
        /// <param name="comparer">A <see cref="IEqualityComparer"/> used to resolve source items to target items.</param>
        /// <returns>The first item matching item or null if not found.</returns>
        public static T Find<T>(this BindingList<T> target, T item, IEqualityComparer<T> comparer) where T : class
        {
            lock (target)
            {
                // The item is wrapped in a one-element array so Intersect can return the first
                // target item that the comparer matches, or null when none does.
                var items = target.Intersect(new T[1] { item }, comparer);
                return items.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the element at a specified index in a sequence.
        /// </summary>
        /// <typeparam name="T">The type of items in the binding list.</typeparam>
        /// <param name="target">A <see cref="BindingList"/> to find the item in.</param>
        /// <param name="index">The zero-based index of the element to retrieve. </param>
        /// <returns>The element at the specified position in the source sequence.</returns>
        public static T ElementAt<T>(this BindingList<T> target, int index) where T : class
        {
            lock (target)
            {
                // The indexer throws ArgumentOutOfRangeException when index is negative or not
                // less than Count.
                return target[index];
            }
        }
    }
}
