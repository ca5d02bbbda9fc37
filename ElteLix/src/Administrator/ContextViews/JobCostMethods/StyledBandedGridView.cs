/*
 * A banded grid view with a fixed visual style that turns typed column definitions into editors,
 * summaries and formats, and adds a column header context menu. Once the columns exist,
 * SetupColumns gives each HPSColumn an in-place editor chosen by its type, then applies the
 * column's own settings and refits the widths. Three handlers wired in the constructor run while
 * the grid is in use: currency text loses its dollar sign before parsing, spin editors with a
 * nonzero minimum are range-checked, and cells are coloured from the column's value styles. All
 * the context menu items route to one handler, which tells them apart by caption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Popup;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    // The library's grid view, not ElteLix.Administrator.ContextViews.GridView, which the enclosing namespace would name.
    using GridView = DevExpress.XtraGrid.Views.Grid.GridView;

    [ToolboxItem(false)]
    public class StyledBandedGridView : BandedGridView
    {
        private int costColumnIndex;
        private int columnCountToScroll;

        /// <summary>
        /// The focused row uses the normal row colour and has no focus rectangle, so focus is not
        /// highlighted. Best fit measures only one row, and the filter panel, group panel, vertical
        /// lines and row indicator are hidden.
        /// </summary>
        public StyledBandedGridView() :  base()
        {
            Appearance.BandPanel.Options.UseTextOptions = true;
            Appearance.BandPanel.TextOptions.HAlignment = HorzAlignment.Center;
            Appearance.BandPanel.TextOptions.VAlignment = VertAlignment.Center;
            OptionsBehavior.AlignGroupSummaryInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Default;
            OptionsView.AutoCalcPreviewLineCount = true;
            OptionsView.ColumnAutoWidth = false;
            OptionsView.EnableAppearanceEvenRow = true;
            OptionsView.EnableAppearanceOddRow = true;
            OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.False;
            OptionsView.ShowPreviewLines = true;
            Appearance.FocusedRow.BackColor = Appearance.Row.BackColor;
            Appearance.FocusedRow.Options.UseBackColor = true;
            this.FocusRectStyle = DrawFocusRectStyle.None;
            this.BestFitMaxRowCount = 1;
            this.HorzScrollVisibility = ScrollVisibility.Auto;
            OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            OptionsView.ShowGroupPanel = false;
            OptionsView.ShowGroupedColumns = false;
            OptionsView.ShowHorzLines = true;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowVertLines = false;

            // Hooked once per instance here, so the handlers below apply to every grid that uses
            // this view.
            this.CustomDrawCell += new RowCellCustomDrawEventHandler(StyledBandedGridView_CustomDrawCell);
            this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(StyledBandedGridView_ValidatingEditor);
            this.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(StyledBandedGridView_ShowGridMenu);
        }

        /// <summary>
        /// Adding the view to the container ties its disposal to that container.
        /// </summary>
        public StyledBandedGridView(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>
        /// Turning colouring off only disables the even and odd appearances. The colours set
        /// earlier are kept for a later call with true.
        /// </summary>
        public void SetAlternativeRowColoring(bool allow)
        {
            if (allow)
            {
                OptionsView.EnableAppearanceEvenRow = true;
                OptionsView.EnableAppearanceOddRow = true;
                Appearance.EvenRow.BackColor = Color.White;
                Appearance.OddRow.BackColor = Color.FromArgb(0xFF, 0xED, 0xEF, 0xF7);
            }
            else
            {
                OptionsView.EnableAppearanceEvenRow = false;
                OptionsView.EnableAppearanceOddRow = false;
            }
        }

        public void SetupColumns()
        {
            // Every column must be an HPSColumn, because foreach casts each one. A column with an
            // empty CustomizationCaption gets no editor, summary or settings.
            foreach (HPSColumn column in Columns)
            {
                if (column.CustomizationCaption != "")
                {
                    switch (column.Type)
                    {
                        case HPSColumnType.Currency:
                            // Adds a sum to the group rows and to the footer summary, both in
                            // currency format. The editor's mask and limits are set after the
                            // switch.
                            GroupSummary.Add(DevExpress.Data.SummaryItemType.Sum, column.FieldName, column, "{0:c2}");
                            column.SummaryItem.SetSummary(DevExpress.Data.SummaryItemType.Sum, "{0:c2}");

                            column.DisplayFormat.FormatString = "{0:c2}";
                            column.DisplayFormat.FormatType = FormatType.Numeric;

                            // Editor names follow the pattern owner-type-field: an owner named
                            // Jobs, type Currency and field Cost give Jobs-Currency-Cost.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemSpinEdit() { Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName };
                            break;
                        case HPSColumnType.Display:
                        case HPSColumnType.Character:
                        case HPSColumnType.DateTime:
                            // no special handling
                            break;
                        case HPSColumnType.UpObjectDropDown:
                            // Displays the field's own name from the dropdown source and stores
                            // its ID.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemLookUpEdit() { DisplayMember = column.FieldName, DataSource = column.DropDown, ValueMember = "ID", Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName};

                            ((RepositoryItemLookUpEdit)Columns[column.FieldName].ColumnEdit).ShowHeader = false;
                            break;
                        case HPSColumnType.Logical:
                            // Maps true to checked, false to unchecked, and a database null to the
                            // grayed state.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemCheckEdit() { Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName};
                            ((RepositoryItemCheckEdit)Columns[column.FieldName].ColumnEdit).AutoHeight = false;
                            ((RepositoryItemCheckEdit)Columns[column.FieldName].ColumnEdit).ValueChecked = true;
                            ((RepositoryItemCheckEdit)Columns[column.FieldName].ColumnEdit).ValueUnchecked = false;
                            ((RepositoryItemCheckEdit)Columns[column.FieldName].ColumnEdit).ValueGrayed = DBNull.Value;
                            break;
                        case HPSColumnType.Integer:
                            // Whole numbers only, with MaxLength 10 here and 18 for LargeInt
                            // below.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemSpinEdit() { IsFloatValue = false, MaxLength = 10, Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName};
                            break;
                        case HPSColumnType.LargeInt:
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemSpinEdit() { IsFloatValue = false, MaxLength = 18, Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName };
                            break;
                        case HPSColumnType.Float:
                            GroupSummary.Add(DevExpress.Data.SummaryItemType.Sum, column.FieldName, column, "{0:f2}");
                            column.SummaryItem.SetSummary(DevExpress.Data.SummaryItemType.Sum, "{0:f2}");

                            column.DisplayFormat.FormatString = "{0:f2}";
                            column.DisplayFormat.FormatType = FormatType.Numeric;


                            // MaxLength comes from the column's Length, and the spin step is 0.1.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemSpinEdit() { MaxLength = column.Length, IncrementValue = 0.1M, Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName };

                            break;
                        case HPSColumnType.SelectOne:
                            // Unlike UpObjectDropDown, this shows the source's Name member while
                            // still storing ID.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemLookUpEdit() { DisplayMember = "Name", DataSource = column.DropDown, ValueMember = "ID", Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName};

                            ((RepositoryItemLookUpEdit)Columns[column.FieldName].ColumnEdit).ShowHeader = false;
                            break;
                        // Other DropDown Fields have complex initialisation and are considered a different Type and handled when data is loaded
                        case HPSColumnType.BooleanDropDown:
                        case HPSColumnType.TemplateDropDown:
                        case HPSColumnType.MultiDropDown:
                        case HPSColumnType.AccountDropDown:
                        case HPSColumnType.ClientDropDown:
                        case HPSColumnType.WallPlugDropDown:
                            break;
                        case HPSColumnType.Time:
                            // Shows and edits hours and minutes only, in 24-hour form.
                            Columns[column.FieldName].ColumnEdit = new RepositoryItemTimeEdit() { DisplayFormat = {FormatString = "HH:mm",
                                                                                                                   FormatType = FormatType.DateTime
                                                                                                                  },
                                                                                                   EditFormat = {FormatString = "HH:mm",
                                                                                                                 FormatType = FormatType.DateTime
                                                                                                                },
                                                                                                   Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName};
                            break;
                    }

                    // These casts rely on the switch having given Float and Currency columns a
                    // spin editor. The two-decimal mask is applied here on top of the display
                    // format.
                    if (column.Type == HPSColumnType.Float)
                    {
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).DisplayFormat.FormatType = FormatType.Numeric;
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).DisplayFormat.FormatString = "{0:f2}";
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).Mask.EditMask = "f2";
                    }

                    // Currency values cannot go below 0 and step by 0.01. ParseEditValue strips
                    // the dollar sign before the value is parsed.
                    if (column.Type == HPSColumnType.Currency)
                    {
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).DisplayFormat.FormatType = FormatType.Numeric;
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).DisplayFormat.FormatString = "{0:c2}";
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).Mask.EditMask = "c2";
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).MinValue = 0M;
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).IncrementValue = 0.01m;
                        ((RepositoryItemSpinEdit)Columns[column.FieldName].ColumnEdit).ParseEditValue += new ConvertEditValueEventHandler(currencyEdit_ParseEditValue);
                    }
                    else if(column.Type == HPSColumnType.BooleanDropDown || column.Type == HPSColumnType.TemplateDropDown ||
                            column.Type == HPSColumnType.MultiDropDown   || column.Type == HPSColumnType.AccountDropDown ||
                            column.Type == HPSColumnType.ClientDropDown  || column.Type == HPSColumnType.WallPlugDropDown)
                    {
                        // Gets a bare lookup editor that carries only its name; DisplayMember,
                        // ValueMember and DataSource are left unset here.
                        Columns[column.FieldName].ColumnEdit = new RepositoryItemLookUpEdit() { Name = column.Owner.GetInheritedName() + "-" + column.Type + "-" + column.FieldName };
                    }

                    // Columns not used on insert are read-only in the grid.
                    if (!column.UsedInInsert)
                    {
                        Columns[column.FieldName].OptionsColumn.AllowEdit = false;
                    }

                    // Apply XML Settings to allow certain finishing touches to be made.
                    column.UpdateSettings(column);

                    // Runs once for each processed column, so the widths are refit after every
                    // column is set up.
                    BestFitColumns();
                }
            }
        }

        #region Column Management

        /// <summary>
        /// The getter counts the columns that are not visible, and returns 0 when no column is
        /// visible.
        /// </summary>
        public int ColumnCountToScroll
        {
            get
            {
                if (this.VisibleColumns.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return this.Columns.Count - this.VisibleColumns.Count;
                }
            }
            // Scrolls by whole columns, measured with the width of the column at visible index 0:
            // a width of 80 and a value of 3 set LeftCoord to 240. The guard compares the column
            // count with the Cost column's visible index, which is 0 when there is no Cost column.
            set
            {
                this.columnCountToScroll = value;

                // Scroll left by the width of the first visible column for each column requested
                if(Columns.Count > CostColumnIndex)
                    this.LeftCoord = (from DevExpress.XtraGrid.Columns.GridColumn c in Columns where c.VisibleIndex == 0 select c.VisibleWidth).FirstOrDefault() * value;
            }
        }

        /// <summary>
        /// Recomputed on every read from the column whose field is Cost; the backing field only
        /// keeps the last result.
        /// </summary>
        private int CostColumnIndex
        {
            get
            {
                DevExpress.XtraGrid.Columns.GridColumn costColumn = Columns.ColumnByFieldName("Cost");
                this.costColumnIndex = costColumn == null ? 0 : costColumn.VisibleIndex;
                return this.costColumnIndex;
            }
        }
        #endregion

        #region Control Events

        /// <summary>
        /// Lets typed text such as $12.50 parse as 12.50.
        /// </summary>
        void currencyEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            if (e.Value is string)
            {
                e.Value = ((string)e.Value).Replace("$", "");
            }
        }

        /// <summary>
        /// Only spin editors are checked. For currency-masked editors the dollar sign is removed
        /// before the text is converted to decimal. The min/max test runs only when MinValue is
        /// nonzero, so currency editors, whose minimum is 0, skip it.
        /// </summary>
        void StyledBandedGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridView view = sender as GridView;
            if (view.FocusedColumn.ColumnEdit is RepositoryItemSpinEdit)
            {
                RepositoryItemSpinEdit editor = (RepositoryItemSpinEdit)view.FocusedColumn.ColumnEdit;
                using (ExceptionBox.Start())
                {
                    if ((editor.Mask.EditMask == "c2") && e.Value is string)
                    {
                        e.Value = ((string)e.Value).Replace("$", "");
                    }                    
 
                    decimal newValue = Convert.ToDecimal(e.Value);

                    if ((editor.MinValue != 0)
                        && ((editor.MinValue > newValue) || (editor.MaxValue < newValue)))
                    {
                        // Example: with limits 1 and 100, entering 150 shows this message and the
                        // edit is marked invalid.
                        XtraMessageBox.Show("The value must be between " + editor.MinValue + " and " + editor.MaxValue, "Check Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Valid = false;
                    }
                }
            }
        }

        /// <summary>
        /// A style is looked up by the cell's text through the column's ValueStyler. Columns that
        /// are not HPSColumn, or that have no styles, draw normally.
        /// </summary>
        private void StyledBandedGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            //perform customdraw for ValueStyling only if there is style set for the specific hpscolumn type
            HPSColumn col = Columns[e.Column.FieldName] as HPSColumn;
            if (col != null && e.CellValue != null && col.ValueStyler.ValueStyles.Count != 0)
            {
                ValueStyle valueStyle = col.ValueStyler.FindValueStyle(e.CellValue.ToString());
                if (valueStyle != null)
                {
                    e.Appearance.ForeColor = valueStyle.ForeColor;
                    e.Appearance.BackColor = valueStyle.BackColor;
                }
            }
        }
        #endregion

        #region GridContextMenu
        /// <summary>
        /// Only column header menus are extended. Each item keeps the clicked column in Tag, which
        /// may be null when the menu opens outside a column.
        /// </summary>
        private void StyledBandedGridView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                // Add menu item for personalize grid layout
                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Personalise Grid Layout...",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    e.Menu.Items.Add(item);
                }

                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Best Column Fit",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    e.Menu.Items.Add(item);
                }

                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Unbind Field",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    if (e.Column != null)
                    {
                        // Unbinding is disabled for any field whose name contains client, in any
                        // letter case.
                        if (e.Column.FieldName.ToLower().Contains("client"))
                            item.Enabled = false;
                    } 
                    e.Menu.Items.Add(item);
                }

                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Bind Field Again",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    e.Menu.Items.Add(item);
                }

                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Sort Ascending",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    e.Menu.Items.Add(item);
                }

                {
                    DXMenuItem item = new DXMenuItem()
                    {
                        Caption = "Sort Descending",
                        Tag = e.Column
                    };
                    item.Click += new EventHandler(OnContextMenuClick);
                    e.Menu.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The caption selects the action, so captions must match the strings in the switch
        /// exactly. Tag is cast to HPSColumn. A missing column stops every action except Best
        /// Column Fit, the only one that does not use the column.
        /// </summary>
        private void OnContextMenuClick(object sender, EventArgs e)
        {
            DXMenuItem mi = (DXMenuItem)sender;
            HPSColumn col = (HPSColumn)mi.Tag;
            if (col == null && mi.Caption != "Best Column Fit")
                return;

            switch (mi.Caption)
            {
                case "Best Column Fit":
                    BestFitColumns();
                    break;
                case "Personalise Grid Layout...":
                    // Opens a modal dialog on the column's TableInfo and disposes it when it
                    // closes.
                    using (ConfigForm gridcnf = new ConfigForm(this, col.TableInfo))
                    {
                        gridcnf.ShowDialog();
                    }
                    break;
                case "Unbind Field":
                    // Switching to the Display type makes the field display-only.
                    col.Type = HPSColumnType.Display;
                    break;
                case "Bind Field Again":
                    // Restores the type the column started with and reapplies its settings.
                    col.Type = col.OriginalType;
                    col.UpdateSettings(col);
                    break;
                case "Sort Ascending":
                    // Sorts by the raw value rather than by the display text.
                    col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                    col.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                    break;
                case "Sort Descending":
                    col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                    col.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                    break;
            }
        }
        #endregion
    }
}
