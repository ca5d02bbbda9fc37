/*
 * Tests whether an arbitrary object value falls inside a range.
 */
namespace ElteLix.Administrator.ContextViews.Helpers
{
    public interface IRange
    {
        bool Contains(object value);
    }
}
