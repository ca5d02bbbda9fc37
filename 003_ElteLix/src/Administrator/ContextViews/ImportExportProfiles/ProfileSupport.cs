/*
 * Members the import/export profiles call and nothing held: a profile detail's name, description and
 * drop-path setting, a per-category row's typed parts, the export profile's window title, an import profile's
 * deleted state and kind, an import unit's active state, property states, privileges and resources, the import
 * profiles' view (list, create, edit, delete and run), a message box of string resources, a unit's INI lines as
 * a dictionary, property names read from expressions, and the error a refresh raises when the profile's row is gone.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.Security;

    /// <summary>Raised when a data object's row is no longer in the database.</summary>
    public class DataObjectRefreshException : Exception
    {
    }

    public partial class ProfileDetail
    {
        [Browsable(false)]
        public string Name { get; set; }

        [Browsable(false)]
        public string Description { get; set; }

        /// <summary>Whether a new drop profile writes to the print server's path.</summary>
        public bool NewDropProfileUsesWinPrintServerPath { get; set; }
    }

    public partial class ProfilePerCategory
    {
        /// <summary>The row's detail, or the cost-centre category it is for (found by name).</summary>
        public T GetObject<T>() where T : class
        {
            if (typeof(T) == typeof(Category))
                return First<Category>(c => c.Name == this.Category) as T;
            return this.ProfileDetail as T;
        }
    }

    public partial class ExportProfile
    {
        /// <summary>Marks the property in error, with the message shown for it.</summary>
        private void SetPropertyError(string propertyName, string message)
        {
            ((IErrorInfo)this).Error = propertyName;
            this.SetInformationMessage(propertyName, InformationReason.Error, message);
        }
    }

    public partial class ExportProfile
    {
        /// <summary>The window of the view that lists the export profiles.</summary>
        private ProfileWindow ParentView
        {
            get { return new ProfileWindow(this.MainContextView); }
        }

        private sealed class ProfileWindow
        {
            private readonly Control view;

            public ProfileWindow(Control view)
            {
                this.view = view;
            }

            /// <summary>Sets the title of the window the view is in (none while the view is not shown).</summary>
            public string WindowTitle
            {
                set
                {
                    Form form = this.view == null ? null : this.view.FindForm();
                    if (form != null)
                        form.Text = value;
                }
            }
        }
    }

    public partial class ImportProfile
    {
        /// <summary>Whether the profile has been deleted from the database.</summary>
        [Browsable(false)]
        public bool IsDeleted { get; private set; }

        /// <summary>Holds the kind of profile (import) and its id among the object's values.</summary>
        private void InitProfileTypeAndId()
        {
            base.SetValue("ProfileType", Constants.Import);
            base.SetValue("ImportProfileId", this.Id);
        }
    }

    public partial class ImportUnit
    {
        /// <summary>The profile's units while this unit is active among them; null while it is not.</summary>
        private ImportUnitCollection PropertyValueDefaults { get; set; }

        /// <summary>The units of the unit's profile (none while the unit is in no profile).</summary>
        private ImportUnitCollection Units
        {
            get { return this.importProfile == null ? new ImportUnitCollection() : this.importProfile.Units; }
        }

        private UnitProperty GetDataObjectCustomProperty(string propertyName)
        {
            return new UnitProperty(this, propertyName);
        }

        private ImportProfileContext GetContext()
        {
            return new ImportProfileContext();
        }

        /// <summary>The unit through which its profile refers to it: this unit once it is in a profile, else none.</summary>
        private ContextViews.DataObject GetReferrer()
        {
            return this.importProfile == null ? null : this;
        }

        /// <summary>A property of the unit: when it is shown and whether its value is in error.</summary>
        private sealed class UnitProperty
        {
            private readonly ImportUnit unit;
            private readonly string propertyName;

            public UnitProperty(ImportUnit unit, string propertyName)
            {
                this.unit = unit;
                this.propertyName = propertyName;
            }

            public bool HasError
            {
                get { return this.unit.GetMessage(this.propertyName, InformationReason.Error) != null; }
            }

            public void WhenVisible(Func<bool> visible)
            {
                this.unit.GetPropertyDescriptor(this.propertyName).IsHidden = !visible();
            }
        }
    }

    /// <summary>The import profiles' privileges: on a unit's resource (its name, DEFAULT for the default unit).</summary>
    public class ImportProfileContext
    {
        public bool HasPrivilege(string resourceName, string privilege)
        {
            Principal principal = System.Threading.Thread.CurrentPrincipal as Principal;
            return principal != null && principal.HasPermission(new ResourceObject(typeof(ImportUnit)) { Name = resourceName }, privilege);
        }
    }

    /// <summary>The resource of the import profiles.</summary>
    internal static class ImportProfileResource
    {
        public static ResourceObject GetInstance()
        {
            return new ResourceObject(typeof(ImportProfile));
        }
    }

    /// <summary>The resource of a profile's import units.</summary>
    internal static class ImportUnitResource
    {
        public static ResourceObject GetInstance()
        {
            return new ResourceObject(typeof(ImportUnit));
        }
    }

    /// <summary>The import profiles: listed, created, edited and deleted by the data-object view, and run.</summary>
    [ToolboxItem(false)]
    internal class ImportProfileDataView : DataObjectView
    {
        private ContextViewMenuItem runProfileAction;

        public ImportProfileDataView()
            : base(typeof(ImportProfile))
        {
        }

        /// <summary>The import profile selected in the view.</summary>
        private ImportProfile ImportProfile
        {
            get { return this.SelectedDataObject as ImportProfile; }
        }

        private ContextViewMenuItem RunProfileAction
        {
            get
            {
                return this.runProfileAction ?? (this.runProfileAction = new ContextViewMenuItem(
                    SR.GetString("ImportProfile.RunProfile.DisplayName"),
                    SR.GetString("ImportProfile.RunProfile.Description"),
                    new EventHandler(this.OnRunProfile)));
            }
        }

        public override void AddActions()
        {
            base.AddActions();
            if (!base.TaskPadMenuItems.Contains(this.RunProfileAction))
                base.TaskPadMenuItems.Add(this.RunProfileAction);
        }

        /// <summary>A new profile starts with no units.</summary>
        public override void InsertRecord(object item, EventArgs args)
        {
            ImportProfileCreate create = new ImportProfileCreate();
            create.Units = new ImportUnitCollection();
            base.InsertRecord(create, EventArgs.Empty);
        }

        private void OnRunProfile(object sender, EventArgs e)
        {
            string profileResult;
            string profileName;
            if (this.ImportProfile == null)
            {
                MessageBox.Show(SR.GetString("ImportProfilesView.RunProfile.Error1"));
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            foreach (ImportProfile item in base.SelectedObjects)
                ImportExportTool.Instance.RunProfile(null, item.Id, false, out profileResult, out profileName);
            this.Cursor = Cursors.Default;
        }
    }

    /// <summary>A message box whose text and caption are string resources (the text formatted with the arguments).</summary>
    internal static class StringResourceMessageBox
    {
        public static DialogResult Show(object owner, string textKey, string captionKey, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, params object[] args)
        {
            return MessageBox.Show(owner as IWin32Window, SR.GetString(textKey, args), SR.GetString(captionKey), buttons, icon, defaultButton);
        }
    }

    internal static class IniStringExtensions
    {
        /// <summary>The text's "name{separator}value" lines as a dictionary (a later line wins).</summary>
        public static Dictionary<string, string> ToDictionary(this string text, char separator)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = line.IndexOf(separator);
                if (index > 0)
                    dictionary[line.Substring(0, index)] = line.Substring(index + 1);
            }
            return dictionary;
        }
    }

    /// <summary>Names and descriptors of properties read from expressions.</summary>
    internal static class Property
    {
        public static string Name<T>(Expression<Func<T, object>> property)
        {
            return ElteLix.Administrator.ContextViews.Servers.PropertyUtility.NameOf(property);
        }

        public static PropertyDescriptor GetPropertyDescriptor<T>(Expression<Func<T, object>> property)
        {
            return TypeDescriptor.GetProperties(typeof(T))[Name(property)];
        }
    }
}
