/*
 * A list of import or export fields for one profile unit. The constructor picks a table of
 * {internal name, caption} pairs for the unit and throws for any other unit. The pairs supply the
 * default fields and the name-to-caption lookup in GetLinkedName. The IFieldDatatableConvertible
 * members move the list to a DataTable for FieldEditControl and bring the edited rows back.
 * Several methods return the names, widths, positions or ODBC names as comma-joined strings in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
	[TypeConverter(typeof(ToStringOnlyTypeConverter))]
	/// <summary>
	/// Collection of Fields
	/// </summary>
	public class Fields : List<Field>, IFieldDatatableConvertible
	{
		private struct TableColumn
		{
			public string Name;
			public string Caption;
			public Type DataType;
			public TableColumn(string name, string caption, Type dataType)
			{
				Name = name;
				Caption = caption;
				DataType = dataType;
			}
		}
		/// <summary>
		/// Read by CreateInstanceFrom: in Simple mode, appending stops at the first row whose name
		/// is already listed.
		/// </summary>
		private ProfileDetail profileDetail;
		private IUnitProfile unitProfile;
		/// <summary>
		/// The pair table chosen by the constructor: column 0 holds the internal name and column 1
		/// the caption.
		/// </summary>
		private string[,] standardValues;

		private static string[,] ExportProfileNamePairs = {
															  { "ActualCost","Actual Cost"},
															  { "ActualPageCount","Actual Page Count"},
															  { "CostCenterNumber","Cost Center Number"},
															  { "CostUnitID","Cost Unit ID"},
															  { "Date","Date"},
															  { "Department","Department"},
															  { "Description","Description" },
															  { "Device","Device" },
															  { "DeviceType","Device Type" },
															  { "Details1","Details 1" },
															  { "Details2","Details 2" },
															  { "Details3","Details 3" },
															  { "Details4","Details 4" },
															  { "Details5","Details 5" },
															  { "Details6","Details 6" },
															  { "Details7","Details 7" },
															  { "Details8","Details 8" },
															  { "Details9","Details 9" },
															  { "Details10","Details 10" },
															  { "Details11","Details 11" },
															  { "Details12","Details 12" },
			{ "Details13","Details 13" },
			{ "Details14","Details 14" },
			{ "Details15","Details 15" },
															  { "DocumentName","Document Name" },
															  { "DocumentCategory","Document Category" },
															  { "DocumentPages","Document Pages" },
															  { "DocumentCopies","Document Copies" },
															  { "DocumentID","Document ID" },
															  { "EstimatedAmount","Estimated Amount" },
															  { "EstimatedPageCount","Estimated Page Count" },
															  { "ExportGroup","Export Group" },
															  { "ExportID","Export ID" },
															  { "FeatureSummary","Feature Summary" },
															  { "UserCostCenter","User Cost Center" },
															  { "Name","User Name"},
															  { "Server","Server" },
															  { "VerificationCode","Verification Code"},
															  { "VerifyCode","Verify Code" },
															  { "Workstation","Workstation" }
};

        private static string[,] ImportCostCenterNamePairs = {
																 { "DisplayName","Cost Center Number"},
															  { "Authorization","Authorization" },
															  { "CostCenter","Cost Center" },
															  { "CostCenterID","Cost Center ID" },
															  { "CostCenterNumber","Cost Center Number" },
															  { "CostUnitID","Cost Unit ID" },
															  { "Description","Description" },
															  { "Name","Name"},
															  { "Table","Table" }
                                                          };

        private static string[,] ImportCCFilterNamePairs = {
															   { "DisplayName","Filter Order"},
															   { "Code","Code"},
															   { "CostUnitID","Cost Unit ID" },
															   { "Description","Description" },
															   { "Name","Name"},
															   { "Table","Table" },
															   { "Type","Type"}
                                                           };

        private static string[,] ImportGroupFilterNamePairs = {
																  { "DisplayName","Filter Order"},
															   { "Add","Add"},
															   { "CostCenterNumber","Cost Center Number" },
															   { "Description","Description" },
															   { "Name","Name"},
															   { "Table","Table" }
                                                              };

        private static string[,] ImportUserFilterNamePairs = {
																 { "DisplayName","Filter Order"},
															  { "Add","Add"},
															  { "Alias","Alias"},
															  { "CostCenterNumber","Cost Center Number" },
															  { "Description","Description" },
															  { "Name","Name"},
															  { "Table","Table" },
                                                              { "UserName","User Name"}
                                                          };

		public Fields(ProfileDetail profileDetail, IUnitProfile unit)
		{
			this.profileDetail = profileDetail;
			unitProfile = unit;
			switch (unitProfile.Unit)
			{
				case Unit.ExportProfile:
					standardValues = ExportProfileNamePairs;
					break;
				case Unit.CostCenter:
					standardValues = ImportCostCenterNamePairs;
					break;
				case Unit.CC_Constraints:
					standardValues = ImportCCFilterNamePairs;
					break;
				case Unit.Group_Constraints:
					standardValues = ImportGroupFilterNamePairs;
					break;
				case Unit.User_Constraints:
					standardValues = ImportUserFilterNamePairs;
					break;
				default:
					throw new ArgumentException("Unknown profile unit");
			}
		}

		#region Methods
		/// <summary>
		/// Fields named "Date" and "Device" give "Date,Device"; an empty list gives an empty
		/// string.
		/// </summary>
		public string GetFieldNames()
		{
			return string.Join(",", this.Select(f => f.Name).ToArray());
		}

		public string GetFieldWidths()
		{
			return string.Join(",", this.Select(f => f.Width.ToString()).ToArray());
		}

		public string GetFieldPosition()
		{
			return string.Join(",", this.Select(f => f.Position.ToString()).ToArray());
		}

		public string GetOdbcNames()
		{
			return string.Join(",", this.Select(f => f.OdbcName).ToArray());
		}

		/// <summary>
		/// Returns the first pair whose other side equals name. With toDisplayName true it maps
		/// internal name to caption, so for an export profile "Name" gives "User Name"; with false
		/// it maps caption to name. For the cost center unit, "Cost Center Number" maps back to
		/// "DisplayName" because that row comes first. An unknown name comes back unchanged, which
		/// is how callers detect that nothing matched.
		/// </summary>
		public string GetLinkedName(string name, bool toDisplayName)
		{
			int index = toDisplayName ? 1 : 0;

			for (var i = 0; i < standardValues.GetLength(0); i++)
			{
				if (standardValues[i, 1 - index] == name)
				{
					return standardValues[i, index];
				}
			}
			return name;
		}

		public override string ToString()
		{
			return GetFieldNames();
		}

		#endregion

		#region IFieldDatatableConvertible
		/// <summary>
		/// One field per pair, with the pair's index as its position and "Not Found" as its ODBC
		/// name. The width is the caption's length but at least 2: "Actual Cost" gives 11, and
		/// empty or one-letter captions give 2.
		/// </summary>
		private void SetDefaultColumns()
		{
			for (var i = 0; i < standardValues.GetLength(0); i++)
			{
				Field f = new Field
				{
					DisplayName = standardValues[i, 1],
					Position = (uint)i,
					Width = standardValues[i, 1].Length > 0 ? (uint)(standardValues[i, 1].Length == 1 ? 2 : standardValues[i, 1].Length) : 2,
					OdbcName = "Not Found",
					Name = standardValues[i, 0]
				};
				Add(f);
			}
		}

		/// <summary>
		/// Builds a new table on each call, seeding the list with the defaults first when it is
		/// empty. The list itself keeps those defaults afterwards.
		/// </summary>
		DataTable IFieldDatatableConvertible.GetDataTable()
		{
			if (Count == 0) SetDefaultColumns();

			var fieldDataTable = new DataTable();
			fieldDataTable.Columns.Add(new DataColumn("Name", typeof(string)));
			fieldDataTable.Columns.Add(new DataColumn("DisplayName", typeof(string)));
			fieldDataTable.Columns.Add(new DataColumn("OdbcName", typeof(string)));
			fieldDataTable.Columns.Add(new DataColumn("Position", typeof(uint)));
			fieldDataTable.Columns.Add(new DataColumn("Width", typeof(uint)));
			foreach ( var field in this )
			{
				fieldDataTable.Rows.Add(field.Name, field.DisplayName, field.OdbcName, field.Position, field.Width);
			}
			return fieldDataTable;
		}

		/// <summary>
		/// Appends the table's rows to the existing list without clearing it. The handler fills
		/// defaults in rows created later with NewRow on this table, and each call adds one more
		/// handler.
		/// </summary>
		object IFieldDatatableConvertible.CreateInstanceFrom(DataTable table)
		{
			uint lastPosition = 0;
			table.TableNewRow += (sender, e) =>
			{
				var dr = e.Row;
				if (dr["DisplayName"] == null || dr["DisplayName"].ToString().Length == 0)
				{
					// For example, the unit's text followed by " 7" when the table holds 7 rows.
					dr["DisplayName"] = unitProfile.ToString() + " " + table.Rows.Count.ToString();
				}
				if (dr["Position"] == null || dr["Position"].ToString().Length == 0)
				{
					// Continues from the last position read in the loop, 2 further on: after a
					// field at 40 a new row gets 42, then 44.
					lastPosition += 2;
					dr["Position"] = lastPosition;
				}
				if (dr["Width"] == null || dr["Width"].ToString().Length == 0)
				{
					dr["Width"] = 2;
				}
				if (dr["OdbcName"] == null || dr["OdbcName"].ToString().Length == 0)
				{
					dr["OdbcName"] = "Not Found";
				}
			};

			// The index is stepped back after a row is removed so that the row moved into its
			// place is not skipped.
			for (var i = 0; i < table.Rows.Count; i++)
			{
				var dr = table.Rows[i];
				// In Simple mode, the first row whose name is already listed ends the import, and
				// the rows after it are ignored.
				if (profileDetail == ProfileDetail.Simple &&
					this.Exists(f => f.Name == dr["Name"].ToString()))
					break;
				var newField = new Field
								   {
									   Name = dr["Name"].ToString(),
									   DisplayName = dr["DisplayName"].ToString(),
									   OdbcName = dr["OdbcName"].ToString()
								   };

				// Stripping happens before the duplicate check, so names that differ only in
				// punctuation count as duplicates.
				if (ImportExportFileEditor.StripNonAlphanumericChars)
				{
					newField.Name = ImportExportFileEditor.StripNonAlphanumeric(newField.Name);
					newField.DisplayName = ImportExportFileEditor.StripNonAlphanumeric(newField.DisplayName);
				}

				if (!this.Exists(f => f.Name == newField.Name))
				{
					newField.OdbcName = dr["OdbcName"].ToString();
					lastPosition = Convert.ToUInt32(dr["Position"]);
					newField.Position = lastPosition;
					newField.Width = Convert.ToUInt32(dr["Width"]);

					Add(newField);
				}
                else
                {
                    // Otherwise a duplicate row is dropped from the table as well, so the table
                    // and the list both keep only the first occurrence.
                    table.Rows.Remove(dr);
                    i--;
                }
			}
			return this;
		}

		bool IFieldDatatableConvertible.CanReOrder()
		{
			return true;
		}
		bool IFieldDatatableConvertible.CanInsertBlank()
		{
			return true;
		}
		#endregion

	}

	/// <summary>
	/// A value type: copies taken from the list do not change the list's entries.
	/// </summary>
	public struct Field
	{
		public string DisplayName;
		public uint Position;
		public uint Width;
		public string OdbcName;
		public string Name;

		/// <summary>
		/// Orders fields by Position and fits Comparison&lt;Field&gt;, so it can be passed to
		/// List.Sort.
		/// </summary>
		public static int ComparePosition(Field f1, Field f2)
		{
			return f1.Position.CompareTo(f2.Position);
		}
	}
}
