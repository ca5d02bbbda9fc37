/*
 * Members the import/export profiles call and nothing held: a profile detail's name, description and
 * drop-path setting, a per-category row's typed parts, the export profile's window title, an import profile's
 * deleted state, kind, stored units and updated properties, an import unit's profile, active state and storage, property states,
 * privileges and resources, the kinds of profile, a category's detail as a run reads it, the tool's configuration of
 * a unit, a message box of string resources, a unit's INI lines as a dictionary and as a tool's settings, property
 * names read from expressions, and the error a refresh raises when the profile's row is gone.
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

    public partial class ImportProfile : IRefreshRelated, ElteLix.Administrator.DatabaseCache.IDatabaseEvent, ElteLix.Administrator.DataObjects.IDataObject
    {
        private readonly List<string> updatedProperties = new List<string>();

        /// <summary>A profile read again reads its units again.</summary>
        void IRefreshRelated.RefreshRelated(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            this.ReadUnits(dbClient);
        }

        /// <summary>A profile of the list just read reads its units, and takes its charging model as a refresh does.</summary>
        void ElteLix.Administrator.DatabaseCache.IDatabaseEvent.Changed(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            this.ReadUnits(dbClient);
            if (this.DBChargingModelId != 0)
                this.ChargingModel = ContextViews.DataObject.First<ChargingModel>(c => c.Id == this.DBChargingModelId);
        }

        string ElteLix.Administrator.DataObjects.IDataObject.GetName()
        {
            return this.Name;
        }

        int ElteLix.Administrator.DataObjects.IDataObject.GetId()
        {
            return this.Id;
        }

        /// <summary>Writes each of the profile's units.</summary>
        internal void WriteUnits(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            this.AdoptUnits();
            foreach (ImportUnit unit in this.Units ?? new ImportUnitCollection())
                unit.Update(dbClient);
        }

        /// <summary>The profile's units as stored, each with its settings.</summary>
        private void ReadUnits(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            ImportUnitCollection units = new ImportUnitCollection();
            System.Data.DataRowCollection rows = dbClient.FetchTableResource("import profile unit data", this.Id, this.Id).Tables[0].Rows;
            foreach (System.Data.DataRow row in rows)
                units.Add(new ImportUnit((Unit)Enum.Parse(typeof(Unit), row["Unit"].ToString())));
            for (int i = 0; i < rows.Count; i++)
                units[i].Read(Convert.ToBoolean(rows[i]["IsActive"]), (NumberTarget)Convert.ToInt32(rows[i]["NumberTargetId"]), rows[i]["Settings"].ToString());
            this.Units = units;
            this.AdoptUnits();
        }

        /// <summary>Tells each of the profile's units the profile it belongs to.</summary>
        public void AdoptUnits()
        {
            foreach (ImportUnit unit in this.Units ?? new ImportUnitCollection())
                unit.Profile = this;
        }

        /// <summary>The names of the properties set one by one on the profile since it was made (by the view that lists it).</summary>
        public System.Collections.Hashtable GetIndividualUpdatedProperties(object sender)
        {
            System.Collections.Hashtable updated = new System.Collections.Hashtable();
            if (this.MainContextView != null)
                updated[this.MainContextView] = string.Join(",", this.updatedProperties);
            return updated;
        }

        /// <summary>A change is noted among the updated properties, and the units are told their profile.</summary>
        public override void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            if (!this.updatedProperties.Contains(propertyName))
                this.updatedProperties.Add(propertyName);
            this.AdoptUnits();
            base.OnPropertyChanged(propertyName, oldValue, newValue);
        }
    }

    public partial class ImportUnit
    {
        /// <summary>The profile the unit belongs to.</summary>
        internal ImportProfile Profile
        {
            set { this.importProfile = value; }
        }

        /// <summary>The text the unit's list shows: its name (the data object's text is this unit's list text).</summary>
        private new string DisplayText
        {
            get { return this.Unit.ToString(); }
        }

        /// <summary>The profile's units while this unit is active among them; null while it is not.</summary>
        private ImportUnitCollection PropertyValueDefaults { get; set; }

        /// <summary>The units of the unit's profile (before it knows its profile, the collection it was added to).</summary>
        private ImportUnitCollection Units
        {
            get { return this.importProfile != null ? this.importProfile.Units : (this.Collection ?? new ImportUnitCollection()); }
        }

        /// <summary>The collection the unit was added to.</summary>
        internal ImportUnitCollection Collection { get; set; }

        /// <summary>The unit's general detail, of the unit's own settings section (the default unit's has no field list: a detail of no unit's profile).</summary>
        private ProfileDetail NewGeneralDetail()
        {
            return this.Unit == Unit.Default ? new ProfileDetail(Unit.Default) : new ProfileDetail(this, null);
        }

        /// <summary>Takes the stored state and settings of the unit (its general detail from the unit's section).</summary>
        internal void Read(bool isActive, NumberTarget target, string settings)
        {
            this.IniParser.ParseIniString(settings);
            this.GeneralDetail = this.NewGeneralDetail();
            this.Target = target;
            if (isActive)
                this.IsActive = true;
        }

        /// <summary>Writes the unit of its profile: active or not, its number target and its general detail's settings.</summary>
        public override void Update(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            dbClient.PerformAction("import profile unit update", "", this.importProfile.Id, this.IsActive, (int)this.Target, null, this.Unit.ToString(), null,
                this.GeneralDetail == null ? string.Empty : this.GeneralDetail.GetIniString());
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

    /// <summary>The kinds of profile.</summary>
    public static class BaseProfile
    {
        public enum BaseProfileType
        {
            Import,
            Export,
        }
    }

    /// <summary>One category's detail of a unit's profile, as a run reads it.</summary>
    public interface PerCategoryDetail
    {
        string GetIniString();

        Category Category { get; }

        /// <summary>How the category's data is collected (2: from the tool's status logs).</summary>
        System.Runtime.CompilerServices.StrongBox<int> DataCollectionType { get; }
    }

    public partial class ProfilePerCategory : PerCategoryDetail
    {
        /// <summary>A category's row of an import or export profile (the same for either kind): inactive, its detail written under the category's section.</summary>
        public ProfilePerCategory(Category category, BaseProfile.BaseProfileType profileType)
            : this(null, category.Name)
        {
        }

        [Browsable(false)]
        public System.Runtime.CompilerServices.StrongBox<int> DataCollectionType { get; } = new System.Runtime.CompilerServices.StrongBox<int>(0);

        string PerCategoryDetail.GetIniString()
        {
            return this.ProfileDetail.GetIniString();
        }

        Category PerCategoryDetail.Category
        {
            get { return this.GetObject<Category>(); }
        }
    }

    internal static class UnitExtensions
    {
        /// <summary>The import/export tool's configuration of the unit: its admin configuration folder (the console's).</summary>
        public static string GetIniString(this Unit unit)
        {
            return "[AdminConfigurationFolder]" + Environment.NewLine + "Path=" + AppDomain.CurrentDomain.BaseDirectory + Environment.NewLine;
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
        /// <summary>The settings as the collection handed to a tool.</summary>
        public static System.Management.Instrumentation.PropertyCollection ToPropertyCollection(this Dictionary<string, string> settings)
        {
            return new System.Management.Instrumentation.PropertyCollection(settings);
        }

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
