/*
 * Wraps one row of the Prompts table, with its localization field, as an editable data object.
 * PromptText, Description, Group and PlaceholderCount map onto that row's columns. The static
 * Populate reads all prompts and picks the editor and converter for each one. Refresh rereads a
 * single prompt by Id and repopulates this object from the first row. Update reads the same row
 * and copies this object's values into it. PromptDataView lists Prompt objects and adds two
 * selected-node actions that both call Update.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using DevExpress.Data;
using ElteLix.Administrator.ContextViews.Prompts;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [ResourceDefinition(ReferenceType = "Context:Prompts")]
    public partial class Prompt : DataObject, IPrompt, IDatabaseRefreshAction, IDatabaseUpdateAction, IFindObjectWithDataRow, IListBoxItem
    {
        byte[] _timestamp = null;
        int _id = 0;
        string _name;
        int _placeholderCount = 0;
        string _promptText;
        string _description;
        string _group;

        public Prompt()
            : this(null)
        {
        }


        public Prompt(DataRow dataRow) : base(dataRow)
        {
            // Each key names a property the base treats as read-only, including the nested name
            // that nameof builds as "LocalizedPrompt.PromptText".
            GetSet["PromptLocalization"] = PSAccessType.ReadOnly;
            GetSet[nameof(Id)] = PSAccessType.ReadOnly;
            GetSet[$"{nameof(LocalizedPrompt)}.{nameof(LocalizedPrompt.PromptText)}"] = PSAccessType.ReadOnly;
        }

        public override void Populate(DataRow dataRow)
        {
            DataRow = dataRow;
            base.Populate(dataRow);
        }

        [Browsable(false)]
        public byte[] Timestamp
        {
            get { return DataRow.Fetch<byte[]>(LastWriteTimeColumnName); }
            set { DataRow[LastWriteTimeColumnName] = value; }
        }

        /// <summary>
        /// Property names differ from column names: Id is PromptId, PlaceholderCount is
        /// PlaceHolders, PromptText is Prompt, Description is PromptDescription and Group is Class.
        /// Queries and Update must use the column names.
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            get { return DataRow.Fetch<int>("PromptId"); }
            set { DataRow["PromptId"] = value; }
        }

        [Browsable(false)]
        public int PlaceholderCount
        {
            get { return DataRow.Fetch<int>("PlaceHolders"); }
            set { DataRow["PlaceHolders"] = value; }
        }

        [ReadOnly(true)]
        [PropertySortOrder(1)]
        [ElteLix.Administrator.StringResources.SRCategory("Prompt.Category.General")]
        [DataObjectGridColumn()]
        public string Name
        {
            get { return DataRow.Fetch<string>(nameof(Name)); }
            set { DataRow[nameof(Name)] = value; }
        }

        [ElteLix.Administrator.StringResources.SRCategory("Prompt.Category.General")]
        public string ListBoxDisplayName
        {
            get { return Name; }
        }

        /// <summary>
        /// In the property grid the text is edited with PromptEditor and shown through
        /// PromptTypeConverter with newlines as \n. In the grid column it is filtered on display
        /// text and formatted by MultilineValueFormatter, which shows a null text as &lt;null&gt;.
        /// </summary>
        [ElteLix.Administrator.StringResources.SRCategory("Prompt.Category.General")]
        [Editor(typeof(ElteLix.Administrator.ContextViews.Prompts.PromptEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverterAttribute(typeof(ElteLix.Administrator.ContextViews.Prompts.PromptTypeConverter))]
        [PropertySortOrder(2)]
        [DataObjectGridColumn("Prompt", AllowFilter = true, FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText, FormatProvider = typeof(ElteLix.Administrator.ContextViews.Prompts.MultilineValueFormatter))]
        public string PromptText
        {
            get { return DataRow.Fetch<string>("Prompt"); }
            set  { DataRow["Prompt"] = value; }
        }

        [Browsable(false)]
        public string Description
        {
            get { return DataRow.Fetch<string>("PromptDescription"); }
            set { DataRow["PromptDescription"] = value; }
        }

        /// <summary>
        /// GroupByOrder 0 groups the grid's rows by the Class column first.
        /// </summary>
        [ReadOnly(true)]
        [DataObjectGridColumn(GroupByOrder = 0), PropertySortOrder(4)]
        [ElteLix.Administrator.StringResources.SRCategory("Prompt.Category.General")]
        public string Group
        {
            get { return DataRow.Fetch<string>("Class"); }
            set { DataRow["Class"] = value; }
        }

        /// <summary>The column of the row's last write, which Update carries over.</summary>
        private const string LastWriteTimeColumnName = "LastWriteTime";

        /// <summary>
        /// Copies the timestamp from the given row into this object's own row.
        /// </summary>
        private void RefreshTimestamp(DataRow dataRow)
        {
            this.Timestamp = dataRow.Fetch<byte[]>(LastWriteTimeColumnName);
        }

        #region Refresh & Update
        public void Refresh(PSComDBClient dbClient)
        {
                // Repeats Populate's field and sort setup plus a PromptId filter, so the refreshed
                // row has the same columns as a listed one. Rows[0] throws when no prompt has this
                // Id.
                dbClient.SQLBuilderSelect(PSComDBClient.Table.Prompts);
                dbClient.SQLBuilderAddFilter(PSComDBClient.Enum.Context.PromptId, this.Id);
                dbClient.SQLBuilderAddField(2, "PromptLocalization");
                dbClient.SQLBuilderAddSort(2, summary: "level:prompt");
                dbClient.SQLBuilderAddSort(3, summary: "level:prompt");
                Populate(GetData( dbClient ).Tables[0].Rows[0]);
       }

        public void Update(PSComDBClient dbClient)
        {
            // This query has no PromptLocalization field, unlike Refresh and Populate. Rows[0]
            // throws when no prompt has this Id.
            dbClient.SQLBuilderSelect(PSComDBClient.Table.Prompts);
            dbClient.SQLBuilderAddFilter(PSComDBClient.Enum.Context.PromptId, this.Id);
            DataTable data = GetData( dbClient ).Tables[0];
            DataRow dataRow = data.Rows[0];

            dataRow["PromptDescription"] = this.Description;
            dataRow["Prompt"] = this.PromptText;
            dataRow["Class"] = this.Group;
            dataRow["PlaceHolders"] = this.PlaceholderCount;
            dataRow[LastWriteTimeColumnName] = this.Timestamp;
            // Reads back the timestamp just written into that row, so this object holds the value
            // the row now carries.
            this.RefreshTimestamp(data.Rows[0]);
        }
        #endregion

        #region Static Methods
        public static DataTable Populate(PSComDBClient dbClient)
        {
            DataTable result;
            dbClient.SQLBuilderSelect(PSComDBClient.Table.Prompts);
            dbClient.SQLBuilderAddField(2, "PromptLocalization");
            dbClient.SQLBuilderAddSort(2, summary: "level:prompt");
            dbClient.SQLBuilderAddSort(3, summary: "level:prompt");
            // The callback runs for each Prompt built from the rows. Text that PromptUtilities
            // finds a localized placeholder in switches to the localized editor and converter.
            // Null or empty text is given the plain pair explicitly, and any other text keeps the
            // pair it was created with.
            GetData( dbClient ).Tables[0].Populate(out result, obj =>
            {
                if (false == String.IsNullOrEmpty(obj.PromptText))
                {
                    if (Translators.PromptUtilities.HasLocalizedPlaceholder(obj.PromptText))
                    {
                        obj.EditorType = typeof(LocalizedPromptEditor);
                        obj.ConverterType = typeof(LocalizedPromptTypeConverter);
                    }
                }
                else
                {
                    obj.EditorType = typeof(PromptEditor);
                    obj.ConverterType = typeof(PromptTypeConverter);
                }
            });
            return result;
        }
        /// <summary>
        /// Supplies no uniqueness test, unlike PrinterDriver, which compares driver paths.
        /// </summary>
        public override Func<object, bool> UniqueObjectFunc()
        {
            return null;
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return MatchesDataRow;
        }
        #endregion
    }

    partial class PromptDataView : DataObjectView
    {
        public PromptDataView() : base(typeof(Prompt)) { InitializeComponent(); }

        /// <summary>
        /// SummaryFormat receives the row count as {0}.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // PromptDataView
            //
            this.IconableResourceType = typeof( ElteLix.Administrator.ContextViews.Prompts.Prompt );
            this.Name = "PromptDataView";
            this.Static = true;
            this.ResizeColumns = false;
            this.SummaryFormat = "No. of Rows={0}";
            this.PurgeContext = true;
        }

        /// <summary>
        /// Both actions apply to the selected node and run Prompt.Update, found by name through
        /// reflection. Renaming Update makes GetMethod return null, and overloading it makes
        /// GetMethod throw an AmbiguousMatchException. The first action refreshes Prompt objects
        /// afterwards and the second refreshes Placeholder objects.
        /// </summary>
        public override void AddActions()
        {
            base.AddActions();
            DataObjectViewAction modifyPromptParametersAction1 = new DataObjectViewAction( this );
            modifyPromptParametersAction1.Name = "ModifyPromptParametersAction1";
            modifyPromptParametersAction1.AppliesTo = MMCActionDataObjectCondition.SelectedNode;
            modifyPromptParametersAction1.ToolTipText = "SR Text: UpdatePromptAction.DisplayName";
            modifyPromptParametersAction1.StatusBarText = "Saving Prompt details to Database";
            modifyPromptParametersAction1.Methods.Add( typeof( ElteLix.Administrator.ContextViews.Prompts.Prompt ).GetMethod( "Update" ) );
            modifyPromptParametersAction1.RefreshedDataObjectTypes.Add( typeof( ElteLix.Administrator.ContextViews.Prompts.Prompt) );
            this.ViewActionsList.Add( modifyPromptParametersAction1 );
            DataObjectViewAction modifyPromptPlaceholdersAction1 = new DataObjectViewAction( this );
            modifyPromptPlaceholdersAction1.Name = "ModifyPromptPlaceholdersAction1";
            modifyPromptPlaceholdersAction1.AppliesTo = MMCActionDataObjectCondition.SelectedNode;
            modifyPromptPlaceholdersAction1.ToolTipText = "SR Text: PlaceholderGridDataAction.DisplayName";
            modifyPromptPlaceholdersAction1.StatusBarText = "Saving Prompt details to Database";
            modifyPromptPlaceholdersAction1.Methods.Add( typeof( ElteLix.Administrator.ContextViews.Prompts.Prompt ).GetMethod( "Update" ) );
            modifyPromptPlaceholdersAction1.RefreshedDataObjectTypes.Add( typeof( ElteLix.Administrator.ContextViews.Prompts.Placeholder) );
            this.ViewActionsList.Add( modifyPromptPlaceholdersAction1 );
      }
    }
}
