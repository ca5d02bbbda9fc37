/*
 * A drop-down property editor for a copy line configuration. CopyLineEditor creates a
 * CopyLineEditorControl, and SetupEntryControl fills it through Populate. Populate joins the
 * configuration's copy lines to the price lines of its per-page attribute costs, keeps only lines
 * that have a line configuration id, and binds them as a table sorted by line id. The grid adds a
 * Quantity column that can be edited only when Global.IsDiag is set, right-aligns double columns
 * and rejects non-numeric quantities. When the drop-down closes, Value rebuilds CopyLine objects
 * from the original configuration, ordered by DisplayOrder, and uses the bound table only to check
 * that rows were shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace ElteLix.Administrator.ContextViews.Devices
{
	public class CopyLineEditorControl : OrderedListEditControl
	{
        /// <summary>
        /// Grid column bound to the Quantity field; BindDataSource gives it its display, group and
        /// summary formats.
        /// </summary>
        private GridColumn gridColumn4;

        #region Constructors

        public CopyLineEditorControl() : this(null) {}

		public CopyLineEditorControl(IWindowsFormsEditorService editorService) 
			: base(editorService)
		{
			gridColumn4 = new GridColumn { FieldName = "Quantity", Caption = "Quantity", Visible = true };
			gridView1.Columns.Add(gridColumn4);
			// Outside diagnostic mode the whole grid is read-only, so Quantity can only be viewed.
			gridView1.OptionsBehavior.Editable = Global.IsDiag;
           gridView1.RowCellDefaultAlignment += new DevExpress.XtraGrid.Views.Base.RowCellAlignmentEventHandler(gridView1_RowCellDefaultAlignment);
            gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(gridView1_ValidatingEditor);
		}

        #endregion Constructors

        #region Methods

        public void Populate(CopyLineConfiguration copyLines, PerPageAttributeCosts perPageAttributeCosts)
        {
            // A group join flattened again: each price line, in Id order, yields one row per copy
            // line whose PriceLine equals it and whose LineConfigurationId is set. Price lines
            // without such copy lines yield no rows.
            var copyLinesCollection = from priceLine in perPageAttributeCosts.PriceLines
                                      orderby priceLine.Id
                                      join copyLineItem in copyLines.CopyLines on priceLine equals copyLineItem.PriceLine into priceLCLItem
                                      from item in priceLCLItem where item.LineConfigurationId != null
                                      select new
                                      {
                                          // Taken from the group's first item, whose PriceLine
                                          // matched this price line in the join, so it is that
                                          // price line's Id.
                                          LineId = priceLCLItem.FirstOrDefault().PriceLine.Id,
                                          item.LineConfigurationId,
                                          JobCostAttributeId = item.JobCostAttribute.AttributeId,
                                          JobCostAttributeCombinationId = item.JobCostAttributeCombination.ToString(),
                                          item.Quantity,
                                          item.DisplayOrder,
                                          item.IsLineVisible
                                      };
            // The projected rows become the control's table, and its Quantity column feeds
            // gridColumn4.
            DataSource = copyLinesCollection.ToDataTable();
            BindDataSource();
        }

		protected override void BindDataSource()
		{
            // Quantities show with up to two decimals and no trailing zeros through
            // CopyLineFormatProvider: 3 shows "3", 2.5 shows "2.5" and 1.234 shows "1.23".
            gridColumn4.DisplayFormat.FormatString = "##0.##";
            gridColumn4.DisplayFormat.FormatType = FormatType.Custom;
                gridColumn4.DisplayFormat.Format =
                    new CopyLineFormatProvider();
            gridColumn4.GroupFormat.FormatString = "##0.##";
            gridColumn4.GroupFormat.FormatType = FormatType.Numeric;

            // The column footer shows the sum of all quantities, with the same two-decimal
            // pattern.
            gridColumn4.SummaryItem.DisplayFormat = "{0:0.##}";
            gridColumn4.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // The formats are set even when nothing is bound; only the sorting and the base
            // binding need a table.
            if (DataSource == null) return;
            // Order by LineID
            var copyLineDARow = DataSource.DefaultView;
            copyLineDARow.Sort = "LineID";
            // ToTable copies the rows in the view's sorted order, so the base binding sees them
            // ordered by line id.
            DataSource = copyLineDARow.ToTable();

            base.BindDataSource();
        }

        /// <summary>
        /// Columns whose type is double are right-aligned; all other columns keep the grid's
        /// default alignment.
        /// </summary>
        void gridView1_RowCellDefaultAlignment(object sender, RowCellAlignmentEventArgs e)
        {
            if (e.Column.ColumnType == typeof(double))
                e.HorzAlignment = HorzAlignment.Far;
        }

        /// <summary>
        /// Only edits in the Quantity column are checked. A null or empty value passes. Otherwise
        /// the text must parse as int or as double in the current culture: "2" and "2.5" pass,
        /// "abc" is rejected with the error text.
        /// </summary>
        void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (gridView1.FocusedColumn == gridColumn4)
            {
                if (e.Value == null)
                    return;
                var value = e.Value.ToString();
                int quantity;
                double quantityInDouble;
                if (!string.IsNullOrEmpty(value) && (!int.TryParse(value, out quantity) && !double.TryParse(value, out quantityInDouble)))
                {
                    e.Valid = false;
                    e.ErrorText = "The value should be integer.";
                }
            }
        }
        #endregion Methods
	}

    /// <summary>
    /// Formatter used for the Quantity display. GetFormat returns itself only when asked for an
    /// ICustomFormatter, so the grid sends formatting through Format.
    /// </summary>
    public class CopyLineFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider Members

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter)) return this;

            return null;
        }

        #endregion IFormatProvider Members

        #region ICustomFormatter Members

        /// <summary>
        /// IFormattable values, such as numbers, are formatted with the column's pattern and a null
        /// provider, which means the current culture. Other values use ToString, and null becomes
        /// an empty string.
        /// </summary>
        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            var formattable = value as IFormattable;
            if (formattable != null) return formattable.ToString(format, null);
            return value == null ? string.Empty : value.ToString();
        }

        #endregion ICustomFormatter Members
    }

	/// <summary>
	/// Hosts a CopyLineEditorControl in a resizable drop-down.
	/// </summary>
	public class CopyLineEditor : BaseUITypeEditor
	{
		public CopyLineEditor() 
				: base(typeof(CopyLineEditorControl)) 
		{}

		public override bool IsDropDownResizable { get { return true; } }
	
		#region Implementation of UITypeEditor
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
            
		}

		/// <summary>
		/// The base setup runs first. A control of another type only triggers a debug assertion and
		/// stays empty, and a value that is not a CopyLineConfiguration throws ArgumentException
		/// before anything is populated.
		/// </summary>
		public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			base.SetupEntryControl(control, context, provider, value);
            
			var editorControl = control as CopyLineEditorControl;
			if (editorControl == null)
			{
				Debug.Fail("Editor control should be a CopyLineEditorControl");
				return;
			}
			
            var cpConfig = value as CopyLineConfiguration;
			if (cpConfig == null) throw new ArgumentException();
            editorControl.Populate(cpConfig, cpConfig.PerPageAttributeCosts);
		}

		/// <summary>
		/// Returns null when the control has the wrong type, when no table or an empty table is
		/// bound, or when the original value is not a configuration with per-page attribute costs.
		/// </summary>
		public override object Value(Control control, object originalValue)
		{
			var editorControl = control as CopyLineEditorControl;
			if (editorControl == null)
			{
				Debug.Fail("Editor control should be a CopyLineEditorControl");
				return null;
			}
            
		    DataTable dt = null;
			List<CopyLine> copyLines = null;
			if(editorControl.DataSource != null)
			dt = editorControl.DataSource;

            CopyLineConfiguration cpConfig = originalValue as CopyLineConfiguration;
		    
            if (dt == null || dt.Rows.Count == 0 || cpConfig == null || cpConfig.PerPageAttributeCosts == null)
				return null;

            // Uses the same join and filter as Populate, but builds fresh CopyLine objects from
            // the configuration's items. Distinct uses CopyLine's default equality. OrderBy is a
            // stable sort, so lines with equal DisplayOrder keep their price-line Id order.
            var copyLinesCollection = (from priceLine in cpConfig.PerPageAttributeCosts.PriceLines
                                      orderby priceLine.Id
                                      join copyLineItem in cpConfig.CopyLines on priceLine equals copyLineItem.PriceLine
                                              into priceLCLItem
                                      from item in priceLCLItem
                                      where item.LineConfigurationId != null
                                       select new CopyLine
                                                  {
                                                      PriceLine = priceLine,
                                                      LineConfigurationId = item.LineConfigurationId,
                                                      JobCostAttribute = item.JobCostAttribute,
                                                      JobCostAttributeCombination = item.JobCostAttributeCombination,
                                                      Quantity = item.Quantity,
                                                      DisplayOrder = item.DisplayOrder,
                                                      IsLineVisible = item.IsLineVisible
                                                  }).Distinct().ToList().OrderBy(cl => cl.DisplayOrder);
            
            copyLines = copyLinesCollection.ToList();

			return copyLines;
		}
		#endregion Implementation of UITypeEditor
	}
}
