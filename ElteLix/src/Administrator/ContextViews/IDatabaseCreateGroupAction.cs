/*
 * Create action that also returns the child data objects inserted during creation.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using System.Collections.Generic;

    internal interface IDatabaseCreateGroupAction : IDatabaseCreateAction
    {
        IList<DataObject> InsertedChildObjects();
    }
}
