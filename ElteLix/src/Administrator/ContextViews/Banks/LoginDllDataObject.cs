using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Banks
{
    // see File ViewImages.En.resx
    [RefreshDataObjectPolicy(RefreshType = RefreshDataObjectType.Static)]
    public class LoginDllDataObject : DataObject, IListBoxItem, IFindObjectWithDataRow
    {
        #region Properties
        private int _id;
        private string _name;

        private bool _hasCash;
        private bool _hasId;
        private string _dllPath;
        private static LoginDllDataObject _nullLoginDll;


        public LoginDllDataObject()
        {
            TruncateToDecimalPlaces = true;
        }

        public LoginDllDataObject(DataRow dataRow) : base(dataRow)
        {
            TruncateToDecimalPlaces = true;
        }

        public static string NullLoginDllName = "(none)";


        /// <summary>
        /// Returns the NullLoginDll object as a static property.
        /// </summary>
        public static LoginDllDataObject NullLoginDll
        {
            get { return _nullLoginDll; }
            private set { _nullLoginDll = value; }
        }

        #endregion Properties

        #region DataObject Overridden methods

        // takes dataRow information and populates the data object
        public override void Populate(DataRow dataRow)
        {
            base.Populate(dataRow);
            if (dataRow != null) 
            {
                Id = (int)dataRow["Id"];
                Name = (string)dataRow["Name"];
                HasCash = (bool)dataRow["HasCash"];
                HasId = (bool)dataRow["HasId"];
                DllPath = DataObjectHelpers.DbGetString("DllPath", dataRow["DllPath"]);
                if (NullLoginDllName == Name)
                {
                    NullLoginDll = this;
                }
            }
        }
        #endregion DataObject Overridden methods

        #region Supporting properties




        [Browsable(false)]
        /// <summary>
        /// Gets and sets Database Id for the LoginDllDataObject.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [PropertySortOrder(1)]
        [Category("General")]
        [MergableProperty(false)]
        [DataObjectGridColumn("Name")]
        [Description("The name uniquely identifies the identification source")]
        /// <summary>
        /// Gets and sets Name of LoginDllDataObject.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        // implements interface IListBoxItem for SelectedItem
        string IListBoxItem.ListBoxDisplayName
        {
            get
            {
                return NullLoginDllName == Name ?
                    SR.GetString("LoginDllDataObject.NullLoginDllName.Name") :
                    Name;
            }
        }

        // the grid column, the property pane and the editor's list show the display name
        public override string ToString()
        {
            return ((IListBoxItem)this).ListBoxDisplayName;
        }

        [Category("General")]
        [DisplayName("Has Cash")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        /// <summary>
        /// Gets and sets HasCash of LoginDllDataObject. Indicated whether the Source uses cash.
        /// </summary>
        public bool HasCash {
            get { return _hasCash; }
            set { _hasCash = value; }
        }

        [Category("General")]
        [DisplayName("Has ID")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
        /// <summary>
        /// Gets and sets HasId of LoginDllDataObject. Indicated whether the Source uses ID.
        /// </summary>
        public bool HasId {
            get { return _hasId; }
            set { _hasId = value; }
        }

        [Category("General")]
        [MergableProperty(false)]
        [PropertySortOrder(1)]
        [DataObjectGridColumn("DLL Path")]        
        [Description("Path to DLL")]
        /// <summary>
        /// Gets or sets DllPath of LoginDllDataObject.
        /// </summary>
        public string DllPath {
            get { return _dllPath; }
            set { _dllPath = value; }
        }

        #endregion Supporting properties

        #region Static Methods

        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.GetTable("spGetLoginTerminalType");
        }

        #endregion Static Methods
        /// <summary>
        /// Returns the comparison function (predicate) to determine whether they are the same
        /// </summary>
        /// <returns></returns>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => dr.Field<int>("Id") == Id;
        }


    }
}
