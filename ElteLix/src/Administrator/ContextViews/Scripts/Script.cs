/*
 * Represents one script record as an editable data object: Populate copies the Id, Name, Source,
 * ObjectCode and TimeStamp columns of a row into fields, and the grid and property pages read them
 * back through the properties. Refresh, Update and Delete each call one database procedure keyed
 * by Id, with Update also sending the stored timestamp. New scripts go through ScriptCreate, which
 * the base type names through CreateDataObjectType. ScriptCreate scans every existing script for a
 * matching name before it inserts.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Generic.Extensions;

namespace ElteLix.Administrator.ContextViews.Scripts
{
    [ResourceDefinition(ReferenceType = "Context:Scripts")]
    public class Script : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, UITypeEditors.IListBoxItem, IFindObjectWithDataRow
    {
        private byte[] _timestamp;
        private int _id;
        private String _name;
        private String _source;
        private byte[] _objectCode;

        /// <summary>
        /// Chains to the DataRow constructor with null, so a script built with no row also gets
        /// IsCreateDataObject set.
        /// </summary>
        public Script() : this(null) { }

        [Browsable(false)]
        public bool IsCreateDataObject { get; set; }

        public Script(DataRow dataRow): base(dataRow)
        {
            // Both constructors end here, so every instance starts with IsCreateDataObject true.
            this.IsCreateDataObject = true;
        }

        /// <summary>
        /// Writes straight into the backing fields, bypassing the setters and UpdateSetProperty; it
        /// is also how Refresh reloads an existing object.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            _timestamp = (byte[])Convert.GetField(dataRow, "TimeStamp");
            _id = (int)Convert.GetField(dataRow, "Id");
            _name = (string)Convert.GetField(dataRow, "Name");
            _source = (string)Convert.GetField(dataRow, "Source");
            _objectCode = (byte[])Convert.GetField(dataRow, "ObjectCode");
        }

        /// <summary>
        /// Row version read from the TimeStamp column and sent back unchanged by Update.
        /// </summary>
        [Browsable(false)]
        protected byte[] Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>The script's record id (its Id), as the plug-in editors name it.</summary>
        [Browsable(false)]
        public int RecId
        {
            get { return Id; }
        }

        [DataObjectGridColumn]
        [PropertySortOrder(1)]
        [AdministratorHelpTopic(19120)]
        [SRCategory("Script.Category.General")]
        [DataObjectEntry(Length = 32)]
        [MergableProperty(false)]
        public String Name
        {
            get { return _name; }
            // Goes through UpdateSetProperty with a lambda naming the property, unlike Id and
            // ObjectCode, which assign their fields directly.
            set { UpdateSetProperty(ref _name, value, (() => Name)); }
        }
        
        /// <summary>
        /// Gives the list box the script's Name as its display text.
        /// </summary>
        public string ListBoxDisplayName
        {
            get { return this.Name; }
        }

        [PropertySortOrder(2)]
        [AdministratorHelpTopic(19130)]
        [SRCategory("Script.Category.General")]
        [Editor(typeof(ScriptEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptSourceTypeConverter))]
        [MergableProperty(false)]
        public String Source
        {
            get { return _source; }
            set { UpdateSetProperty(ref _source, value, (() => Source)); }
        }

        /// <summary>
        /// Filled by Populate but not passed by Update or by ScriptCreate.Create.
        /// </summary>
        [Browsable(false)]
        public Byte[] ObjectCode
        {
            get { return _objectCode; }
            set { _objectCode = value; }
        }

        public void Refresh(PSComDBClient dbClient)
        {
            // Re-queries by Id; the private Populate keeps the fields unchanged when no returned
            // row has a matching Id.
            Script.Populate(this, QueryProcedures.QScriptFindById(dbClient, Id), EIDaEnumValue.CONS_EIDA_AND);
        }
        
        public void Update(PSComDBClient dbClient)
        {
            // Sends Timestamp, Id, Name and Source; ObjectCode is not part of the update.
            dbClient.UExecuteNonQuery("uScript", UpdateProdecures.UScript(dbClient,
                this.Timestamp,
                this.Id,
                this.Name,
                this.Source));
        }

        public void Delete(PSComDBClient dbClient)
        {
            // Deletion is keyed on Id alone.
            dbClient.UExecuteNonQuery("dScriptDel.Code",
                    DeleteProcedures.DScriptDel(dbClient, this.Id));
        }

        private static void Populate(Script script, DataTable dataTable, EIDaEnumValue match)
        {
            // Takes the first row whose Id column equals script.Id; for Id 7 it picks the row with
            // Id 7, and with no such row dataRow is null and nothing is loaded.
            DataRow dataRow = dataTable.Rows.Cast<DataRow>().FirstOrDefault(script.GetObjectMatchFunction());
            if (dataRow != null)
            {
                script.Populate(dataRow);
            }
        }

        /// <summary>
        /// Returns every script row, not Script objects, for callers that build the list
        /// themselves.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient)
        {
            return (QueryProcedures.QScriptFindAll(dbClient));
        }
        public Type CreateDataObjectType
        {
            // Names ScriptCreate as the type used when a new script is made.
            get { return typeof(ScriptCreate); }
        }

        #region IFindObject< Script > Members

        public Func<System.Data.DataRow, bool> GetObjectMatchFunction()
        {
            // The lambda reads this.Id each time it runs, so it matches on the Id the object has
            // at that moment, not the one it had when the function was built.
            return dr =>
                {
                    return (int)Convert.GetField(dr, "Id") == this.Id;
                };
        }
        
        #endregion

        private class ScriptSourceTypeConverter : TypeConverter
        {
            public ScriptSourceTypeConverter() { }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof(String);
            }

            public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
            {
                // Returns an empty string whatever the value, so the Source cell shows no text
                // while the ScriptEditor still works on the real text.
                return "";
            }


        }
    }

    [SRDisplayName("Script.Insert.DisplayName")]
    [AdministratorHelpTopic(19000)]
    [CreateResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Scripts")]
    public class ScriptCreate : Script, IDatabaseCreateAction
    {
        public ScriptCreate() : base() { }

        /// <summary>
        /// Name uniqueness is checked by comparing against every existing row with ==, which is
        /// ordinal and case-sensitive: "Backup" blocks "Backup" but not "backup". A match throws
        /// ArgumentException tied to "Name" before the insert runs.
        /// </summary>
        public void Create(PSComDBClient dbClient)
        {
			DataTable result = QueryProcedures.QScriptFindAll(dbClient);
			result.ForEach(obj =>
			{
				if ((String)Convert.GetField(obj, "Name") == this.Name)
				{
					throw new ArgumentException(StringResourceCatalogue.GetException("Script.NameAlreadyExists", Strings.FailedToCreateMessage), "Name");
				}
			});

			// Runs only when no existing row matched; only Name and Source are sent.
			dbClient.UExecuteNonQuery("iScriptIns.Code",
					 UpdateProdecures.IScriptIns(dbClient, this.Name, this.Source));
		}

        public override string SRRootName
        {
            get
            {
                return "Scripts";
            }
        }
    }

    internal class ScriptDataView : DataObjectView
    {
        /// <summary>
        /// Binds the generic data object view to the Script type.
        /// </summary>
        public ScriptDataView() : base(typeof(Script))
        {

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScriptDataView
            // 
            this.Name = "ScriptDataView";
            this.ResumeLayout(false);
        }
    }
}
