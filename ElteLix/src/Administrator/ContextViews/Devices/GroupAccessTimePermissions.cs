/*
 * Holds a device's list of group and access time pairs as integer IDs, with a parallel list of
 * their names, and moves it between the SN.DeviceAccessTimePerm table, an editable two-column
 * DataTable and a drop-down property editor. Refresh loads the pairs from the database.
 * GetDataTable turns the IDs into names for the grid, and UpdateFrom turns the grid's added,
 * modified and deleted rows back into ID pairs. Update rewrites all of the device's rows when
 * Modified is set. Names are resolved against the shared DataObjectManager lists, and group ID 0
 * stands for the null group.
 */
using System;
using System.Collections.Generic;

using System.Data;

using ElteLix.Uniprint.BaseComClient;
using System.Diagnostics;

using System.ComponentModel;
using System.Collections;
using ElteLix.Administrator.ContextViews.Groups;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>
    /// The converter lets a property grid ask for the permissions as a DataTable, which
    /// GetDataTable builds.
    /// </summary>
    [TypeConverter(typeof(GroupAccessTimePermissionsTypeConverter))]
    public class GroupAccessTimePermissions : IDatabaseRefreshAction, IDatabaseUpdateAction, ICloneable
    {
        /// <summary>
        /// The device whose rows are read and written; UpdateFrom adds pairs only while this is
        /// positive.
        /// </summary>
        private int deviceId;
        /// <summary>
        /// Every query and insert here filters on this PermissionType value, so only these rows of
        /// the device are replaced.
        /// </summary>
        private const int PermissionType_Computer = 2;
        /// <summary>
        /// Pairs of group ID (key) and access time ID (value); the list keeps its order, but Equals
        /// ignores order.
        /// </summary>
        private List<KeyValuePair<int, int>> permissions;
        /// <summary>
        /// UpdateFrom and Merge fill this, but Refresh fills only permissions, so the two lists can
        /// differ in length.
        /// </summary>
        private List<KeyValuePair<string, string>> permissionsCache; // cached pair of defgroup names. Commonly used in file print managment
        /// <summary>
        /// Merge sets this; Update writes only when it is true and clears it afterwards.
        /// </summary>
        private bool isModified;

        /// <summary>
        /// The drop-down control edits a clone, and Value hands that clone back, so the original
        /// object is untouched until the new value is taken.
        /// </summary>
        public class GroupAccessTimePermissionsEditor : BaseUITypeEditor
        {
            public GroupAccessTimePermissionsEditor() : base(typeof(GroupAccessTimePermissionsEditControl)) {}

            public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            }

            public override void SetupEntryControl(System.Windows.Forms.Control control,
                            System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider,
                            object value)
            {
                GroupAccessTimePermissions list = value as GroupAccessTimePermissions;
                GroupAccessTimePermissionsEditControl editControl = (GroupAccessTimePermissionsEditControl)control;
                editControl.Value = list.Clone();
            }

            public override object Value(System.Windows.Forms.Control control, object originalValue)
            {
                GroupAccessTimePermissionsEditControl editControl = (GroupAccessTimePermissionsEditControl)control;
                return editControl.Value;
            }
        }

        public GroupAccessTimePermissions(int deviceId)
        {
            this.deviceId = deviceId;
            this.permissions = new List<KeyValuePair<int, int>>();
            this.permissionsCache = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// Both lists are copied into new lists of KeyValuePair structs, so the copy shares no list
        /// with the source; the Modified flag is carried over too.
        /// </summary>
        public GroupAccessTimePermissions(GroupAccessTimePermissions groupAccessTimePermissions)
        {
            this.DeviceId = groupAccessTimePermissions.DeviceId;
            this.permissions = new List<KeyValuePair<int, int>>(groupAccessTimePermissions.Permissions);
            this.permissionsCache = new List<KeyValuePair<string, string>>(groupAccessTimePermissions.permissionsCache);
            this.isModified = groupAccessTimePermissions.Modified;
        }
        /// <summary>
        /// Name used for group ID 0 in the grid and in the name cache; GetGroup also returns it for
        /// 0.
        /// </summary>
        private static string NullItemString = "<null group>";

        public GroupAccessTimePermissions Clone()
        {
            return new GroupAccessTimePermissions(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public int DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
            }
        }

        // get the list of access time names
        public IList<string> AccessTimeNames
        {
            // Builds a new list from every access time's name on each read, so it follows the
            // manager's current objects.
            get
            {
                BindingList<string> list = new BindingList<string>();

                foreach (AccessTime a in DataObjectManager<AccessTime>.Instance.DataObjects)
                {
                    list.Add(a.Name);
                }

                return list;
            }
        }

        // Returns the original KVP pair. This is the pair the defines the groupId
        // and the access time
        public List<KeyValuePair<int, int>> Permissions
        {
            get
            {
                return permissions;
            }
            private set
            {
                permissions = value;
            }
        }


        // returns the KVP containing string of the Groups names
        public List<KeyValuePair<string, string>> PermissionsCache
        {
            get
            {
                return permissionsCache;
            }
            private set
            {
                permissionsCache = value;
            }
        } 


        /// <summary>
        /// Summary shown in the property grid cell, e.g. "3 permissions"; it counts ID pairs, not
        /// cache entries.
        /// </summary>
        public override string ToString()
        {
            return this.permissions.Count.ToString() + " permissions";
        }

        /// <summary>
        /// Equality ignores order: the counts must match and every pair here must exist in the
        /// other, e.g. [(1,2),(3,4)] equals [(3,4),(1,2)]. The name cache and DeviceId are not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GroupAccessTimePermissions)
            {
                GroupAccessTimePermissions other = (GroupAccessTimePermissions)obj;

                if (other.permissions.Count != permissions.Count)
                    return false;

                foreach (KeyValuePair<int, int> permission in permissions)
                {
                    if (!other.permissions.Exists(x => x.Key == permission.Key && x.Value == permission.Value))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A constant hash keeps equal objects hashing alike whatever the order of their pairs.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Each pair becomes a row of names. A pair is left out when its nonzero group ID matches
        /// no group, when its access time ID is 0 or negative, or when that ID matches no access
        /// time; group ID 0 shows as NullItemString.
        /// </summary>
        public DataTable GetDataTable()
        {
            List<Group> groupList = DataObjectManager<Group>.Instance.DataObjects;
            List<AccessTime> accessTimeList = DataObjectManager<AccessTime>.Instance.DataObjects;
            DataTable tmpTable = new DataTable();
            tmpTable.Columns.Add("Group", typeof(string));
            tmpTable.Columns.Add("Access Time", typeof(string));

            foreach (KeyValuePair<int, int> entry in permissions)
            {
                string groupString;
                string acceeTimeString;
                int groupID = entry.Key;
                // handle null or empty group
                if (groupID == 0)
                    groupString = GroupAccessTimePermissions.NullItemString;
                else
                {
                    // find the group that matches
                    Group group = groupList.Find(delegate(Group g) { return g.DataObjectID.Value == groupID; } );
                    if (group == null)
                        continue;
                    groupString = group.Name;
                }

                int accessTimeId = entry.Value;
                if (accessTimeId <= 0)
                    continue;
                AccessTime accessTime = accessTimeList.Find(delegate(AccessTime a) { return a.DataObjectID.Value == accessTimeId; } );
                if (accessTime == null)
                    continue;
                acceeTimeString = accessTime.Name;
                tmpTable.Rows.Add(groupString, acceeTimeString);
            }

            return tmpTable;
        }

        /// <summary>
        /// Applies the grid's pending row changes to both lists and returns whether any permission
        /// was added or removed; Modified is not touched here. Added and Modified rows are resolved
        /// from names to IDs, and a row whose group name is unknown or whose access time is blank
        /// or unknown yields no pair. Deleted rows are read from their original values.
        /// </summary>
        public bool UpdateFrom(DataTable table)
        {
            bool updated = false;
            List<Group> groupList = DataObjectManager<Group>.Instance.DataObjects;
            List<AccessTime> accessTimeList = DataObjectManager<AccessTime>.Instance.DataObjects;
            foreach (DataRow row in table.Rows)
            {
                // if the row is new and has data in it
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    // -1 means the name was not resolved; a blank group cell gives 0, the null
                    // group.
                    int groupID = -1;
                    int accessTimeID = -1;

                    // check for a group name
                    if (row["Group"] != System.DBNull.Value && !string.IsNullOrEmpty(row["Group"].ToString()))
                    {
                        // Convert to name to ID
                        string groupString = (string)row["Group"];
                        Group group = groupList.Find(delegate(Group g) { return g.Name == groupString; }); 
                        if (group != null)
                            groupID = group.DataObjectID.Value;
                    }
                    else
                    {
                        // we have a blank group name, use the "null" group name "<null group>" to save to XML
                        groupID = 0;
                    }

                    // check if we have access time name now
                    if ((row["Access Time"] != System.DBNull.Value) && !string.IsNullOrEmpty(row["Access Time"].ToString()))
                    {
                        // Convert to name to ID
                        string accessTimeString = (string)row["Access Time"];
                        AccessTime a = accessTimeList.Find(delegate(AccessTime at) { return at.Name == accessTimeString; });
                        if (a != null)
                            accessTimeID = a.DataObjectID.Value;
                    }

                   // merge entry to the permissions list
                    if (((groupID != -1) && (accessTimeID != -1)))
                    {
                        // With both IDs resolved, the ID pair goes into permissions and the name
                        // pair goes into the cache, a blank group written as NullItemString.
                        KeyValuePair<int, int> entry = new KeyValuePair<int, int>(groupID, accessTimeID);
                        // as we update from the grid, cache the list of permissions as well
                        string groupString = groupID == 0 ? GroupAccessTimePermissions.NullItemString : row["Group"].ToString();
                        string accessTimeString = row["Access Time"].ToString();
                        KeyValuePair<string, string> pair = new KeyValuePair<string, string>(groupString, accessTimeString);

                        // an edited row replaces its original pair
                        if (row.RowState == DataRowState.Modified)
                        {
                            // For an edited row, the pair built from the row's original values is
                            // removed first, so the edit replaces the pair rather than adding one.
                            // Example: a row changed from (Sales, Weekdays) to (Sales, Weekends)
                            // removes Sales/Weekdays, then adds Sales/Weekends. updated is set
                            // only if that removal found the pair.
                            string oldGroup = row["Group", DataRowVersion.Original].ToString();
                            string oldAccessTime = row["Access Time", DataRowVersion.Original].ToString();
                            Group oldG = groupList.Find(delegate(Group g) { return g.Name == oldGroup; });
                            AccessTime oldA = accessTimeList.Find(delegate(AccessTime at) { return at.Name == oldAccessTime; });
                            // A blank original group maps to 0. A named group that no longer
                            // exists gives -1, and then only the cache entry is removed.
                            int oldGroupID = string.IsNullOrEmpty(oldGroup) ? 0 : (oldG != null ? oldG.DataObjectID.Value : -1);
                            if (oldGroupID != -1 && oldA != null && this.permissions.Remove(new KeyValuePair<int, int>(oldGroupID, oldA.DataObjectID.Value)))
                                updated = true;
                            this.permissionsCache.Remove(new KeyValuePair<string, string>(string.IsNullOrEmpty(oldGroup) ? GroupAccessTimePermissions.NullItemString : oldGroup, oldAccessTime));
                        }

                        // need null check for device Id on devices that are being created
                        if (!this.permissions.Contains(entry) && DeviceId > 0)
                        {
                            // A pair already present is not added twice, and nothing is added
                            // while DeviceId is 0 or negative; in either case the cache is left
                            // alone as well.
                            this.permissions.Add(entry);
                            this.PermissionsCache.Add(pair);
                            updated = true;
                        }
                    }
                    // new row, and we have no matches, skip it
                    else if ( row.RowState == DataRowState.Added )
                         continue;
                }
                else if(row.RowState == DataRowState.Deleted)
                {
                    // A deleted row's current values cannot be read, so the names come from
                    // DataRowVersion.Original.
                    string groupString;
                    string acceeTimeString = null;
                    int groupID = -1;
                    int accessTimeID = -1;

                    // check for a group name or did it get deleted
                    if (row["Group", DataRowVersion.Original] != System.DBNull.Value && !string.IsNullOrEmpty(row["Group", DataRowVersion.Original].ToString()))
                    {
                        // Convert to name to ID
                        groupString = (string)row["Group", DataRowVersion.Original];
                        Group group = groupList.Find(delegate(Group g) { return g.Name == groupString; });
                        if (group != null)
                        {
                            groupID = group.DataObjectID.Value;
                        }
                    }
                    else
                    {
                        // we have a blank group name, use the "null" group name "<null group>" to save to XML
                        groupString = GroupAccessTimePermissions.NullItemString;
                        groupID = 0;
                    }

                    // check if we have groups
                    if (row["Access Time", DataRowVersion.Original] != System.DBNull.Value)
                    {
                        // Convert to name to ID
                        acceeTimeString = (string)row["Access Time", DataRowVersion.Original];
                        AccessTime accessTime = accessTimeList.Find(delegate(AccessTime a) { return a.Name == acceeTimeString; });
                        if (accessTime != null)
                        {
                            accessTimeID = accessTime.DataObjectID.Value;
                        }
                    }

                    // The cache entry is removed by name even when the IDs could not be resolved,
                    // and a deleted row always counts as an update.
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>(groupString, acceeTimeString);
                    if (groupID != -1 && accessTimeID != -1)
                        this.permissions.Remove(new KeyValuePair<int, int>(groupID, accessTimeID));
                    this.permissionsCache.Remove(pair);

                    updated = true;
                }
            }

            return updated;
        }

        /// <summary>
        /// Loads the pairs stored for this device. Each PermissionData blob holds the group ID in
        /// bytes 0-3 and the access time ID in bytes 4-7, read by BitConverter in the machine's
        /// byte order. A null result leaves the list as it was, and the name cache is not filled
        /// here.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            // Expected to run on a freshly built object; the Clear below still empties the list
            // when asserts are compiled out.
            Debug.Assert(permissions.Count == 0);
            string androidSql = String.Format("select PermissionData from SN.DeviceAccessTimePerm where DeviceId = {0} and PermissionType = {1}", DeviceId, PermissionType_Computer);
            DataTable androidPermissionTable = dbClient.ExecuteSqlEx("soto", androidSql, "test");
            if (androidPermissionTable != null)
            {
                permissions.Clear();
                foreach (DataRow row in androidPermissionTable.Rows)
                {
                    byte[] blob = (byte[])row["PermissionData"];
                    int groupID = BitConverter.ToInt32(blob, 0);
                    int accessTimeID = BitConverter.ToInt32(blob, 4);
                    this.permissions.Add(new KeyValuePair<int, int>(groupID, accessTimeID));
                }
            }
        }

        /// <summary>
        /// Rewrites this device's rows in one batch: one delete of every row for this device and
        /// permission type, then one insert per pair. Each blob is written as a hex literal of the
        /// two IDs' bytes in machine order, e.g. pair (5, 3) on a little-endian machine gives
        /// 0x0500000003000000, the layout Refresh reads back. Nothing happens unless Modified is
        /// set, and it is cleared after SaveSQLString returns.
        /// </summary>
        public void Update(PSComDBClient dbClient)
        {
            if (this.Modified)
            {
                List<string> sqlCommands = new List<string>();
                sqlCommands.Add(String.Format("delete from SN.DeviceAccessTimePerm where DeviceId = {0} and PermissionType = {1}", DeviceId, PermissionType_Computer));
                foreach (KeyValuePair<int, int> entry in permissions)
                {
                    string androidSql = String.Format("insert into SN.DeviceAccessTimePerm (DeviceId, PermissionType, PermissionData) values({0}, {1}, {2})", DeviceId, PermissionType_Computer, "0x" + BitConverter.ToString(BitConverter.GetBytes(entry.Key)).Replace("-", "") + BitConverter.ToString(BitConverter.GetBytes(entry.Value)).Replace("-", ""));
                    sqlCommands.Add(androidSql);
                }
                dbClient.SaveSQLString(sqlCommands);
                this.Modified = false;
            }
        }

        /// <summary>
        /// Adds each pair of the other object that is not already here, with names from GetGroup
        /// and GetAccessTime. Modified is set whenever the argument is not null, even if nothing
        /// was added.
        /// </summary>
        public void Merge(GroupAccessTimePermissions groupAccessTimePermissions)
        {
            if (groupAccessTimePermissions != null)
            {
                foreach (KeyValuePair<int, int> permission in groupAccessTimePermissions.permissions)
                {
                    if (permissions.Exists(x => (x.Key == permission.Key && x.Value == permission.Value)))
                        continue;
                    this.permissions.Add(permission);
                    this.permissionsCache.Add(new KeyValuePair<string, string>(GetGroup(permission.Key), GetAccessTime(permission.Value)));
                }
                this.Modified = true;
            }
        }

        public bool Modified
        {
            get
            {
                return isModified;
            }
            set
            {
                isModified = value;
            }
        }

        /// <summary>
        /// Name for a group ID: NullItemString for 0, or "&lt;Null item&gt;" when no group has that
        /// ID.
        /// </summary>
        private string GetGroup(int index)
        {
            if (index == 0)
                return GroupAccessTimePermissions.NullItemString;
            Group g =  DataObjectManager<Group>.Instance.DataObjects.Find(delegate(Group x) {  return x.DataObjectID == index;});
            if (g == null)
                return "<Null item>";
            return g.Name;
        }

        /// <summary>
        /// Name for an access time ID, or "&lt;Null item&gt;" when none matches; unlike GetGroup, 0
        /// gets no special name.
        /// </summary>
        private string GetAccessTime(int index)
        {
            AccessTime a =  DataObjectManager<AccessTime>.Instance.DataObjects.Find(delegate(AccessTime x) {  return x.DataObjectID == index;});
            if (a == null)
                return "<Null item>";
            return a.Name;
        }
    }
}
