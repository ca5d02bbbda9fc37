/*
 * Contract for a pool that hands items out and takes them back.
 */
namespace ElteLix.Shared.Library.Collections
{
    public interface IPool<T>
    {
        T Take();
        bool Return(T item);
        void Clear();
    }
}
