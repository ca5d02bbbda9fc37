/*
 * Lets a type hand back its options as a list of SelectionOption items.
 */
namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    internal interface IListEdiXmlListItems
    {
        System.Collections.Generic.List<SelectionOption> SelectionList();
    }
}
