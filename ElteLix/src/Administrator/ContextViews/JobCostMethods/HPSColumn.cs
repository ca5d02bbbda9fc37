/*
 * The columns of the styled banded grid (StyledBandedGridView): a grid column with a kind (HPSColumnType) that sets
 * its editor, the table it belongs to, and styles that colour a cell by its value; the form that personalises which
 * of a grid's columns show; and the scope in which the grid checks a typed value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public class HPSColumn : BandedGridColumn
    {
        private HPSColumnType type;

        public HPSColumn(TableInfo tableInfo, string fieldName, HPSColumnType type)
        {
            TableInfo = tableInfo;
            FieldName = fieldName;
            this.type = OriginalType = type;
            UsedInInsert = true;
            ValueStyler = new ValueStyler();
        }

        /// <summary>The kind of the column; a Display column is not edited.</summary>
        public HPSColumnType Type
        {
            get { return type; }
            set { type = value; OptionsColumn.AllowEdit = value != HPSColumnType.Display && UsedInInsert; }
        }

        /// <summary>The kind the column was made with.</summary>
        public HPSColumnType OriginalType { get; private set; }

        public TableInfo TableInfo { get; private set; }

        /// <summary>The table the column belongs to.</summary>
        public TableInfo Owner
        {
            get { return TableInfo; }
        }

        /// <summary>The items of a drop-down column.</summary>
        public object DropDown { get; set; }

        /// <summary>Whether the user enters the column's value.</summary>
        public bool UsedInInsert { get; set; }

        /// <summary>The longest value the column takes.</summary>
        public int Length { get; set; }

        public ValueStyler ValueStyler { get; private set; }

        /// <summary>Applies the column's settings: it is edited when its kind and the table let it.</summary>
        public void UpdateSettings(HPSColumn column)
        {
            column.OptionsColumn.AllowEdit = column.Type != HPSColumnType.Display && column.UsedInInsert;
        }
    }

    /// <summary>The table a grid's columns show.</summary>
    public class TableInfo
    {
        public TableInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The name the table's columns and editors are named after.</summary>
        public string GetInheritedName()
        {
            return Name;
        }
    }

    /// <summary>The colours of a cell that holds a value.</summary>
    public class ValueStyle
    {
        public string Value { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    /// <summary>The value styles of a column.</summary>
    public class ValueStyler
    {
        public ValueStyler()
        {
            ValueStyles = new List<ValueStyle>();
        }

        public List<ValueStyle> ValueStyles { get; private set; }

        public ValueStyle FindValueStyle(string value)
        {
            return ValueStyles.FirstOrDefault(s => s.Value == value);
        }
    }

    /// <summary>Personalises a grid's layout: which of its columns show.</summary>
    public class ConfigForm : Form
    {
        public ConfigForm(DevExpress.XtraGrid.Views.Grid.GridView view, TableInfo tableInfo)
        {
            Text = tableInfo == null ? view.Name : tableInfo.Name;
            CheckedListBox columns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
                columns.Items.Add(column.FieldName, column.Visible);
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(columns);
            Controls.Add(ok);
            AcceptButton = ok;
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    for (int i = 0; i < columns.Items.Count; i++)
                        view.Columns[i].Visible = columns.GetItemChecked(i);
            };
        }
    }

    /// <summary>
    /// The scope of a check of the user's input (a grid's ValidatingEditor): an exception raised in it goes on to the
    /// grid, which refuses the value and shows the exception's message at the cell, as the library does. The scope
    /// itself cannot see the exception pass (a using block does not catch, and Mono has neither exception pointers
    /// nor first-chance notifications).
    /// </summary>
    public static class ExceptionBox
    {
        public static IDisposable Start()
        {
            return new Scope();
        }

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
