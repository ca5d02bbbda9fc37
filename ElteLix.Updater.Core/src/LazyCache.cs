/*
 * Caches one factory result: Value runs the factory on the first read, and Reset drops the cache
 * so the next read calls it again.
 */
using System;

namespace ElteLix.Updater.Core
{
    public class LazyCache<T>
    {
        private Lazy<T> _lazyObject;
        private readonly Func<T> _valueFactory;

        protected LazyCache()
        {
            Reset();
        }

        public LazyCache(Func<T> valueFactory): this()
        {
            _valueFactory = valueFactory;
        }

        public void Reset()
        {
            // The lambda reads _valueFactory at the first read, not now, so it works even though
            // this() runs Reset before the field is set.
            _lazyObject = new Lazy<T>(() => { return _valueFactory(); });
        }

        public T Value
        {
            get
            {
                return _lazyObject.Value;
            }
        }
    }
}
