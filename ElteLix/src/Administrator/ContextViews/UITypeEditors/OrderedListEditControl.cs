/*
 * Shows a DataTable in a grid beside up and down buttons and lets the user reorder its rows.
 * MoveRow does the reordering: it removes a row from the table and inserts a copy at the target
 * row's index. The buttons, the Up and Down arrow keys and a mouse drag all end in that call. The
 * drag handlers share the source row handle, the press point and the last drawn frame, which is a
 * reversible screen rectangle that a second draw erases. Setting DataSource binds the table and
 * sizes the grid to its rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Data;
using System.Xml.Serialization;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class OrderedListEditControl : BaseEditorControl
    {
        protected DataTable dataSource;
        private bool allowMove;
        private DevExpress.XtraEditors.Repository.RepositoryItem checkBoxEdit;
        /// <summary>
        /// Grid row handle of the row being dragged; it is reset to GridControl.InvalidRowHandle
        /// after a drop.
        /// </summary>
        private int dragSourceHandle;
        private Point lastMouseDown;
        /// <summary>
        /// The last frame drawn on screen, or Rectangle.Empty while no drag is under way; MouseUp
        /// moves a row only when this is set.
        /// </summary>
        private Rectangle lastRect;
        private bool isLoaded;

        public OrderedListEditControl() : this(null)
        {
        }

        public OrderedListEditControl(IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            allowMove = false;
            dragSourceHandle = 0;
            lastMouseDown = new Point(0, 0);
            lastRect = Rectangle.Empty;
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.tableLayoutPanel1.PerformLayout();
        }

        /// <summary>
        /// Returns the desired height for the control based on the height of the Grid
        /// plus the buttons.
        /// </summary>
        /// <returns></returns>
        public int GetBestFitHeight()
        {
            // One row height per row plus one extra, e.g. 18-pixel rows and 3 rows give 72.
            return gridView1.RowHeight * (gridView1.RowCount + 1);
        }

        /// <summary>
        /// Set object for Tool Tips by passing string objects that represent the tooltip
        /// names, if strings are null, default names are given for Up and Down buttons, which
        /// are "Up" and "Down"
        /// </summary>
        /// <param name="Up">Up</param>
        /// <param name="Down">Down</param>
        public void SetButtonToolTips(string Up, string Down)
        {
            // Null or empty text falls back to the default tooltip.
            string up = ((!string.IsNullOrEmpty(Up)) ? (Up) : ("Up"));
            string down = ((!string.IsNullOrEmpty(Down)) ? (Down) : ("Down"));
            this.toolTip1.SetToolTip(this.btnMoveUp, up);
            this.toolTip1.SetToolTip(this.btnMoveDown, down);
        }

        // DataSource sets the value of the grid
        public virtual DataTable DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
                // The Check column is looked up on the view before rebinding, so it is found only
                // if an earlier binding created it; each set that finds it registers another check
                // box repository item.
                GridColumn checkColumn = this.gridView1.Columns["Check"];

                if (checkColumn != null)
                {
                    this.checkBoxEdit = new RepositoryItemCheckEdit();
                    this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.checkBoxEdit });

                    checkColumn.ColumnEdit = this.checkBoxEdit;
                    checkColumn.Visible = true;
                }
                BindDataSource();
            }
        }

        public bool AllowMove
        {
            get
            {
                return allowMove;
            }
            set
            {
                allowMove = value;
            }
        }

        public bool Selectable
        {
            get
            {
                return this.gridView1.OptionsBehavior.Editable;
            }
            set
            {
                this.gridView1.OptionsBehavior.Editable = value;
            }
        }

        public RepositoryItem CheckBoxEdit
        {
            get 
            {
                return this.checkBoxEdit;
            }
        }

        protected virtual void BindDataSource()
        {
            this.gridControl1.BeginUpdate();
            // A new BindingContext gives the grid its own currency manager for this table instead
            // of one shared with its parent.
            this.gridControl1.BindingContext = new BindingContext();
            this.gridControl1.DataSource = dataSource;
            this.gridControl1.EndUpdate();
            this.gridControl1.RefreshDataSource();
            const int height = 18;
            this.tableLayoutPanel1.Padding = new Padding(0, 0, 0, 0);
            // The grid is 18 pixels tall per data row, e.g. 4 rows give 72, and an empty table
            // gives height 0. The view is made editable here whatever Selectable was set to.
            this.gridControl1.Height = height * this.gridView1.DataRowCount;
            this.gridView1.OptionsBehavior.Editable = true;
        }

        // Mouse handlers. Used for implementing drap and drop functionality on the underlying GridView.

        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            // Pressing on a row records it as the drag source and clears any earlier frame.
            if (info.InRow)
            {
                dragSourceHandle = info.RowHandle;
                lastMouseDown = new Point(e.X, e.Y);
                lastRect = Rectangle.Empty;
            }
        }

        private void gridView1_MouseMove(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                Size dragSize = SystemInformation.DragSize;
                // The drag starts once the pointer has moved more than half the system drag size
                // on either axis.
                if (Math.Abs(e.X - this.lastMouseDown.X) > dragSize.Width / 2 || Math.Abs(e.Y - lastMouseDown.Y) > dragSize.Height / 2)
                {
                    GridView view = sender as GridView;
                    Rectangle rect = this.GridViewGetRowBounds(dragSourceHandle);
                    if (lastRect == Rectangle.Empty)
                    {
                        lastRect = rect;
                    }
                    else
                    {
                        // Drawing the previous frame again erases it, because the reversible frame
                        // inverts the screen pixels.
                        this.GridViewDrawInsertionMark(lastRect);
                    }

                    int position = this.GridViewGetInsertionIndex(new Point(e.X, e.Y));
                    // When the pointer is over a row, that row's bounds get a new frame and become
                    // the frame to erase on the next move.
                    if (position != -1)
                    {
                        rect = this.GridViewGetRowBounds(position);
                        this.GridViewDrawInsertionMark(rect);
                        lastRect = rect;
                    }
                }
            }
        }

        private void gridView1_MouseUp(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
            // Only a drag that drew a frame moves a row. The frame is erased, then the source row
            // moves to the row under the pointer, or to the last row when dropped on empty space
            // below the rows. All drag state is reset either way.
            if (this.lastRect != Rectangle.Empty)
            {
                this.GridViewDrawInsertionMark(lastRect);
                if (info.InRow)
                {
                    MoveRow(dragSourceHandle, info.RowHandle);
                }
                else if (info.HitTest == GridHitTest.EmptyRow)
                {
                    MoveRow(dragSourceHandle, gridView1.RowCount - 1);
                }
            }
            lastMouseDown = new Point(0, 0);
            lastRect = Rectangle.Empty;
            this.dragSourceHandle = GridControl.InvalidRowHandle;
        }

        private void btnMove_Click(object sender, EventArgs e)
        {
            var view = this.gridView1;
            // Only the first selected row moves, one step up or down. MoveRow ignores a target
            // below 0, and a handle past the last row has no data row, so nothing moves.
            int[] selectedRows = view.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;
            int rowHandle = selectedRows[0];

            if (sender == this.btnMoveUp)
            {
                MoveRow(rowHandle, rowHandle - 1);
            }
            else
            {
                MoveRow(rowHandle, rowHandle + 1);
            }
        }

        private Rectangle GridViewGetRowBounds(int rowHandle)
        {
            GridViewInfo viewInfo = gridView1.GetViewInfo() as GridViewInfo;
            if (viewInfo == null)
                return Rectangle.Empty;
            GridRowInfo rowInfo = viewInfo.GetGridRowInfo(rowHandle);
            return (rowInfo != null) ? rowInfo.Bounds : Rectangle.Empty;
        }

        private void GridViewDrawInsertionMark(Rectangle rect)
        {
            ControlPaint.DrawReversibleFrame(this.gridControl1.RectangleToScreen(rect), this.gridControl1.BackColor, FrameStyle.Thick);
        }

        // getInsertionIndex is + 1 that matches the sorting on the GridView
        private int GridViewGetInsertionIndex(Point point)
        {
            var view = this.gridView1;
            Rectangle bounds = view.GridControl.ClientRectangle;
            // A point outside the grid's client area gives -1, which MouseMove treats as no
            // target.
            if (point.X < 0 || point.X > bounds.Width || point.Y < 0 || point.Y > bounds.Bottom || point.Y < bounds.Top)
            {
                return -1;
            }

            GridHitInfo info = view.CalcHitInfo(point);
            return info.RowHandle;
        }

        public void MoveRow(int sourceHanle, int targetHandle)
        {
            var view = this.gridView1;
            // Equal handles, negative handles and a missing table are all ignored.
            if (sourceHanle != targetHandle && sourceHanle >= 0 && targetHandle >= 0 && dataSource != null)
            {
                DataRow sourceRow = view.GetDataRow(sourceHanle);
                DataRow targetRow = view.GetDataRow(targetHandle);
                if (sourceRow == null || targetRow == null)
                    return;

                // The target index is read before the source row is removed, so a row moved down
                // lands after its target and one moved up lands before it: in A,B,C,D, moving A
                // onto C gives B,C,A,D, and moving D onto B gives A,D,B,C. The moved row is a new
                // DataRow holding the old values, so its RowState is Added and references to the
                // old row no longer point into the table.
                int targetIndex = dataSource.Rows.IndexOf(targetRow);
                object[] values = sourceRow.ItemArray;
                dataSource.Rows.Remove(sourceRow);
                DataRow newRow = dataSource.NewRow();
                newRow.ItemArray = values;
                dataSource.Rows.InsertAt(newRow, targetIndex);
                // Focus follows the row to its new position.
                view.FocusedRowHandle = targetHandle;
            }
        }
        
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The Up and Down arrow keys move the selected row instead of changing the focused
            // row; returning true stops the key from going further.
            switch (keyData)
            {
                case Keys.Down:
                    this.btnMove_Click(this.btnMoveDown, new EventArgs());
                    return true;
                case Keys.Up:
                    this.btnMove_Click(this.btnMoveUp, new EventArgs());
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
