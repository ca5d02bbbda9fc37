/*
 * Three-state filter flag where Default, the zero value, is distinct from False.
 */
namespace ElteLix.Administrator
{
    public enum FilterState
    {
        Default,
        False,
        True
    }
}
