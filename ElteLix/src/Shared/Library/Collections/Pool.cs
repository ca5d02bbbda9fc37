using System.Collections.Generic;

namespace ElteLix.Shared.Library.Collections
{
    /// <summary>A thread-safe pool of reusable items; Take returns null when the pool is empty.</summary>
    public class Pool<T> : IPool<T> where T : class
    {
        private readonly Stack<T> items = new Stack<T>();

        public T Take()
        {
            lock (items) return items.Count > 0 ? items.Pop() : null;
        }

        public bool Return(T item)
        {
            lock (items) { items.Push(item); return true; }
        }

        public void Clear()
        {
            lock (items) items.Clear();
        }
    }
}
