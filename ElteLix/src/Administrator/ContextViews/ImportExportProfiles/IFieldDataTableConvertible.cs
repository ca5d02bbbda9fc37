/*
 * Round-trips an object through a DataTable and reports whether reordering rows or inserting blank
 * rows is allowed.
 */
using System.Data;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public interface IFieldDatatableConvertible
    {
        DataTable GetDataTable();
        object CreateInstanceFrom(DataTable table);
        bool CanReOrder();
        bool CanInsertBlank();
    }
}
