/*
 * The data object of the system configuration that a data view edits in its property grid; an
 * edited value is saved through the object's update action, like any other data object.
 */
namespace ElteLix.Administrator.ContextViews
{
    public class SystemConfigStore : DataObject
    {
        public void SaveChanges()
        {
            DataObjectGrid.dataObjectAction(BindingListCache.Cache.ListHolding(this), DatabaseAction.Update, AdminGlobal.DBClient, null, this);
        }

        /// <summary>
        /// Saves the object after one of its job administration settings changed.
        /// </summary>
        public void SaveChanges(string propertyName)
        {
            this.SaveChanges();
        }
    }
}
