/*
 * Provides the base grid view and its styling routine, which turns off row striping and focus
 * highlighting, hides the vertical scroll bar and frames the whole focused row. The static
 * SetStyle entry point passes only views of this program's derived GridView type on to the
 * protected routine. Several option, appearance and scroll properties are redeclared only to keep
 * the forms designer from writing them into generated code. Reads and writes still go straight
 * through to the underlying library view.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace ElteLix.Administrator.ContextViews
{
    public class StyledGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        private Font groupFont;

        /// <summary>
        /// Construction changes nothing; styling happens only when SetStyle is called.
        /// </summary>
        public StyledGridView()
          : base()
        {
        }

        /// <summary>
        /// The enclosing namespace declares its own GridView, so the cast resolves to that derived
        /// class and not to the library view. A plain library grid view, or a StyledGridView that
        /// is not that subclass, is therefore left unstyled, and a null view is ignored.
        /// </summary>
        public static void SetStyle(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            GridView obj = view as GridView;
            if (obj != null)
                obj.SetStyle();
        }

        /// <summary>
        /// The focused row's back colour becomes transparent, and the focused cell, focused row,
        /// even row and odd row appearances are all switched off. As a result, no row is drawn
        /// differently because of focus or position. With scroll visibility Never, no vertical
        /// scroll bar appears even when rows overflow the control.
        /// </summary>
        protected virtual void SetStyle()
        {
            this.Appearance.FocusedRow.BackColor =  Color.Transparent;
            this.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.OptionsView.EnableAppearanceEvenRow = false;
            this.OptionsView.EnableAppearanceOddRow = false;
        }

        // Summary:
        //     Gets GridView appearance settings. Use the GridView.Appearance property to
        //     access all the appearance settings available for the View level.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridViewAppearances Appearance { get { return base.Appearance; } }

        // Summary:
        //     Gets a instance that stores settings related to this View's visual
        //     options.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridOptionsView OptionsView { get { return base.OptionsView; } }

        // Summary:
        //     Gets a instance that stores the settings related to this GridView's
        //     behaviour.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior OptionsBehavior { get { return base.OptionsBehavior; } }

        // Summary:
        //     Gets a instance that stores settings for the detail managing within
        //     this GridView.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridOptionsDetail OptionsDetail { get { return base.OptionsDetail; } }

        // Summary:
        //     Gets an instance that stores the selection options of this GridView.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridOptionsSelection OptionsSelection { get { return base.OptionsSelection; } }

        // Summary:
        //     Gets an instance that contains settings of user filter capabilities.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Base.ColumnViewOptionsFilter OptionsFilter { get { return base.OptionsFilter; } }
        /// <summary>
        /// Hidden from designer serialisation like the neighbouring options, so forms do not
        /// persist navigation settings in their generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.GridOptionsNavigation OptionsNavigation { get { return base.OptionsNavigation; } }

        // Summary:
        //     Gets or sets a value indicating whether the vertical scrollbar should be
        //     displayed.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Base.ScrollVisibility VertScrollVisibility { get { return base.VertScrollVisibility; } set { base.VertScrollVisibility = value; } }

        // Summary:
        //     Gets or sets a value that specifies style the focused rectangle should
        //     be drawn with.

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle FocusRectStyle { get { return base.FocusRectStyle; } set { base.FocusRectStyle = value; } }

        /// <summary>
        /// A plain get/set store for a caller-supplied font, held in groupFont.
        /// </summary>
        public Font GroupFont2
        {
            get
            {
                return groupFont;
            }
            set
            {
                groupFont = value;
            }
        }

    }
}
