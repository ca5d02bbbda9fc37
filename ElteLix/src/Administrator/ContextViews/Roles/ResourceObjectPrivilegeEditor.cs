/*
 * Shows a DevExpress grid in which each row pairs a list item with a ResourcePrivilege and
 * presents that privilege's name array as a single permission level that can be picked from a
 * combo box. Callers must assign ResourcePrivileges before SetupResourceObjects, which binds a
 * fresh BindingList of rows to the grid, and UpdatePrivileges later swaps both privilege sources
 * and rebuilds from the list items stored on that first call. Each row relays its own changes, and
 * those of its privilege, to the control's PropertyChanged. CustomRowCellEdit picks per cell
 * between the editable and the read-only level combo. The shared editingOn flag, raised by
 * StartObjectNameEditing and lowered by ApplyPrivileges once no row reports an error, keeps
 * permission cells read-only while a name is being edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.TypeConverters;
using DevExpress.XtraEditors.DXErrorProvider;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security.UI;
using ElteLix.Administrator.StringResources;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.Roles
{
    public partial class ResourceObjectPrivilegeEditor : UserControl, INotifyPropertyChanged
    {
        #region Data Members
        /// <summary>
        /// Backing delegate for the explicit PropertyChanged accessors below.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Rows bound to the grid; null until SetupResourceObjects creates them, so
        /// AddResourceObject, RevokeAllPrivilegesOnAllRoles and StartObjectNameEditing need that
        /// call first.
        /// </summary>
        protected BindingList<ResourceObjectPrivilege> resourceObjectPrivileges;
        /// <summary>
        /// Privileges created in this editor alongside those in resourcePrivileges; rows are shown
        /// for both sets, and UpdatePrivileges replaces this with a new list.
        /// </summary>
        internal List<ResourcePrivilege> createResourcePrivileges = new List<ResourcePrivilege>();
        private string objectCaption;
        private string createDescription;
        /// <summary>
        /// Optional check; when set and it returns false for a row's level and privilege, that
        /// row's permission cell gets the read-only combo.
        /// </summary>
        private Func<ResourceObjectPermissionLevel, ResourcePrivilege, bool> canChangePrivilege;
        private IEnumerable<ResourcePrivilege> resourcePrivileges;
        /// <summary>
        /// True while an object name is being edited; it keeps permission cells read-only and is
        /// cleared by ApplyPrivileges only when no row has an error.
        /// </summary>
        private bool editingOn;
        /// <summary>
        /// Kept so UpdatePrivileges can rebuild the rows without the caller passing the items
        /// again.
        /// </summary>
        private IEnumerable<IListBoxItem> listItems;
        #endregion

        #region Constructors

        public ResourceObjectPrivilegeEditor()
        {
            InitializeComponent();

            // The four selectable levels are added as enum values and shown through
            // EnumValueFormatter; Custom is not offered, so it only appears when computed from a
            // row's privileges.
            this.permissionColumn.DisplayFormat.FormatType = FormatType.Custom;
            this.permissionColumn.DisplayFormat.Format = new EnumValueFormatter();
            this.permissionLevelComboBox.Items.Add(ResourceObjectPermissionLevel.None);
            this.permissionLevelComboBox.Items.Add(ResourceObjectPermissionLevel.View);
            this.permissionLevelComboBox.Items.Add(ResourceObjectPermissionLevel.Modify);
            this.permissionLevelComboBox.Items.Add(ResourceObjectPermissionLevel.FullControl);
            this.permissionLevelComboBox.DisplayFormat.FormatType = FormatType.Custom;
            this.permissionLevelComboBox.DisplayFormat.Format = new EnumValueFormatter();
            this.resourceObjectGridView.FocusedColumn = this.permissionColumn;
            this.resourceObjectGridView.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.resourceObjectGridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            this.resourceObjectGridView.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Handlers are combined into and removed from propertyChanged; removing one that was never
        /// added leaves the list as it was.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value);
            }

            remove
            {
                propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value);
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Raises the event with the editor as sender; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (propertyChanged != null)
                propertyChanged(this, e);
        }

        /// <summary>
        /// Relays row events, so listeners of the control see row changes with the editor, not the
        /// row, as sender.
        /// </summary>
        private void Forward_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }

        #endregion        

        /// <summary>
        /// Hidden from designer serialization so InitializeComponent never stores a value here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Func<ResourceObjectPermissionLevel, ResourcePrivilege, bool> CanChangePrivilege
        {
            get { return canChangePrivilege; }
            set { canChangePrivilege = value; }
        }

        /// <summary>
        /// Must be non-null before SetupResourceObjects, CreateCheckBoxState or the create check
        /// box handler run, since each enumerates it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal IEnumerable<ResourcePrivilege> ResourcePrivileges
        {
            get { return resourcePrivileges; }
            set { resourcePrivileges = value; }
        }

        /// <summary>
        /// Reads and writes the description label's text directly.
        /// </summary>
        public string PermissionDescription
        {
            set { permissionDescription.Text = value; }
            get { return this.permissionDescription.Text; }
        }

        public string CreateDescription
        {
            set { createDescription = value; }
            get { return this.createDescription; }
        }

        public string ObjectCaption
        {
            set { objectCaption = value; }
            get { return this.objectCaption; }
        }

        /// <summary>
        /// When false, StartObjectNameEditing opens no editor and only reports pending name errors.
        /// </summary>
        public bool AllowEditObjectName { get; set; }

        /// <summary>
        /// Only the first five values carry descriptions, and the PermissionLevel getter only ever
        /// returns None, View, Modify, FullControl or Custom.
        /// </summary>
        public enum ResourceObjectPermissionLevel
        {
            [SRDescription("ResourceObject.PermissionLevel.None.Description")]
            None = -1,
            [SRDescription("ResourceObject.PermissionLevel.View.Description")]
            View = 1,
            [SRDescription("ResourceObject.PermissionLevel.Modify.Description")]
            Modify = 2,
            [SRDescription("ResourceObject.PermissionLevel.FullControl.Description")]
            FullControl = 3,
            [SRDescription("ResourceObject.PermissionLevel.Custom.Description")]
            Custom = 0,
            ViewConfiguration = 8,
            ModifyConfiguration = 9,
            CustomPermission = 10,
            Permit = 4,
            Deny = 5,
            Inherit = 6,
            Select = 7,
        }

        #region Text Editing
        #region DevExpress control delegates

        /// <summary>
        /// Signatures for the name editing callbacks the host supplies.
        /// </summary>
        public delegate void EditValueChangedHandler(object Object, object newValue, bool hasError);

        public delegate DevExpress.XtraEditors.DXErrorProvider.ErrorInfo 
            EditValueChangingHandler(object Object, object newValue);

        /// <summary>
        /// Both handlers must be assigned before the name editor raises events, because the text
        /// edit handlers call them directly.
        /// </summary>
        public EditValueChangingHandler NameEditValueChangingHandler;
        public EditValueChangedHandler NameEditValueChangedHandler;

        /// <summary>
        /// Grid row: binds ObjectName and PermissionLevel to the two columns and keeps per-property
        /// errors that the grid reads through IDXDataErrorInfo.
        /// </summary>
        public class ResourceObjectPrivilege : System.ComponentModel.INotifyPropertyChanged, DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo
        {
            public ResourceObjectPrivilege() {}

            PropertyChangedEventHandler propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value);
                }

                remove
                {
                    propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value);
                }
            }

            protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
            {
                if (propertyChanged != null)
                    propertyChanged(this, e);
            }

            /// <summary>
            /// Maps a property name to its error; a null value means the error was cleared, and the
            /// key stays.
            /// </summary>
            protected Dictionary<string, ErrorInfo> ErrorInfo = new Dictionary<string, ErrorInfo>();

            public void SetError(string propertyName, ErrorInfo errorInfo)
            {
                // Adds or replaces the entry for this property.
                ErrorInfo[propertyName] = errorInfo;
            }

            public void ClearError(string propertyName)
            {
                // Stores null instead of removing the key, which HasError treats as no error.
                ErrorInfo[propertyName] = null;
            }

            public void ClearErrors()
            {
                // Keys are copied to a list first so values can be assigned while iterating.
                ErrorInfo.Keys.ToList().ForEach(name => ErrorInfo[name] = null);
            }

            public bool HasError()
            {
                // True when any entry holds an error; an empty map gives false.
                return ErrorInfo.Any(ei => ei.Value != null);
            }

            /// <summary>
            /// Called by the grid per cell: copies the stored text and type, or sets empty text to
            /// mean no error, leaving ErrorType as passed in.
            /// </summary>
            void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetPropertyError(string propertyName, DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
            {
                if (ErrorInfo.ContainsKey(propertyName) && this.ErrorInfo[propertyName] != null)
                {
                    info.ErrorText = this.ErrorInfo[propertyName].ErrorText;
                    info.ErrorType = this.ErrorInfo[propertyName].ErrorType;
                }
                else
                {
                    info.ErrorText = string.Empty;
                }
            }

            /// <summary>
            /// No row-level error is reported.
            /// </summary>
            void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetError(DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info) {}

            /// <summary>
            /// Prefixes the inner name, so a change to Privileges is raised as
            /// "ResourcePrivilege.Privileges".
            /// </summary>
            void resourcePrivilege_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("ResourcePrivilege." + e.PropertyName));
            }


            /// <summary>
            /// Setting the item clears any stored "Object" error but raises no PropertyChanged.
            /// </summary>
            public IListBoxItem Object
            {
                get { return item; }
                set
                {
                    ErrorInfo["Object"] = null;
                    item = value;
                }
            }
            /// <summary>
            /// Value of the name column, kept apart from Object.Name; setting it clears any stored
            /// "ObjectName" error.
            /// </summary>
            public string ObjectName
            {
                get { return objectName; }
                set
                {
                    ErrorInfo["ObjectName"] = null;
                    objectName = value;
                }
            }
            ResourcePrivilege resourcePrivilege;
            string objectName;
            IListBoxItem item;
            /// <summary>
            /// Moves the subscription from the old privilege to the new one, so a replaced
            /// privilege stops forwarding events; null is allowed.
            /// </summary>
            internal ResourcePrivilege ResourcePrivilege
            {
                get{ return resourcePrivilege; }
                set
                {
                    if (this.resourcePrivilege != null)
                        this.resourcePrivilege.PropertyChanged -= resourcePrivilege_PropertyChanged;
                    
                    this.resourcePrivilege = value;
                    
                    if (this.resourcePrivilege != null)
                        this.resourcePrivilege.PropertyChanged += resourcePrivilege_PropertyChanged;
                }
            }

            /// <summary>
            /// Dereferences resourcePrivilege, so a row needs a privilege before the grid reads
            /// this. Null or empty privileges give None, and the array is compared in order with
            /// SequenceEqual, so a one-element array holding AlterPrivilege gives Modify, while an
            /// array holding both ReadPrivilege and AlterPrivilege is Custom unless it equals the
            /// ALL names exactly. Setting None or Custom stores an empty array, which reads back as
            /// None.
            /// </summary>
            public ResourceObjectPermissionLevel PermissionLevel
            {
                get
                {
                    string[] privileges = resourcePrivilege.Privileges;
                    if (privileges == null || privileges.Length == 0)
                        return ResourceObjectPermissionLevel.None;
                    if (privileges.SequenceEqual(new string[] { PrivilegeTypes.ReadPrivilege }))
                        return ResourceObjectPermissionLevel.View;
                    if (privileges.SequenceEqual(Privilege.Names(Privilege.ALL)))
                        return ResourceObjectPermissionLevel.FullControl;
                    if (privileges.SequenceEqual(new string[] { PrivilegeTypes.AlterPrivilege }))
                        return ResourceObjectPermissionLevel.Modify;
                    return ResourceObjectPermissionLevel.Custom;
                }
                set { resourcePrivilege.Privileges = ResourceObjectPrivilegeEditor.PermissionLevelToPrivileges(value); }
            }
        }

        #endregion
        
        /// <summary>
        /// Renames the item to rp.Object and, when rp already holds every default, narrows it to
        /// exactly the defaults: privileges {Read, Alter, Drop} with defaults {Read, Alter} become
        /// {Read, Alter}, while {Read} alone is left unchanged. The row is always appended at the
        /// end.
        /// </summary>
        internal void AddResourceObject(IListBoxItem item, ResourcePrivilege rp, string[] defaultPrivileges)
        {
            item.Name = rp.Object;

            if (defaultPrivileges.All(dp => rp.Privileges.Contains(dp)))
                rp.Privileges = defaultPrivileges;

            ResourceObjectPrivilege rop = new ResourceObjectPrivilege();
            
            rop.ResourcePrivilege = rp;
            this.resourceObjectPrivileges.Add(rop);
            
            rop.Object = item;
            rop.PropertyChanged += Forward_PropertyChanged;
        }

        /// <summary>
        /// Matches the row by reference on Object, focuses it and opens the editor on the name
        /// column; editingOn is raised first so CustomRowCellEdit locks the permission cells.
        /// </summary>
        internal void StartObjectNameEditing(object Object)
        {
            if (AllowEditObjectName)
            {
                this.editingOn = true;
                var rop = this.resourceObjectPrivileges.FirstOrDefault(r => r.Object == Object);
                
                resourceObjectGridView.FocusedRowHandle = resourceObjectGridView.GetRowHandle(resourceObjectPrivileges.IndexOf(rop));
                resourceObjectGridView.FocusedColumn = objectColumn;
                resourceObjectGridView.ShowEditor();
            }
            else
            {
                if (this.resourceObjectPrivileges.Any(p => p.HasError()))
                {
                    string displayError = string.Format("Please resolve the errors regarding undesirable characters in {0} names", objectCaption);
                    MessageBox.Show(displayError);
                }
            }
        }

        /// <summary>
        /// Getter returns null when no data row is focused (negative handle) or the row is not a
        /// ResourceObjectPrivilege; the setter leaves focus unchanged for an object not in the
        /// grid.
        /// </summary>
        internal IListBoxItem FocusedResourceObject
        {
            get
            {
                ResourceObjectPrivilege rop =
                    this.resourceObjectGridView.FocusedRowHandle >= 0
                        ? this.resourceObjectGridView.GetFocusedRow() as ResourceObjectPrivilege : null;
                return rop != null ? rop.Object : null;
            }
            set
            {
                ResourceObjectPrivilege rop = this.resourceObjectPrivileges.FirstOrDefault(r => r.Object == value);
                if (rop != null)
                    this.resourceObjectGridView.FocusedRowHandle =
                        this.resourceObjectGridView.GetRowHandle(this.resourceObjectPrivileges.IndexOf(rop));
            }
        }

        /// <summary>
        /// The object must have a row, as rop is dereferenced; its privilege leaves only the
        /// created list, not resourcePrivileges.
        /// </summary>
        internal void RevokeAllPrivilegesOnAllRoles(object resourceObject)
        {
            ResourceObjectPrivilege rop = this.resourceObjectPrivileges.FirstOrDefault(r => r.Object == resourceObject);
            createResourcePrivileges.Remove(rop.ResourcePrivilege);
            resourceObjectPrivileges.Remove(rop);
        }

        /// <summary>
        /// Replaces the bound list, discarding earlier rows. An item is shown when a privilege's
        /// Instance, with each single quote doubled, equals its name, so Instance O'Brien matches
        /// an item named O''Brien. A match in resourcePrivileges wins over one in the created list,
        /// and First cannot fail because the filter already found one. ManagementZone items are
        /// inserted at index 0, so they lead the grid in reverse of their list order.
        /// </summary>
        internal void SetupResourceObjects(IEnumerable<IListBoxItem> listItems)
        {
            this.listItems = listItems;
            Func<string, string> escapeSingleQuote = s => s.Replace("'", @"''");
            this.resourceObjectPrivileges = new BindingList<ResourceObjectPrivilege>();

            this.resourceObjectGridControl.DataSource = this.resourceObjectPrivileges;
            ResourceObjectPrivilege rop;
            
            var resourceObjectsToDisplay = from li in listItems 
                                           where
                                               (resourcePrivileges.Any(rp => escapeSingleQuote(rp.Instance) == li.Name))
                                               ||
                                               (createResourcePrivileges.Any(rp => escapeSingleQuote(rp.Instance) == li.Name))
                                           select li;

            foreach (IListBoxItem li in resourceObjectsToDisplay)
            {
                rop = new ResourceObjectPrivilege();
                rop.ResourcePrivilege =
                    resourcePrivileges.FirstOrDefault(rp => escapeSingleQuote(rp.Instance) == li.Name)
                    ??
                    createResourcePrivileges.First(rp => escapeSingleQuote(rp.Instance) == li.Name);

                rop.Object = li;
                rop.PropertyChanged += Forward_PropertyChanged;
                if (li.Value is ManagementZone)
                    this.resourceObjectPrivileges.Insert(0, rop);
                else
                    this.resourceObjectPrivileges.Add(rop);
            }
        }

        /// <summary>
        /// Copies the created privileges into a new list and rebuilds from the stored items, so
        /// SetupResourceObjects must have run once before.
        /// </summary>
        internal void UpdatePrivileges(Role role, IEnumerable<ResourcePrivilege> resourcePrivileges, IEnumerable<ResourcePrivilege> createResourcePrivileges)
        {
            this.resourcePrivileges = resourcePrivileges;
            this.createResourcePrivileges = createResourcePrivileges.ToList();
            SetupResourceObjects(this.listItems);
        }

        /// <summary>
        /// Finds the row whose name equals the current editing value and passes it with the
        /// proposed value to the host; any non-null result cancels the keystroke.
        /// </summary>
        private void textEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            object existing =
                NameEditValueChangingHandler(
                (from row in this.resourceObjectPrivileges where row.ObjectName == ((string)resourceObjectGridView.EditingValue) select row).FirstOrDefault()
                , e.NewValue);
            if (existing != null)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Tells the host the focused row, the editing value and whether any row still has an
        /// error.
        /// </summary>
        private void textEdit_EditValueChanged(object sender, EventArgs e)
        {
            NameEditValueChangedHandler(resourceObjectGridView.GetFocusedRow(),
                this.resourceObjectGridView.EditingValue,
                this.resourceObjectPrivileges.Any(r => r.HasError()));
        }

        /// <summary>
        /// Lets ApplyPrivileges end editing unless a name edit is open with errors; e.Cancel is not
        /// set, so focus can still leave.
        /// </summary>
        private void textEdit_Validating(object sender, CancelEventArgs e)
        {
            if (!(this.editingOn && this.resourceObjectPrivileges.Any(r => r.HasError())))
            {
                ApplyPrivileges();
            }
        }

        /// <summary>
        /// Leaves editingOn raised while any row has an error, keeping permission cells read-only
        /// until it is resolved.
        /// </summary>
        internal void ApplyPrivileges()
        {
            BindingList<ResourceObjectPrivilege> rops = this.resourceObjectPrivileges;
            bool hasErrorsinEditor = rops.Any(r => r.HasError());
            if (!hasErrorsinEditor)
            {
                this.editingOn = false;
            }
        }
        #endregion

        /// <summary>
        /// Compares privileges by reference.
        /// </summary>
        internal bool ResourcePrivilegeInEditor(ResourcePrivilege resourcePrivilege)
        {
            return resourceObjectPrivileges.Any(rop => rop.ResourcePrivilege == resourcePrivilege);
        }

        /// <summary>
        /// Indeterminate with no focused row, otherwise Checked when either list holds a privilege
        /// whose Instance equals the focused name without quote escaping.
        /// </summary>
        private CheckState CreateCheckBoxState()
        {
            return 
                this.FocusedResourceObject != null 
                    ?
                        resourcePrivileges.FirstOrDefault(rp => rp.Instance == this.FocusedResourceObject.Name) != null
                        ||
                        createResourcePrivileges.FirstOrDefault(rp => rp.Instance == this.FocusedResourceObject.Name) != null 
                            ? CheckState.Checked 
                            : CheckState.Unchecked
                    : CheckState.Indeterminate;
        }

        /// <summary>
        /// The description label takes over the check box row as well.
        /// </summary>
        public void HideCreateCheckBox()
        {
            this.createCheckBox.Visible = false;
            tableLayoutPanel1.SetRowSpan(permissionDescription, 2);
        }

        /// <summary>
        /// Returns a new array each call; None, Custom and any other value give an empty one.
        /// </summary>
        public static string[] PermissionLevelToPrivileges(ResourceObjectPermissionLevel permissionLevel)
        {
            switch (permissionLevel)
            {
                case ResourceObjectPermissionLevel.FullControl:
                    return Privilege.Names(Privilege.ALL).ToArray();
                case ResourceObjectPermissionLevel.Modify:
                    return new[] { PrivilegeTypes.AlterPrivilege };
                case ResourceObjectPermissionLevel.View:
                    return new[] { PrivilegeTypes.ReadPrivilege };
                default:
                    return new string[] {};
            }
        }

        /// <summary>
        /// True when role is null or no privilege in the given sequence grants this privilege to a
        /// principal named like the role.
        /// </summary>
        private bool CanEdit(Role role, IEnumerable<ResourcePrivilege> resourcePrivileges, string privilege)
        {
            return
               role != null
                      ? (from rp in resourcePrivileges
                         where (rp.Privileges.Contains(privilege))
                               &&
                               (rp.Principal == role.Name)
                         select rp).Count() == 0
                      : true;
        }

        /// <summary>
        /// Like the overload above but over this.resourcePrivileges, skipping the given privilege
        /// and matching any of the listed names.
        /// </summary>
        private bool CanEdit(Role role, ResourcePrivilege resourcePrivilege, params string[] privileges)
        {
            return
               role != null
                      ? (from rp in this.resourcePrivileges
                         where (rp != resourcePrivilege)
                  && (rp.Privileges.Any(s => privileges.Contains(s)))
                               &&
                               (rp.Principal == role.Name)
                         select rp).Count() == 0
                      : true;
        }

        #region Building Object Tree EventHandlers

        /// <summary>
        /// Writes the chosen level into the focused row's cell, which goes through the
        /// PermissionLevel setter; Custom is skipped since it has no privilege array.
        /// </summary>
        private void permissionLevelComboBox_EditValueChanged(object sender, EventArgs e)
        {
            ResourceObjectPermissionLevel roPermissionLevel = (ResourceObjectPermissionLevel)((BaseEdit)sender).EditValue;
            if (roPermissionLevel != ResourceObjectPermissionLevel.Custom)
                resourceObjectGridView.SetRowCellValue(resourceObjectGridView.FocusedRowHandle, permissionColumn, roPermissionLevel);
        }

        private void permissionLevelComboBox_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
        }

        private void resourceObjectGridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
        }

        /// <summary>
        /// Assumes the focused item's Value is a Role. Checking adds a new privilege for that role,
        /// with Read and Alter as defaults, only when neither list already has one for it, then
        /// resets the box from CreateCheckBoxState. Unchecking removes the matching created
        /// privilege and the row's own privilege from the created list, then drops the row;
        /// List.Remove with no match does nothing.
        /// </summary>
        private void createCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResourceObjectPrivilege focusedRop = resourceObjectGridView.GetFocusedRow() as ResourceObjectPrivilege;
            IListBoxItem item = focusedRop != null ? focusedRop.Object : null;
            ResourcePrivilege rp;
            if (createCheckBox.Enabled && item != null)
            {
                if (createCheckBox.CheckState == CheckState.Checked)
                {
                    if (
                        resourcePrivileges.FirstOrDefault(r => r.Instance == item.Value.ToString() && r.Principal == ((Role)item.Value).Name) == null
                        && createResourcePrivileges.FirstOrDefault(c => c.Instance == item.Value.ToString() && c.Principal == ((Role)item.Value).Name) == null)
                    {
                        rp = new ResourcePrivilege((Role)item.Value);
                        createResourcePrivileges.Add(rp);
                        this.AddResourceObject(item, rp, new[] { "Read", "Alter" });
                    }

                    createCheckBox.CheckState = CreateCheckBoxState();
                }
                else if ((createCheckBox.CheckState == CheckState.Unchecked) && (resourcePrivileges.FirstOrDefault(r => r.Instance == item.Value.ToString() && r.Principal == ((Role)item.Value).Name) != null
                    || createResourcePrivileges.FirstOrDefault(c => c.Instance == item.Value.ToString() && c.Principal == ((Role)item.Value).Name) != null))
                {
                    createResourcePrivileges.Remove(createResourcePrivileges.FirstOrDefault(c => c.Principal == ((Role)item.Value).Name && c.Instance == item.Value.ToString()));
                    createResourcePrivileges.Remove(focusedRop.ResourcePrivilege);
                    resourceObjectPrivileges.Remove(focusedRop);
                }

                resourceObjectGridControl.Refresh();
            }
        }

        /// <summary>
        /// Rejects a null choice so the cell cannot be cleared.
        /// </summary>
        private void permissionLevelComboBox_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (e.NewValue == null)
                e.Cancel = true;
        }

        /// <summary>
        /// Before setup, for other columns or non-row handles the column's own editor is kept;
        /// otherwise the permission cell is read-only during name editing, for a row without a
        /// privilege, or when the check refuses the row's current level.
        /// </summary>
        private void resourceObjectGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (this.resourceObjectPrivileges == null)
                return;

            ResourceObjectPrivilege rop = this.resourceObjectGridView.GetRow(e.RowHandle) as ResourceObjectPrivilege;
            if (rop == null || !this.permissionColumn.Equals(e.Column))
                return;

            if (this.editingOn
                || rop.ResourcePrivilege == null
                || (this.canChangePrivilege != null && !this.canChangePrivilege(rop.PermissionLevel, rop.ResourcePrivilege)))
            {
                e.RepositoryItem = this.readonlyItemComboBox;
            }
            else
            {
                e.RepositoryItem = this.permissionLevelComboBox;
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer components only when disposing managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Designer-created controls; InitializeComponent assigns them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label permissionDescription;
        private GridControl resourceObjectGridControl;
        private NotCustomizableStyledGridView resourceObjectGridView;
        private DevExpress.XtraGrid.Columns.GridColumn objectColumn;
        private DevExpress.XtraGrid.Columns.GridColumn permissionColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox permissionLevelComboBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ElteLix.Administrator.Controls.WrappingCheckBox createCheckBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox readonlyItemComboBox;

        /// <summary>
        /// Grid fills row 0 of the layout and takes the spare height, while the description and
        /// check box rows size to content; the name text editor is local and wired to the textEdit
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.Repository.RepositoryItemTextEdit objectNameTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.resourceObjectGridControl = new GridControl();
            this.resourceObjectGridView = new NotCustomizableStyledGridView();
            this.objectColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.permissionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.permissionLevelComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.readonlyItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.permissionDescription = new System.Windows.Forms.Label();
            this.createCheckBox = new ElteLix.Administrator.Controls.WrappingCheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resourceObjectGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceObjectGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.permissionLevelComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyItemComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(objectNameTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.resourceObjectGridControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.permissionDescription, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.createCheckBox, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(400, 300);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // resourceObjectGridControl
            // 
            this.resourceObjectGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceObjectGridControl.Location = new System.Drawing.Point(3, 3);
            this.resourceObjectGridControl.MainView = this.resourceObjectGridView;
            this.resourceObjectGridControl.Name = "resourceObjectGridControl";
            this.resourceObjectGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.permissionLevelComboBox,
            this.readonlyItemComboBox,
            objectNameTextEdit});
            this.resourceObjectGridControl.Size = new System.Drawing.Size(394, 236);
            this.resourceObjectGridControl.TabIndex = 0;
            this.resourceObjectGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.resourceObjectGridView});
            // 
            // resourceObjectGridView
            // 
            this.resourceObjectGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.objectColumn,
            this.permissionColumn});
            this.resourceObjectGridView.GridControl = this.resourceObjectGridControl;
            this.resourceObjectGridView.Name = "resourceObjectGridView";
            this.resourceObjectGridView.OptionsView.ShowGroupPanel = false;
            this.resourceObjectGridView.OptionsView.ShowIndicator = false;
            this.resourceObjectGridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.resourceObjectGridView_CustomRowCellEdit);
            this.resourceObjectGridView.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.resourceObjectGridView_FocusedColumnChanged);
            // 
            // objectColumn
            // 
            this.objectColumn.ColumnEdit = objectNameTextEdit;
            this.objectColumn.FieldName = "ObjectName";
            this.objectColumn.Name = "objectColumn";
            this.objectColumn.Visible = true;
            this.objectColumn.VisibleIndex = 0;
            // 
            // permissionColumn
            // 
            this.permissionColumn.ColumnEdit = this.permissionLevelComboBox;
            this.permissionColumn.FieldName = "PermissionLevel";
            this.permissionColumn.Name = "permissionColumn";
            this.permissionColumn.Visible = true;
            this.permissionColumn.VisibleIndex = 1;
            // 
            // permissionLevelComboBox
            // 
            this.permissionLevelComboBox.AutoHeight = false;
            this.permissionLevelComboBox.Name = "permissionLevelComboBox";
            this.permissionLevelComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.permissionLevelComboBox.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.permissionLevelComboBox_DrawItem);
            this.permissionLevelComboBox.EditValueChanged += new System.EventHandler(this.permissionLevelComboBox_EditValueChanged);
            this.permissionLevelComboBox.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.permissionLevelComboBox_EditValueChanging);
            // 
            // readonlyItemComboBox
            // 
            this.readonlyItemComboBox.AutoHeight = false;
            this.readonlyItemComboBox.Name = "readonlyItemComboBox";
            this.readonlyItemComboBox.ReadOnly = true;
            this.readonlyItemComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // objectNameTextEdit
            // 
            objectNameTextEdit.AutoHeight = false;
            objectNameTextEdit.Name = "objectNameTextEdit";
            objectNameTextEdit.EditValueChanged += new System.EventHandler(this.textEdit_EditValueChanged);
            objectNameTextEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.textEdit_EditValueChanging);
            objectNameTextEdit.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_Validating);
            // 
            // permissionDescription
            // 
            this.permissionDescription.AutoSize = true;
            this.permissionDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.permissionDescription.Location = new System.Drawing.Point(3, 242);
            this.permissionDescription.Name = "permissionDescription";
            this.permissionDescription.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.permissionDescription.Size = new System.Drawing.Size(394, 19);
            this.permissionDescription.TabIndex = 1;
            // 
            // createCheckBox
            // 
            this.createCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.createCheckBox.Location = new System.Drawing.Point(3, 264);
            this.createCheckBox.Name = "createCheckBox";
            this.createCheckBox.Size = new System.Drawing.Size(394, 33);
            this.createCheckBox.TabIndex = 2;
            this.createCheckBox.CheckedChanged += new System.EventHandler(this.createCheckBox_CheckedChanged);
            // 
            // ResourceObjectPrivilegeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ResourceObjectPrivilegeEditor";
            this.Size = new System.Drawing.Size(400, 300);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resourceObjectGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceObjectGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.permissionLevelComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readonlyItemComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(objectNameTextEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
