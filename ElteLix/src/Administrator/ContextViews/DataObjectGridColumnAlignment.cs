/*
 * Grid column alignment choices; Default is the zero value.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;

    public enum DataObjectGridColumnAlignment
    {
        Default,
        Near,
        Center,
        Far,
        Left = Near
    }
}
