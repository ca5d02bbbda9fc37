/*
 * The type of an archived column's values, which fixes how the archive writes them.
 */
namespace ElteLix.Administrator.ContextViews
{
    public enum FormatTypeCode
    {
        Int,
        Bool,
        Money,
        AsciiString,
        DateTime,
        SmallDateTime
    }
}
