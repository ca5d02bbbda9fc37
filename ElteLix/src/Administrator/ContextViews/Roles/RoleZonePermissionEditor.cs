/*
 * Shows a role-by-zone grid of management-zone privilege levels and writes each edit straight to
 * the database. GetRoleZonePrivilegeLevels builds a DataTable with one row per role. For each zone
 * it has a text column holding the level and a hidden column holding the ManagementZone object,
 * and AddRow fills those pairs. UpdateData, InsertZone and DeleteZone each rebind the grid to a
 * freshly built table. An edited level cell passes through ShowingEditor, then ValidatingEditor,
 * which normalises and confirms it, then CellValueChanged, which rewrites the privileges of that
 * whole zone in one transaction and refreshes SystemContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using InsertPropertyGrid;
using ElteLix.Administrator.Common;
using ElteLix.Administrator.Context;
using ElteLix.Administrator.Factory;
using ElteLix.Administrator.Security.UI;
using ResourcePrivilege = ElteLix.Administrator.Security.UI.ResourcePrivilege;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.UI;
using ElteLix.Uniprint.BaseComClient;
using BaseConstants = ElteLix.Administrator.Common.Constants;
using Constants = ElteLix.Administrator.Common.Constants;

namespace ElteLix.Administrator.ContextViews.Roles
{
    public partial class RoleZonePermissionEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Level names are the enum member names as text, so cell values and comparisons below are
        /// plain strings such as ViewConfiguration.ToString(); LevelCustom is defined but is not
        /// one of the levels put in the cell combo.
        /// </summary>
        private static readonly string LevelNone = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.None.ToString();
        private static readonly string LevelView = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.ViewConfiguration.ToString();
        private static readonly string LevelModify = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.ModifyConfiguration.ToString();
        private static readonly string LevelFullControl = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.FullControl.ToString();
        private static readonly string LevelCustom = ResourceObjectPrivilegeEditor.ResourceObjectPermissionLevel.CustomPermission.ToString();

        /// <summary>
        /// Prefixes for the per-zone column pair built in GetRoleZonePrivilegeLevels, spaces
        /// included; a zone displayed as Main gets the level column " Zone Main" and the object
        /// column " #ZoneObject# Main".
        /// </summary>
        private const string ZONEOBJECT = " #ZoneObject# ";
        private const string ZONE = " Zone ";

        private System.ComponentModel.IContainer components;
        private GridControl gridControl1;
        private NotCustomizableStyledGridView gridView1;
        private RepositoryItemComboBox repositoryItemComboBox;
        private System.Windows.Forms.Label labelDescription;

        /// <summary>
        /// Time the privilege-change prompt was last answered; it starts at DateTime.MinValue and
        /// is read and written only by ConfirmedToChangePrivilegeLevel.
        /// </summary>
        private System.DateTime lastCommit = DateTime.MinValue;

        /// <summary>
        /// Fills the shared cell combo with the four offered levels and hooks the grid events that
        /// gate editing, confirm and normalise a value, persist it, shape the context menu and hide
        /// columns by height.
        /// </summary>
        public RoleZonePermissionEditor()
        {
            InitializeComponent();
            repositoryItemComboBox.Items.AddRange(new[] { LevelNone, LevelView, LevelModify, LevelFullControl });
            labelDescription.Text = SR.SRLookup("Zone.Section.Help");
            gridView1.ShowingEditor += new CancelEventHandler(gridView1_ShowingEditor);
            gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(gridView1_ValidatingEditor);
            gridView1.CellValueChanged += new CellValueChangedEventHandler(gridView1_CellValueChanged);
            gridView1.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(gridView1_ShowGridMenu);
            gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView1_FocusedRowChanged);
            gridControl1.SizeChanged += new EventHandler(gridControl1_SizeChanged);
        }

        /// <summary>
        /// Re-enables editing, which DeleteZone may have switched off, and rebinds to a fresh
        /// matrix; BeginUpdate and EndUpdate keep the grid from repainting between the column
        /// changes.
        /// </summary>
        public void UpdateData(Role currentSelectedRole)
        {
            gridView1.BeginUpdate();
            {
                //Enable the controls so the user will be able to interact with them
                this.gridView1.OptionsBehavior.Editable = true;

                gridControl1.DataSource = GetRoleZonePrivilegeLevels();

                gridView1.Columns["RoleId"].Visible = false;
                gridView1.Columns["RoleName"].OptionsColumn.AllowEdit = false;
                gridView1.Columns["ZoneId"].Visible = false;
                gridView1.Columns["ZoneObject"].Visible = false;
                gridView1.BestFitColumns();
            }
            gridView1.EndUpdate();

            //Sort by zone type
            gridView1.ClearSorting();
            gridView1.ClearGrouping();
            // Custom sort mode leaves ordering of the Zone column to the grid's custom comparison
            // instead of the cell text; ClearSorting and ClearGrouping first drop any order or
            // grouping the user applied.
            gridView1.Columns["Zone"].SortMode = ColumnSortMode.Custom;
            gridView1.Columns["Zone"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            this.gridControl1.Refresh();
            // Focuses the first row so later reads of FocusedRowHandle, such as the one in
            // DeleteZone, start from a defined row.
            this.gridView1.FocusedRowHandle = 0;
        }

        public void DeleteZone(ManagementZone zone)
        {
            if (zone == null)
            {
                // do nothing about the error, the caller will raise the warning message.
                return;
            }

            using (var dbClient = TransactionManager.MasterFactory.NewPSComDBClient())
            {
                // Privilege rows for the zone are deleted before the zone row itself, both in one
                // batch sharing the same parameter.
                string sql = "DELETE ManagementZonePrivileges WHERE ManagementZoneId = @ManagementZoneId; DELETE ManagementZones WHERE ManagementZoneId = @ManagementZoneId;";
                PSComDBParameter parameter = new PSComDBParameter("@ManagementZoneId", zone.ManagementZoneId, ElteLix.Uniprint.BaseCom.PSComDataType.psAdInteger, 0);
                dbClient.Execute(sql, parameter);
            }

            gridView1.BeginUpdate();
            {
                // The focused row decides whether the grid stays editable: if it belongs to one of
                // the four built-in roles compared here (case-sensitive, as ignoreCase is false),
                // editing is switched off for the whole view until UpdateData turns it on again.
                DataRow row = gridView1.GetDataRow(gridView1.FocusedRowHandle);

                if (row != null &&
                    (
                        string.Compare(row.Field<string>("RoleName"), BaseConstants.ADMINISTRATOR, false) == Constants.STRINGS_EQUAL
                    || string.Compare(row.Field<string>("RoleName"), BaseConstants.DEFAULT_USER_ROLE_NAME, false) == Constants.STRINGS_EQUAL
                    || string.Compare(row.Field<string>("RoleName"), BaseConstants.DB_ADMIN, false) == Constants.STRINGS_EQUAL
                    || string.Compare(row.Field<string>("RoleName"), BaseConstants.TECH_ADMIN, false) == Constants.STRINGS_EQUAL
                    )
                )
                {
                    this.gridView1.OptionsBehavior.Editable = false;
                }

                // Rebinding to a rebuilt table drops the deleted zone's columns, because the
                // matrix only gets columns for zones the query still returns.
                gridControl1.DataSource = GetRoleZonePrivilegeLevels();
            }
            gridView1.EndUpdate();
            this.gridControl1.Refresh();
        }

        /// <summary>
        /// Creates a domain-type zone object, inserts it, rebinds the grid once the new zone
        /// appears and notifies listeners, returning the created object.
        /// </summary>
        public ManagementZone InsertZone()
        {
            var createdZone = ManagementZone.CreateNewDomain();

            using (var dbClient = TransactionManager.MasterFactory.NewPSComDBClient())
            {
                // Each text value is wrapped in single quotes with every embedded quote doubled,
                // so it's becomes 'it''s'; ZoneType is written as the integer of the Domain
                // member.
                string sql = "INSERT INTO ManagementZones (ManagementZoneName,DisplayName,ZoneType,ZoneId) VALUES ('" + (createdZone.ManagementZoneName ?? string.Empty).Replace("'", "''") + "','" + (createdZone.DisplayName ?? string.Empty).Replace("'", "''") + "'," + ((int)EvritroManagementZoneTypeEnum.Domain) + ",'" + (Convert.ToString(createdZone.ZoneId) ?? string.Empty).Replace("'", "''") + "');";
                dbClient.Execute(sql);
            }
            
            gridView1.BeginUpdate();
            {
                DataTable newSource = GetRoleZonePrivilegeLevels();
                // Re-reads the whole matrix until it has a column named ZONE plus the new display
                // name, so the grid is bound only once the inserted zone shows up in the query.
                while (newSource.Columns.Contains(ZONE + createdZone.DisplayName) == false)
                {
                    newSource = GetRoleZonePrivilegeLevels();
                }

                gridControl1.DataSource = newSource;
            }
            gridView1.EndUpdate();

            // The property name passed here is a readable phrase that includes the zone's ToString
            // text, not a property identifier.
            this.FirePropertyChanged(this, " to add the new management zone: " + createdZone);

            return createdZone;
        }

        /// <summary>
        /// Maps the focused column back to a ManagementZone by display name. Returns null when no
        /// column is focused, when the field name does not split into at least three
        /// space-separated parts with the expected first two, or when no zone in SystemContext has
        /// that display name.
        /// </summary>
        public ManagementZone GetFocusedManagementZone()
        {
            if (gridView1.FocusedColumn == null)
            {
                return null;
            }

            var fields = gridView1.FocusedColumn.FieldName.Split(' ');
            if (fields.Length > 2 && fields[0].Trim() == Constants.ZONE_COLUMN_NAME && fields[1] == ManagementZone.GetDisplayNamePrefix)
            {
                // The display name is what remains after the first (ZONE_COLUMN_NAME +
                // GetDisplayNamePrefix).Length characters; it is compared exactly, case-sensitive,
                // and the first matching zone wins.
                var displayName = gridView1.FocusedColumn.FieldName.Substring((Constants.ZONE_COLUMN_NAME + ManagementZone.GetDisplayNamePrefix).Length);
                foreach (var zone in SystemContext.Current.ManagementZones)
                {
                    if (zone.DisplayName == displayName)
                    {
                        return zone;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the role-by-zone matrix from two queries in two passes. The first pass adds
        /// columns for every named zone plus two sorting columns; the second fills cells through
        /// AddRow and appends rows for roles that hold a zone privilege but are absent from the
        /// role list. If either query returns null, the role table, or null, is returned without
        /// zone columns.
        /// </summary>
        private DataTable GetRoleZonePrivilegeLevels()
        {
            DataTable roleZoneMatrix = null;

            using (var dbClient = TransactionManager.MasterFactory.NewPSComDBClient())
            {
                // Roles come back ordered by name and without the system administrator role; that
                // role can still get a row in the second pass if it holds a zone privilege.
                string sql1 = "SELECT r.RoleId, Name as RoleName FROM Roles as r WHERE r.RoleId <> "+Role.SystemAdminRoleID+" ORDER BY r.Name;";
                // The left join returns a zone with no privilege rows once, with a null RoleId,
                // and a zone with privileges once per role holding one, ordered by zone type,
                // display name and descending RoleId.
                string sql2 = "SELECT ManagementZoneName, z.ManagementZoneId, DisplayName, zp.RoleId FROM ManagementZones z LEFT JOIN ManagementZonePrivileges zp ON z.ManagementZoneId = zp.ManagementZoneId ORDER BY z.ZoneType ASC, z.DisplayName ASC, zp.RoleId DESC;";

                var queryResult1 = dbClient.GetDataTable(sql1);
                var queryResult2 = dbClient.GetDataTable(sql2);
                roleZoneMatrix = queryResult1;
                if (queryResult1 != null && queryResult2 != null)
                {
                    foreach (DataRow zone in queryResult2.Rows)
                    {
                        if (zone.Field<object>("ManagementZoneName") as string == null)
                        {
                            // Empty management zone has nothing in this name data field.
                            continue;
                        }
                        // Columns are added only the first time a display name is seen, so a zone
                        // listed for several roles still gets a single pair, and zones sharing a
                        // display name share one pair.
                        if (!roleZoneMatrix.Columns.Contains(ZONE + zone.Field<object>("DisplayName")))
                        {
                            roleZoneMatrix.Columns.Add(ZONE + zone.Field<object>("DisplayName"));
                            roleZoneMatrix.Columns.Add(ZONEOBJECT + zone.Field<object>("DisplayName"), typeof(ManagementZone));
                        }

                        // Both sorting columns are added once, on the first named zone, with
                        // defaults that every new row receives: the Domain type number and an
                        // empty string.
                        if (roleZoneMatrix.Columns.IndexOf(Constants.ZONE_SORTING_COLUMN_NAME) == -1)
                        {
                            var col = roleZoneMatrix.Columns.Add(Constants.ZONE_SORTING_COLUMN_NAME);
                            col.DefaultValue = (int)EvritroManagementZoneTypeEnum.Domain;
                        }

                        if (roleZoneMatrix.Columns.IndexOf(Constants.ZONE_SORTING_COLUMN_DATA) == -1)
                        {
                            var col = roleZoneMatrix.Columns.Add(Constants.ZONE_SORTING_COLUMN_DATA);
                            col.DefaultValue = "";
                        }
                    }

                    // Example: zone A with no privileges and zone B held by roles 7 and 3 give the
                    // rows (A, null), (B, 7), (B, 3). The first pass added columns for A and B;
                    // here A's call writes None for every role, and B's two calls each set B's
                    // cells for all roles.
                    foreach (DataRow zone in queryResult2.Rows)
                    {
                        if (zone.Field<object>("ManagementZoneName") as string == null)
                        {
                            // Empty management zone has nothing in this name data field.
                            continue;
                        }

                        string zoneName = zone.Field<object>("ManagementZoneName") as string;
                        Guid zoneId = zone.Field<Guid>("ManagementZoneId");
                        string displayName = zone.Field<string>("DisplayName");
                        // A zone without privileges still runs AddRow so every role shows None for
                        // it.
                        if (zone.IsNull("RoleId"))
                        {
                            AddRow(roleZoneMatrix, new ManagementZone(zoneId, zoneName, displayName), queryResult2);
                            continue;
                        }

                        int roleId = zone.Field<int>("RoleId");

                        DataRow row = null;
                        // The role row is matched by RoleId through a DataTable filter expression.
                        // A role missing from the first query gets a new row, named from
                        // Role.All(), before AddRow runs, so that row is filled as well.
                        var existingRow = roleZoneMatrix.Select("RoleId = '"+roleId+"'");
                        if (existingRow == null || existingRow.Length == 0)
                        {
                            row = roleZoneMatrix.NewRow();
                            row["RoleId"] = roleId;
                            row["RoleName"] = Role.All().Where(r => r.RoleId == roleId).Select(r => r.Name).FirstOrDefault();

                            roleZoneMatrix.Rows.Add(row);
                        }
                        else
                        {
                            row = existingRow.FirstOrDefault();
                        }

                        // Each AddRow call rewrites this zone's cells for all rows, including any
                        // row added since the previous call, not only the row for roleId.
                        AddRow(roleZoneMatrix, new ManagementZone(zoneId, zoneName, displayName), queryResult2);
                    }
                }
            }
            return roleZoneMatrix;
        }

        /// <summary>
        /// Writes one zone's object and level into every row of target, starting each cell at None.
        /// The three built-in role names get Full Control when queryResult pairs the zone with the
        /// matching EvritroRole id and ManageJobsPrivilege.ADMIN_JOB is not empty. Any other role
        /// gets Modify if queryResult has a row for its own RoleId and this zone, or Full Control
        /// if its name is the administrator name; otherwise it stays None. Callers in this file
        /// ignore the returned first row.
        /// </summary>
        private DataRow AddRow(DataTable target, ManagementZone zone, DataTable queryResult)
        {
            foreach (DataRow row in target.Rows)
            {
                string updatedPermission = string.Empty;
                row[ZONEOBJECT + zone.DisplayName] = zone;
                row[ZONE + zone.DisplayName] = LevelNone;

                // The query projects true for each matching row, so FirstOrDefault is true when at
                // least one match exists and false, the bool default, when none does.
                if (row["RoleName"].Equals(BaseConstants.ADMINISTRATOR) && (from p in queryResult.AsEnumerable()
                           where p.Field<int?>("RoleId") == (int)EvritroRole.EvritroAdmin &&
                                 p.Field<string>("ManagementZoneName") == zone.ManagementZoneName
                           select p.Field<string>("ManagementZoneName") == zone.ManagementZoneName).FirstOrDefault())
                {
                    updatedPermission = ManageJobsPrivilege.ADMIN_JOB;

                    if (row["RoleName"].Equals(BaseConstants.ADMINISTRATOR)
                        && !string.IsNullOrEmpty(updatedPermission))
                    {
                        row[ZONE + zone.DisplayName] = LevelFullControl;
                    }
                }
                else if (row["RoleName"].Equals(BaseConstants.TECH_ADMIN) && (from p in queryResult.AsEnumerable()
                                where p.Field<int?>("RoleId") == (int)EvritroRole.EvritroTech &&
                                      p.Field<string>("ManagementZoneName") == zone.ManagementZoneName
                                select p.Field<string>("ManagementZoneName") == zone.ManagementZoneName).FirstOrDefault())
                {
                    updatedPermission = ManageJobsPrivilege.ADMIN_JOB;

                    if (row["RoleName"].Equals(BaseConstants.TECH_ADMIN)
                        && !string.IsNullOrEmpty(updatedPermission))
                    {
                        row[ZONE + zone.DisplayName] = LevelFullControl;
                    }
                }
                else if (row["RoleName"].Equals(BaseConstants.DB_ADMIN) && (from p in queryResult.AsEnumerable()
                                where p.Field<int?>("RoleId") == (int)EvritroRole.DBAdmin &&
                                      p.Field<string>("ManagementZoneName") == zone.ManagementZoneName
                                select p.Field<string>("ManagementZoneName") == zone.ManagementZoneName).FirstOrDefault())
                {
                    updatedPermission = ManageJobsPrivilege.ADMIN_JOB;

                    if (row["RoleName"].Equals(BaseConstants.DB_ADMIN)
                        && !string.IsNullOrEmpty(updatedPermission))
                    {
                        row[ZONE + zone.DisplayName] = LevelFullControl;
                    }
                }
                else
                {
                    // Only the first matching row sets updatedPermission, since later rows skip
                    // the append once it is non-empty; with no matching rows the cell keeps the
                    // None written above.
                    foreach (var item in from p in queryResult.AsEnumerable()
                                         where p.Field<int?>("RoleId") == (int)row["RoleId"] &&
                                               p.Field<string>("ManagementZoneName") == zone.ManagementZoneName
                                         select p)
                    {
                        if (string.IsNullOrEmpty(updatedPermission))
                        {
                            updatedPermission += item.Field<string>("ManagementZoneName") == zone.ManagementZoneName ? ManageJobsPrivilege.ADMIN_JOB : string.Empty;
                        }

                        if (string.IsNullOrEmpty(updatedPermission))
                        {
                            row[ZONE + zone.DisplayName] = LevelNone;
                            row[ZONEOBJECT + zone.DisplayName] = zone;
                        }
                        else if (row["RoleName"].Equals(BaseConstants.ADMINISTRATOR)
                                 && !string.IsNullOrEmpty(updatedPermission))
                        {
                            row[ZONE + zone.DisplayName] = LevelFullControl;
                            row[ZONEOBJECT + zone.DisplayName] = zone;
                        }
                        else if (!string.IsNullOrEmpty(updatedPermission))
                        {
                            row[ZONE + zone.DisplayName] = LevelModify;
                            row[ZONEOBJECT + zone.DisplayName] = zone;
                        }
                    }
                }
            }

            return target.Rows[0];
        }

        /// <summary>
        /// With more than five columns, columns 1 to 5 appear as the control grows taller and
        /// column 0 stays hidden; a height of 120 shows columns 1 and 2, and 200 or more shows all
        /// five. The thresholds read this control's Height, not the grid's, and columns past index
        /// 5 are left as they are.
        /// </summary>
        private void gridControl1_SizeChanged(object sender, EventArgs e)
        {
            if (this.gridView1.Columns != null && this.gridView1.Columns.Count > 5)
            {
                this.gridView1.Columns[5].Visible = this.Height >= 200;
                this.gridView1.Columns[4].Visible = this.Height >= 150;
                this.gridView1.Columns[3].Visible = this.Height >= 130;
                this.gridView1.Columns[2].Visible = this.Height >= 110;
                this.gridView1.Columns[1].Visible = this.Height >= 90;
                this.gridView1.Columns[0].Visible = false;
            }
        }

        /// <summary>
        /// Commits the active editor first, then stores the combo's text in the focused cell, which
        /// raises CellValueChanged and so saves it; nothing is stored when no data row or no column
        /// is focused.
        /// </summary>
        private void repositoryItemComboBox_EditValueChanged(object sender, EventArgs e)
        {
            gridView1.PostEditor();
            if (gridView1.FocusedRowHandle > -1 && gridView1.FocusedColumn != null)
            {
                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, ((ComboBoxEdit)sender).Text);
            }
        }
 
        /// <summary>
        /// Only level columns, whose field names start with ZONE_COLUMN_NAME, may open an editor;
        /// the role name, key and object columns are cancelled here.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (gridView1.FocusedColumn.FieldName.StartsWith(Constants.ZONE_COLUMN_NAME) == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// For level columns, turns a null or empty value into None and asks for confirmation; if
        /// the user declines, the value goes back to what the row already holds. Other columns pass
        /// through untouched.
        /// </summary>
        private void gridView1_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (gridView1.FocusedColumn.FieldName.StartsWith(Constants.ZONE_COLUMN_NAME) == false)
            {
                return;
            }

            e.Value = e.Value == null || string.IsNullOrEmpty(e.Value.ToString()) ? LevelNone : e.Value;

            gridView1.PostEditor();
            if (gridView1.FocusedRowHandle > -1 && gridView1.FocusedColumn != null)
            {
                string editingText = (string)e.Value;
                DataRow editingRow = gridView1.GetDataRow(gridView1.FocusedRowHandle);
                if (editingRow != null && editingRow.Table.Columns.Contains("RoleName"))
                {
                    // The zone name in the prompt is the field name minus ZONE_COLUMN_NAME, with
                    // leading characters trimmed; TrimStart treats GetDisplayNamePrefix as a set
                    // of characters, not as a fixed string.
                    if (!ConfirmedToChangePrivilegeLevel(gridView1.FocusedColumn.FieldName.Substring(Constants.ZONE_COLUMN_NAME.Length).TrimStart(ManagementZone.GetDisplayNamePrefix.ToCharArray()), editingRow["RoleName"] as string))
                    {
                        // Both the editor's result and the cell are reset to the row's stored
                        // value.
                        e.Value = editingRow[gridView1.FocusedColumn.FieldName];
                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, (string)editingRow[gridView1.FocusedColumn.FieldName]);
                    }
                }
            }
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.StartsWith(Constants.ZONE_COLUMN_NAME) == false)
            {
                return;
            }

            // The zone comes from the companion object column named ZONE_OBJECT_COLUMN_NAME plus
            // the same suffix; if it holds no ManagementZone, nothing is saved.
            ManagementZone zone = gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns[Constants.ZONE_OBJECT_COLUMN_NAME + e.Column.FieldName.Substring(Constants.ZONE_COLUMN_NAME.Length)]) as ManagementZone;
            if (zone == null)
            {
                return;
            }

            TransactionManager.Transact(db =>
            {
                try
                {
                    // The table-valued parameter is built from the schema for management zone
                    // privileges; it is bound and cleared here, then rebound once per role with a
                    // new row value.
                    PSComDBParameter managementZonePrivilegesTable = db.MakeTableValuedParameter(PrivilegesFactory.GetSchemaName(PrivilegeTypeEnum.ManagementZonePrivilege), new[] { EvritroConstants.EVRITRO_ORGANIZATION_ID });
                    db.ClearBoundParameters();
                    db.BindParameter(managementZonePrivilegesTable);
                    db.ClearBoundParameters();
                    db.BindParameter(new PSComDBParameter("@ManagementZoneId", zone.ManagementZoneId, ElteLix.Uniprint.BaseCom.PSComDataType.psAdInteger, 0));
                    // Because the delete runs first, a role skipped below adds nothing back for
                    // this zone in this transaction.
                    db.Execute("DELETE ManagementZonePrivileges WHERE ManagementZoneId = @ManagementZoneId;");

                    // Every role in the bound view is visited, not only the edited row.
                    // LocateByValue finds the role's row handle and the loop moves the grid focus
                    // to it, so focus ends on the last role located.
                    foreach (DataRowView role in gridView1.DataSource as DataView)
                    {
                        int roleId = (int)role["RoleId"];

                        {
                            int rowHandle = gridView1.LocateByValue(0, gridView1.Columns["RoleId"], roleId);
                            if (rowHandle < 0)
                            {
                                continue;
                            }
                            else
                            {
                                gridView1.FocusedRowHandle = rowHandle;
                            }

                            string roleName = gridView1.FocusedRowHandle == -1 ? string.Empty : gridView1.GetRowCellValue(gridView1.FocusedRowHandle, gridView1.Columns["RoleName"]) as string;
                            Role matchingRool = Role.All().SingleOrDefault(r => r.Name == roleName);

                            // Save whatever this combobox user selection.
                            string newValue = gridView1.FocusedColumn == null || gridView1.FocusedRowHandle == -1 ? LevelNone : gridView1.GetRowCellValue(gridView1.FocusedRowHandle, gridView1.Columns[e.Column.FieldName]) as string;
                  
                            // The string starts from CreateResourcePrivilege for this zone and
                            // role and then gets a View, Modify or Full Control marker appended;
                            // the six built-in role names and the None level clear it instead.
                            string managementZonePrivileges = PrivilegesFactory.Instance.CreateResourcePrivilege(zone.ManagementZoneId, ResourcePrivilege.ResourcePrivilege_ManagementZone_TypeId, matchingRool.RoleId);

                            // Change to let Evritro role managed separately in sql procedure.
                            if (roleName.CompareTo(BaseConstants.EVRITRO) == Constants.STRINGS_EQUAL
                                || roleName.CompareTo(BaseConstants.TECH_SUPPORT) == Constants.STRINGS_EQUAL
                                || roleName.CompareTo(BaseConstants.ADMINISTRATOR) == Constants.STRINGS_EQUAL
                                || roleName.CompareTo(BaseConstants.DEFAULT_USER_ROLE_NAME) == Constants.STRINGS_EQUAL
                                || roleName.CompareTo(BaseConstants.DB_ADMIN) == Constants.STRINGS_EQUAL
                                || roleName.CompareTo(BaseConstants.TECH_ADMIN) == Constants.STRINGS_EQUAL)
                            {
                                managementZonePrivileges = string.Empty;
                            }
                            else
                            {
                                if (newValue == LevelNone)
                                {
                                    managementZonePrivileges = string.Empty;
                                }
                                else
                                {
                                    if (newValue == LevelView)
                                    {
                                        managementZonePrivileges += ViewConfigurationPrivilege.MANAGEMENTZONE_VIEW;
                                    }
                                    else if (newValue == LevelModify)
                                    {
                                        managementZonePrivileges += ModifyConfigurationPrivilege.MANAGEMENTZONE_MODIFY;
                                    }
                                    else if (LevelFullControl.StartsWith(newValue))
                                    {
                                        // Full Control matches any value that is a prefix of the
                                        // Full Control name; this is tested only after View and
                                        // Modify.
                                        managementZonePrivileges += FullControlPrivilege.FULL_CONTROL_JOB;
                                    }
                                }
                            }

                            // A role whose string equals ResourcePrivilege.Empty binds nothing for
                            // this zone.
                            if (managementZonePrivileges == ResourcePrivilege.Empty)
                            {
                                continue;
                            }

                            db.ClearBoundParameters();
                            DataRow row = managementZonePrivilegesTable.Value as DataRow;
                            // The parameter's DataRow is reused for each role, filled with the
                            // privilege id from PrivilegeManager, the zone, the role and the
                            // trimmed string, and then bound again.
                            row["PrivilegeId"] = (int)ElteLix.Administrator.Security.UI.PrivilegeManager.GetPrivilege(PrivilegeTypeEnum.ManagementZonePrivilege, zone.ManagementZoneId, matchingRool.RoleId).Id;
                            row["ManagementZoneId"] = zone.ManagementZoneId;
                            row["RoleId"] = matchingRool.RoleId;
                            row["ManagementZonePrivileges"] = managementZonePrivileges.Trim();
                            managementZonePrivilegesTable.Value = row;
                            db.BindParameter(managementZonePrivilegesTable);
                        }
                    }

                    // The stored procedure runs once, after all roles are bound, inside the same
                    // transaction as the delete.
                    db.Execute("APP_OPT_SetZonePrivileges");
                }
                catch (ElteLix.Uniprint.BaseComClient.PSComDatabaseException dbex)
                {
                    SystemContext.Current.Trace(dbex);
                    ExceptionMessage.Construct(dbex, new MessageInfo("Roles.Message.DatabaseIssue.OnZonePrivilegeAssignmentChange", "The database cannot save the new privilege. Please check whether the database server is busy and look for error messages from the database server. URM08."));
                }
            }, new PSComDBParameter("@UserKey", SystemContext.Current.CurrentUserKey, ElteLix.Uniprint.BaseCom.PSComDataType.psAdInteger, 0));

            // These refreshes run after the transaction whether or not it failed.
            this.gridView1.RefreshData();
            this.RefreshRelated();
        }

        /// <summary>
        /// Decides which context menus appear, testing in this order. Top-level field columns get
        /// no menu. Other level columns get none unless row 0 holds a User zone for them, in which
        /// case a remove-zone item is added. The new-item row gets none, and any other row gets
        /// none when its default zone is not a User zone.
        /// </summary>
        private void gridView1_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
           
            if (e.MenuType == GridMenuType.Column && e.HitInfo.Column != null && e.HitInfo.Column.FieldName.StartsWith(Constants.EMPTY + ManagementZone.TopLevelFieldName + Constants.EMPTY) == true)
            {
                e.Allow = false;
            }
            else
            if (e.MenuType == GridMenuType.Column && e.HitInfo.Column != null && e.HitInfo.Column.FieldName.StartsWith(Constants.ZONE_COLUMN_NAME) == true)
            {
                // The zone is read from row 0 only, because AddRow writes the same zone object
                // into every row of an object column.
                var zone = gridView1.GetRowCellValue(0, gridView1.Columns[Constants.ZONE_OBJECT_COLUMN_NAME + e.HitInfo.Column.FieldName.Substring(Constants.ZONE_COLUMN_NAME.Length)]) as ManagementZone;
                if (zone.ZoneType != EvritroManagementZoneTypeEnum.User)
                {
                    e.Allow = false;
                    return;
                }

                DXMenuItem menu = new DXMenuItem(MessagesFactory.Instance.GetOnlyMessage("Message.UM.RemoveThisZone.UsersRecommendedToReAddUser", SR.SRLookup("Message.UM.RemoveThisZone.UsersRecommendedToReAddUser")));
                {
                    // The click asks for confirmation, then calls CheckManagementZoneDeletable; a
                    // non-null message key is shown and stops the deletion.
                    menu.Click += delegate(object sender2, EventArgs e2)
                    {
                        if (MessageBox.Show(MessagesFactory.Instance.GetOnlyMessage("Message.Warning.RemoveSelectedZone"), Constants.UNIPRINT_PAYMENTS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        {
                            return;
                        }

                        string message = CheckManagementZoneDeletable(zone);
                        if (!string.IsNullOrEmpty(message))
                        {
                            MessageBox.Show(this.ParentForm, MessagesFactory.Instance.GetOnlyMessage(message), Constants.WINDOWS_UM_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        DeleteZone(zone);
                    };
                }
                e.Menu.Items.Add(menu);
            }
            else if (e.MenuType == GridMenuType.Row && e.HitInfo.RowHandle == GridControl.NewItemRowHandle)
            {
                e.Allow = false;
            }
            else if (e.MenuType == GridMenuType.Row && e.HitInfo.RowHandle != GridControl.NewItemRowHandle)
            {
                DataRow row = gridView1.GetDataRow(e.HitInfo.RowHandle);
                // The row is checked against the default zone's object column; when that column is
                // missing, or holds a User zone, the menu is left alone.
                if (row.Table.Columns.Contains(ZONEOBJECT + ManagementZone.DefaultDisplayName))
                {
                    ManagementZone zone = row[ZONEOBJECT + ManagementZone.DefaultDisplayName] as ManagementZone;
                    if (zone != null && zone.ZoneType != EvritroManagementZoneTypeEnum.User)
                    {
                        e.Allow = false;
                        return;
                    }
                }
            }
        }

        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns false only when the user answers No; a Yes, or the time shortcut, returns true,
        /// and either answer records the time in lastCommit. The shortcut takes lastCommit minus
        /// the current time and reads TimeSpan.Seconds, the seconds component rather than
        /// TotalSeconds.
        /// </summary>
        private bool ConfirmedToChangePrivilegeLevel(string zone, string role)
        {
            if (this.lastCommit.Subtract(DateTime.Now).Seconds > 2)
            {
                return true;
            }

            if (MessageBox.Show(MessagesFactory.Instance.FormatMessage("Message.Info.PrivilegeLevelChanged", zone, role), Constants.UNIPRINT_PAYMENTS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
            {
                this.lastCommit = DateTime.Now;
                return false;
            }

            this.lastCommit = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Returns a message key for non-User zones and null for User zones, which the menu handler
        /// takes as leave to delete.
        /// </summary>
        private string CheckManagementZoneDeletable(ManagementZone zone)
        {
            if (zone.ZoneType != EvritroManagementZoneTypeEnum.User)
            {
                return "Message.RoleUtilities.DeleteManagementZone.useAdministratorSubUnit";
            }

            return null;
        }

        #region Internal Control and Display Utilities

        private void RefreshRelated()
        {
            SystemContext.Current.Refresh(this);
            Context.TransactionManager.Transact(db =>
            {
                try
                {
                    SystemContext.Current.RefreshData();
                }
                catch (ElteLix.Uniprint.BaseComClient.PSComDatabaseException dbex)
                {
                    SystemContext.Current.Trace(dbex);
                }
            }, new PSComDBParameter("@DisableAutoCommit", 1, ElteLix.Uniprint.BaseCom.PSComDataType.psAdBoolean, 0));
        }
        #endregion

        /// <summary>
        /// The Full Control privilege name wins outright when present. Otherwise the result joins
        /// every non-empty entry that starts with Permission.Modify or Permission.View
        /// (case-insensitive), each preceded by a space, and is empty when none match; entries v
        /// and m with the view and modify prefixes give " v m".
        /// </summary>
        private static string GetPrivilegeLevel(IEnumerable<string> privileges)
        {
            if (privileges.Contains(FullControlPrivilege.PrivilegeName_FullControl))
            {
                return LevelFullControl;
            }

            string level = string.Empty;

            foreach (var p in privileges)
            {
                if (string.IsNullOrEmpty(p))
                    continue;

                if ((p.StartsWith(Permission.Modify, StringComparison.CurrentCultureIgnoreCase) && level.StartsWith(LevelModify, StringComparison.CurrentCultureIgnoreCase) == false)
                    || (p.StartsWith(Permission.View, StringComparison.CurrentCultureIgnoreCase) && level.StartsWith(LevelView, StringComparison.CurrentCultureIgnoreCase) == false))
                {
                    level += " " + p;
                }
            }

            return level;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given sender; the property name may be free text, as
        /// InsertZone passes.
        /// </summary>
        private void FirePropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer-created components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
