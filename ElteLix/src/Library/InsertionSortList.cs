namespace ElteLix.Library
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    ///     Provides a list that keeps its items sorted by inserting each new item at its
    ///     sorted position.
    /// </summary>
    /// <typeparam name="T">Type of the items in the list.</typeparam>
    public class InsertionSortList<T> : IList<T>
        where T : IComparable
    {
        /// <summary>
        ///     List holding the sorted items.
        /// </summary>
        private List<T> internalList;

        /// <summary>
        ///     Initializes a new instance of the InsertionSortList class.
        /// </summary>
        public InsertionSortList()
        {
            this.internalList = new List<T>();
        }

        /// <summary>
        ///     Initializes a new instance of the InsertionSortList class.
        /// </summary>
        /// <param name="capacity">Initial capacity of the list.</param>
        public InsertionSortList(int capacity)
        {
            this.internalList = new List<T>(capacity);
        }

        /// <summary>
        ///     Initializes a new instance of the InsertionSortList class.
        /// </summary>
        /// <param name="collection">Items to place in the list.</param>
        public InsertionSortList(IEnumerable<T> collection)
        {
            this.internalList = new List<T>(collection);
            this.internalList.Sort();
        }

        /// <summary>
        ///     Gets the number of items in the list.
        /// </summary>
        public int Count
        {
            get { return this.internalList.Count; }
        }

        /// <summary>
        ///     Gets a value indicating whether the list is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets the item at the specified index. Setting an item is not supported.
        /// </summary>
        /// <param name="index">Index of the item.</param>
        /// <returns>Item at the index.</returns>
        public T this[int index]
        {
            get
            {
                return this.internalList[index];
            }

            set
            {
                throw new NotSupportedException("Items are positioned by their sort order.");
            }
        }

        /// <summary>
        ///     Adds a set of items to the list and sorts it again.
        /// </summary>
        /// <param name="collection">Items to add.</param>
        public void AddRange(IEnumerable<T> collection)
        {
            this.internalList.AddRange(collection);
            this.internalList.Sort();
        }

        /// <summary>
        ///     Finds the first index of an item using a binary search.
        /// </summary>
        /// <param name="item">Item to find.</param>
        /// <returns>Index of the item, or -1 if not present.</returns>
        public int IndexOf(T item)
        {
            int low = 0;
            int high = this.internalList.Count;
            if (high == 0)
            {
                return -1;
            }

            while (low != high)
            {
                int middle = (int)Math.Floor((high - low) / 2.0) + low;
                int comparison = item.CompareTo(this.internalList[middle]);
                if (comparison < 0)
                {
                    high = middle;
                }
                else if (comparison > 0)
                {
                    low = (int)Math.Ceiling((high - low) / 2.0) + low;
                }
                else
                {
                    high = middle;

                    // Step back to the first of any equal items.
                    for (int index = high; index >= 0; index--)
                    {
                        if (item.CompareTo(this.internalList[index]) != 0)
                        {
                            break;
                        }

                        high = index;
                    }

                    return high;
                }
            }

            return -1;
        }

        /// <summary>
        ///     Inserting at a specific index is not supported.
        /// </summary>
        /// <param name="index">Index to insert at.</param>
        /// <param name="item">Item to insert.</param>
        public void Insert(int index, T item)
        {
            throw new NotSupportedException("Items are positioned by their sort order.");
        }

        /// <summary>
        ///     Removes the item at the specified index.
        /// </summary>
        /// <param name="index">Index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            this.internalList.RemoveAt(index);
        }

        /// <summary>
        ///     Adds an item at its sorted position.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public void Add(T item)
        {
            int low = 0;
            int previousLow = 0;
            int high = this.internalList.Count;
            if (high == 0)
            {
                this.internalList.Add(item);
                return;
            }

            while (low != high)
            {
                int middle = (int)Math.Floor((high - low) / 2.0) + low;
                int comparison = item.CompareTo(this.internalList[middle]);
                if (comparison < 0)
                {
                    high = middle;
                }
                else if (comparison > 0)
                {
                    previousLow = low;
                    low = middle;
                    if (low == previousLow)
                    {
                        low = high;
                    }
                }
                else
                {
                    high = middle;
                    low = high;
                }
            }

            this.internalList.Insert(low, item);
        }

        /// <summary>
        ///     Removes all items from the list.
        /// </summary>
        public void Clear()
        {
            this.internalList.Clear();
        }

        /// <summary>
        ///     Checks if the list contains an item.
        /// </summary>
        /// <param name="item">Item to find.</param>
        /// <returns>True if the item is present.</returns>
        public bool Contains(T item)
        {
            if (this.IndexOf(item) != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Copies the items to an array.
        /// </summary>
        /// <param name="array">Array to copy to.</param>
        /// <param name="arrayIndex">Index in the array at which copying starts.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this.internalList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        ///     Removes an item from the list.
        /// </summary>
        /// <param name="item">Item to remove.</param>
        /// <returns>True if the item was removed.</returns>
        public bool Remove(T item)
        {
            int index = this.IndexOf(item);
            if (index == -1)
            {
                return false;
            }

            this.RemoveAt(index);
            return true;
        }

        /// <summary>
        ///     Gets an enumerator over the items.
        /// </summary>
        /// <returns>Enumerator of the items.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }

        /// <summary>
        ///     Gets an enumerator over the items.
        /// </summary>
        /// <returns>Enumerator of the items.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }
    }
}
