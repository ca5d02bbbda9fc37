/*
 * Represents one startup notice row, holding a name, a description, a caption and two button
 * labels, for editing in a property grid. Populate fills the fields from a DataRow, and the
 * Refresh, Update and Delete methods hand the object to matching PSComDBClient calls.
 * StartupNoticeCreate adds the insert call. Public setters go through UpdateSetProperty with an
 * expression naming the property. GetInformationMessage supplies help text for each property from
 * a string resource store.
 */
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;

namespace ElteLix.Administrator.ContextViews.StartupNotices
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public class StartupNotice : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow
    {
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private string _description;
        private string _caption;
        private string _okButton;
        private string _cancelButton;

        /// <summary>
        /// The constructor sets all four of these flags to true.
        /// </summary>
        private bool IsRefreshSynchronised { get; set; }
        private bool IsUpdateSynchronised { get; set; }
        private bool IsDeleteSynchronised { get; set; }
        private bool IsCreateSynchronised { get; set; }

        /// <summary>
        /// Passes a null row to the base; StartupNoticeCreate builds new notices through this
        /// constructor.
        /// </summary>
        public StartupNotice()
            : this(null)
        {
        }

        public StartupNotice(DataRow dataRow)
            : base(dataRow)
        {
            IsRefreshSynchronised = true;
            IsUpdateSynchronised = true;
            IsDeleteSynchronised = true;
            IsCreateSynchronised = true;
        }

        /// <summary>
        /// Assigns the fields directly, bypassing the UpdateSetProperty setters. The direct casts
        /// mean a DBNull in any of these columns throws an InvalidCastException.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = (byte[])dataRow[StartupNoticeData.TimestampColumnName];
            _id = (int)dataRow[StartupNoticeData.IDColumnName];
            _name = (string)dataRow[StartupNoticeData.NameColumnName];
            _description = (string)dataRow[StartupNoticeData.DescriptionColumnName];
            _caption = (string)dataRow[StartupNoticeData.CaptionColumnName];
            _okButton = (string)dataRow[StartupNoticeData.OkButtonColumnName];
            _cancelButton = (string)dataRow[StartupNoticeData.CancelButtonColumnName];
        }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return _timestamp; }
            set { UpdateSetProperty(ref _timestamp, value, (() => Timestamp)); }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { UpdateSetProperty(ref _id, value, (() => Id)); }
        }

        /// <summary>
        /// MergableProperty(false) hides Name in the property grid when several objects are
        /// selected at once.
        /// </summary>
        [MergableProperty(false)]
        [SRCategory("StartupNotice.Category.General")]
        [PropertySortOrder(1)]
        [DataObjectGridColumn]
        [DataObjectEntry(Length = 32)]
        public string Name
        {
            get { return _name; }
            set { UpdateSetProperty(ref _name, value, (() => Name)); }
        }

        [SRCategory("StartupNotice.Category.General")]
        public string ListBoxDisplayName => _name;

        [SRCategory("StartupNotice.Category.General")]
        [PropertySortOrder(3)]
        [TypeConverter(typeof(MultilineToSingleTypeConverter))]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string Description
        {
            get { return _description; }
            set { UpdateSetProperty(ref _description, value, (() => Description)); }
        }

        [PropertySortOrder(2)]
        [SRCategory("StartupNotice.Category.General")]
        [DataObjectEntry(Length = 64)]
        public string Caption
        {
            get { return _caption; }
            set { UpdateSetProperty(ref _caption, value, (() => Caption)); }
        }

        [PropertySortOrder(4)]
        [SRCategory("StartupNotice.Category.General")]
        [DataObjectEntry(Length = 32)]
        public string OkButton
        {
            get { return _okButton; }
            set { UpdateSetProperty(ref _okButton, value, (() => OkButton)); }
        }

        [DataObjectEntry(Length = 32)]
        [SRCategory("StartupNotice.Category.General")]
        [PropertySortOrder(5)]
        public string CancelButton
        {
            get { return _cancelButton; }
            set { UpdateSetProperty(ref _cancelButton, value, (() => CancelButton)); }
        }

        /// <summary>
        /// Reloads this notice by its id and overwrites every field with the fetched row.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            DataRow dataRow = dbClient.StartupNoticeGet(_id);
            Populate(dataRow);
        }

        public void Update(PSComDBClient dbClient)
        {
            dbClient.StartupNoticeUpdate(this);
        }

        public void Delete(PSComDBClient dbClient)
        {
            dbClient.StartupNoticeDelete(this);
        }

        /// <summary>
        /// Static counterpart to the instance Populate; it returns the whole table of notices
        /// rather than filling one object.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return dbClient.StartupNoticeGetAll();
        }

        /// <summary>
        /// Tells the caller which type to instantiate when a new startup notice is created.
        /// </summary>
        public Type CreateDataObjectType => typeof(StartupNoticeCreate);

        /// <summary>
        /// Matches rows by the Name column of this object's own DataRow, not by the _name field. A
        /// name edited but not yet reloaded therefore still matches the row as it was loaded.
        /// </summary>
        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return dr => (string)dr[StartupNoticeData.NameColumnName] == (string)this.DataRow[StartupNoticeData.NameColumnName];
        }

        /// <summary>
        /// For InsertObjectName, only Name gets a message, and its text and second argument are
        /// both null. For Properties, each of the five editable properties gets its resource text
        /// formatted with the current value. Every other combination returns null.
        /// </summary>
        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            InformationMessage result = null;
            if (reason == InformationReason.InsertObjectName)
            {
                if (propertyName == GetPropertyName((() => Name)))
                {
                    result = new InformationMessage(null, null);
                }
            }
            else if (reason == InformationReason.Properties)
            {
                StringResourceStore stringResourceStore = StringResourceStore.GetInfoPageStringResourceStore(GetType());
                if (propertyName == GetPropertyName((() => Name)))
                {
                    result = new InformationMessage(stringResourceStore.GetStringV(StringResourceStore.StartupNotiPropertyGridDescriptionIdName, Name), null);
                }
                else if (propertyName == GetPropertyName((() => Description)))
                {
                    result = new InformationMessage(stringResourceStore.GetStringV(StringResourceStore.StartupNotiPropertyGridDescriptionIdDescription, Description), null);
                }
                else if (propertyName == GetPropertyName((() => Caption)))
                {
                    result = new InformationMessage(stringResourceStore.GetStringV(StringResourceStore.StartupNotiPropertyGridDescripIdCaption, Caption), null);
                }
                else if (propertyName == GetPropertyName((() => OkButton)))
                {
                    result = new InformationMessage(stringResourceStore.GetStringV(StringResourceStore.StartupNotiPropertyGridDescripIdOkButton, OkButton), null);
                }
                else if (propertyName == GetPropertyName((() => CancelButton)))
                {
                    result = new InformationMessage(stringResourceStore.GetStringV(StringResourceStore.StartupNotiPropertyGridDescripIdCancelButton, CancelButton), null);
                }
            }
            return result;
        }
    }
}
