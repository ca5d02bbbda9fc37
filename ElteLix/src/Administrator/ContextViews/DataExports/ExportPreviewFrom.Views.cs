/*
 * What ExportViewNameEditControl asks of the preview form: the data export whose view it previews, that
 * export's columns, the loading of a view's columns and rows, and the editor panel whose size the drop-down
 * follows.
 */
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public partial class ExportPreviewFrom
    {
        private ExportColumns columns;
        private PreviewEditor editor;

        /// <summary>The column layout a view is loaded with.</summary>
        public class ColumnInformation
        {
        }

        /// <summary>The panels of the preview: the grid's group and its surrounding panel.</summary>
        public class PreviewEditor
        {
            public Control groupControl;
            public Control panelControl;
        }

        public ExportColumns Columns
        {
            get { return columns ?? (columns = new ExportColumns(new DataExport())); }
        }

        public DataExport DataExport
        {
            get { return Columns.DataExport; }
        }

        public PreviewEditor Editor
        {
            get { return editor ?? (editor = new PreviewEditor { groupControl = gridControl1, panelControl = this }); }
        }

        /// <summary>Makes the view current and shows its columns' rows.</summary>
        public void CollectViews(ExportViewName view)
        {
            LoadViews(view, Text, new ColumnInformation());
        }

        public void LoadViews(ExportViewName view, string title, ColumnInformation columnInformation)
        {
            if (view != null)
                DataExport.ViewName = view;
            Text = title;
            SetDataSource(((IFieldDatatableConvertible)Columns).GetDataTable());
        }
    }
}
