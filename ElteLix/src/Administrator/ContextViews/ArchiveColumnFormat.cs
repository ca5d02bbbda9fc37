using System.Collections.Generic;
using ElteLix.Administrator.ContextViews.Transactions;

namespace ElteLix.Administrator.ContextViews
{
	public class ArchiveColumnFormat
	{
		public enum Type { Number, String, Boolean }

		public enum Alignment { Left, Center, Right }

		public enum ColumnFormat { Text, Integer, Money }

		public ArchiveColumnFormat()
		{
			Visible = true;
		}

		public ArchiveColumnFormat(string dbColumn, FormatTypeCode formatType) : this()
		{
			DBColumn = dbColumn;
			Title = dbColumn;
			FormatType = formatType;
		}

		public ArchiveColumnFormat(object column, Type columnType, Alignment alignment, string title) : this()
		{
			DBColumn = System.Convert.ToString(column);
			ColumnType = columnType;
			ColumnAlignment = alignment;
			Title = title;
		}

		/// <summary>The transactions' archive columns (see TransactionColumnFormats).</summary>
		public static IEnumerable<ArchiveColumnFormat> TransactionFormats
		{
			get { return TransactionColumnFormats.Formats; }
		}

		public int TransactionType
		{
			get;
			set;
		}

		public string DBColumn
		{
			get;
			set;
		}

		public string Format
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		// The same column and title under the names the views use.
		public string FieldName { get { return DBColumn; } set { DBColumn = value; } }

		public string Header { get { return Title; } set { Title = value; } }

		public string Name { get { return Title; } set { Title = value; } }

		public string DataType { get; set; }

		/// <summary>Whether the column shows a field of the row or a value worked out from it.</summary>
		public ArchiveTableFormatFactory.FieldDisplayItemType ItemType { get; set; }

		public FormatTypeCode FormatType { get; set; }

		public Type ColumnType { get; set; }

		public Alignment ColumnAlignment { get; set; }

		public ColumnFormat FormatCode { get; set; }

		public string TerminatingText { get; set; }

		public bool HasDescription { get; set; }

		public bool Visible { get; set; }

		public int Index { get; set; }

		public int Width { get; set; }
	}
}
