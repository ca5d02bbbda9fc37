/*
 * A typed list of DbDataAdapter built on CollectionBase, which DataLayer's Select and Update use
 * to walk a set of adapters. Every member here goes through CollectionBase's List. Count, Clear
 * and RemoveAt come from CollectionBase itself and complete IList<DbDataAdapter>. The nested
 * enumerator wraps the collection's non-generic enumerator and casts each item, serving both
 * foreach and IEnumerable<DbDataAdapter>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace ElteLix.Library
{
    public class DbDataAdapterCollection : CollectionBase, IList<DbDataAdapter>
    {
        public DbDataAdapterCollection()
        { }

        /// <summary>
        /// Adds the array's adapters in order. A null array makes the foreach throw.
        /// </summary>
        public DbDataAdapterCollection(DbDataAdapter[] values)
        {
            this.AddRange(values);
        }

        #region IList<DbDataAdapter> Members

        public DbDataAdapter this[int index]
        {
            get
            {
                return (DbDataAdapter)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        public void Add(DbDataAdapter item)
        {
            this.List.Add(item);
        }

        public void AddRange(DbDataAdapter[] values)
        {
            foreach (DbDataAdapter value in values)
            {
                this.Add(value);
            }
        }

        public bool Contains(DbDataAdapter item)
        {
            return this.List.Contains(item);
        }

        public void CopyTo(DbDataAdapter[] array, int arrayIndex)
        {
            this.List.CopyTo(array, arrayIndex);
        }

        public int IndexOf(DbDataAdapter item)
        {
            return this.List.IndexOf(item);
        }

        public void Insert(int index, DbDataAdapter item)
        {
            this.List.Insert(index, item);
        }

        public bool Remove(DbDataAdapter item)
        {
            // Returns whether the item was found. Only the first occurrence is removed, through
            // CollectionBase.RemoveAt.
            int index = this.List.IndexOf(item);
            if (index >= 0)
            {
                this.RemoveAt(index);
                return true;
            }

            return false;
        }

        #endregion // IList<DbDataAdapter>

        #region IEnumerable<DbDataAdapter> Members

        IEnumerator<DbDataAdapter> IEnumerable<DbDataAdapter>.GetEnumerator()
        {
            // This explicit implementation serves generic callers, while foreach over the concrete
            // type picks the public GetEnumerator below. Both return the same enumerator type.
            return new DbDataAdapterCollectionEnumerator(this);
        }

        #endregion // IEnumerable<DbDataAdapter>

        #region ICollection<DbDataAdapter> Members

        public DbDataAdapterCollectionEnumerator GetEnumerator()
        {
            return new DbDataAdapterCollectionEnumerator(this);
        }

        public bool IsReadOnly
        {
            get
            {
                return this.List.IsReadOnly;
            }
        }

        #endregion

        public sealed class DbDataAdapterCollectionEnumerator : IEnumerator<DbDataAdapter>
        {
            private IEnumerable enumerable;
            /// <summary>
            /// The enumeration position lives in this inner enumerator, so each wrapper has its own
            /// position over the collection.
            /// </summary>
            private IEnumerator enumerator;

            public DbDataAdapterCollectionEnumerator(DbDataAdapterCollection dataAdapters)
            {
                if (dataAdapters == null)
                {
                    throw new ArgumentNullException("dataAdapters");
                }

                this.enumerable = dataAdapters;
                this.enumerator = this.enumerable.GetEnumerator();
            }

            #region IEnumerator<DbDataAdapter> Members

            public DbDataAdapter Current
            {
                get
                {
                    // Items are held as object in the underlying list, so each one is cast back to
                    // DbDataAdapter on read.
                    return (DbDataAdapter)this.enumerator.Current;
                }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// There is nothing to release, so the disposal done by foreach or using has no effect.
            /// </summary>
            public void Dispose()
            { }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get
                {
                    return (DbDataAdapter)this.enumerator.Current;
                }
            }

            public bool MoveNext()
            {
                return this.enumerator.MoveNext();
            }

            bool IEnumerator.MoveNext()
            {
                // The explicit IEnumerator members forward to the same inner enumerator as the
                // public ones, so both views share one position.
                return this.enumerator.MoveNext();
            }

            public void Reset()
            {
                this.enumerator.Reset();
            }

            void IEnumerator.Reset()
            {
                this.enumerator.Reset();
            }

            #endregion
        }
    }
}
