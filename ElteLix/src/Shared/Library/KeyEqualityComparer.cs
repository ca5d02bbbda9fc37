/*
 * An IEqualityComparer built from delegates: a two-argument comparer takes priority in Equals, and
 * otherwise objects are compared by the key the extractor returns. Keys that are
 * IEnumerable<object> are compared element by element in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Shared.Library
{
    /// <summary>
    /// Provides a simple way to build an equality comparer inline
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class KeyEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> comparer;
        private readonly Func<T, object> keyExtractor;

        public KeyEqualityComparer(Func<T, object> keyExtractor)
            : this(keyExtractor, null)
        {
        }

        public KeyEqualityComparer(Func<T, T, bool> comparer)
            : this(null, comparer)
        {
        }

        public KeyEqualityComparer(Func<T, object> keyExtractor, Func<T, T, bool> comparer)
        {
            this.keyExtractor = keyExtractor;
            this.comparer = comparer;
        }

        public bool Equals(T x, T y)
        {
            if (comparer != null) return comparer(x, y);

            var xKey = keyExtractor(x);
            if (xKey is IEnumerable<object>)
                return (xKey as IEnumerable<object>).SequenceEqual(keyExtractor(y) as IEnumerable<object>);

            return object.Equals(xKey, keyExtractor(y));
        }

        public int GetHashCode(T obj)
        {
            // Without a key extractor the hash falls back to ToString, so a comparer-only instance
            // hashes consistently only if items it calls equal also have equal ToString results.
            if (keyExtractor == null) return obj.ToString().GetHashCode();

            var key = keyExtractor(obj);
            // A string key is IEnumerable<char>, not IEnumerable<object>, so it is hashed as a
            // whole rather than per character.
            if (key is IEnumerable<object>)
                return (key as IEnumerable<object>).Aggregate(0, (h, y) => h ^ y.GetHashCode());
            return key == null ? 0 : (key).GetHashCode();
        }
    }
}
