namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ElteLix.Administrator.ContextViews.AccessTimes;
	using ElteLix.Administrator.ContextViews.CostCenters;
	using ElteLix.Library.Utility;
	using ElteLix.Uniprint.BaseComClient;

	#endregion Namespaces
    /// <summary>
    /// SQL EDI XML Property
    /// </summary>
    /// <seealso cref="ElteLix.Administrator.ContextViews.EvritroStations.EdiXmlProperty" />
    /// <seealso cref="System.ICloneable" />
    /// <seealso cref="ElteLix.Administrator.ContextViews.EvritroStations.IListEdiXmlListItems" />
    public class SqlEdiXmlProperty : EdiXmlProperty, ICloneable, IListEdiXmlListItems
    {
        #region Private Fields

        /// <summary>
        /// The allow none
        /// </summary>
        private bool allowNone;

        /// <summary>
        /// The display column
        /// </summary>
        private string displayColumn;

        /// <summary>
        /// The ini column
        /// </summary>
        private string iniColumn;

        /// <summary>
        /// The query
        /// </summary>
        private string query;

        /// <summary>
        /// The selection list function
        /// </summary>
        private Func<IEnumerable<SelectionOption>> selectionListFunction;

        /// <summary>
        /// The selection options
        /// </summary>
        private List<SelectionOption> selectionOptions;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlEdiXmlProperty"/> class.
        /// </summary>
        /// <param name="sqlEdiXmlProperty">The SQL edi XML property.</param>
        public SqlEdiXmlProperty(SqlEdiXmlProperty sqlEdiXmlProperty)
            : base(sqlEdiXmlProperty)
        {
            this.Class = sqlEdiXmlProperty.Class;
            this.selectionOptions = new List<SelectionOption>(sqlEdiXmlProperty.selectionOptions);
            this.allowNone = sqlEdiXmlProperty.allowNone;
            this.query = sqlEdiXmlProperty.query;
            this.displayColumn = sqlEdiXmlProperty.displayColumn;
            this.iniColumn = sqlEdiXmlProperty.iniColumn;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlEdiXmlProperty"/> class.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        public SqlEdiXmlProperty(System.Xml.XmlNode xmlNode)
            : base(xmlNode)
        {
            this.Class = DOMUtilities.GetStringAttributeValue(xmlNode, "Class");
            this.TypeConverter = typeof(EdiXmlListTypeConverter);
            this.Editor = typeof(EdiXmlListEditor);
            this.selectionOptions = new List<SelectionOption>();
            SelectionOption defaultValue = null;

            // add options from node
            var attributesNode = xmlNode["Settings"];
            if (attributesNode != null)
            {
                this.query = attributesNode["Query"].EmptyIfNull();
                this.displayColumn = attributesNode["DisplayColumn"].EmptyIfNull();
                this.iniColumn = attributesNode["IniColumn"].EmptyIfNull();
                this.allowNone = attributesNode["AllowNone"].EmptyIfNull().ToLowerInvariant() == "true";

                // not a real query, fills the box with user ids from the current id
                if (this.IsOffLineUser())
                {
                    // pharoqs should always have a value
                    this.query = null;
                    this.IsMandatory = true;
                    this.allowNone = true;
                    this.selectionOptions.Insert(0, new SelectionOption(Strings.DoNotChange, Strings.DoNotChange));
                }

                this.SelectionList();
            }

            // first option, if there is one
            defaultValue = this.selectionOptions.FirstOrDefault();

            // see if there is a default
            var xmlElement = xmlNode[Resources.Default];
            if (xmlElement != null)
            {
                defaultValue = (SelectionOption)this.ConvertValue(xmlElement.InnerText);
            }

            this.Value = defaultValue;
            this.DefalutValue = defaultValue;
        }

        #endregion Public Constructors

        /// <summary>The class of data the list is drawn from (the property's Class attribute).</summary>
        public string Class { get; private set; }

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether [allow none].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow none]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowNone
        {
            get
            {
                return this.allowNone;
            }

            set
            {
                this.allowNone = value;
            }
        }

        /// <summary>
        /// Gets or sets the display column.
        /// </summary>
        /// <value>
        /// The display column.
        /// </value>
        public string DisplayColumn
        {
            get
            {
                return this.displayColumn;
            }

            set
            {
                this.displayColumn = value;
            }
        }

        /// <summary>
        /// Gets or sets the ini column.
        /// </summary>
        /// <value>
        /// The ini column.
        /// </value>
        public string IniColumn
        {
            get
            {
                return this.iniColumn;
            }

            set
            {
                this.iniColumn = value;
            }
        }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public string Query
        {
            get
            {
                return this.query;
            }

            set
            {
                this.query = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Converts one type of value to another. In this case from the xml
        /// value to the type it will be used as by the property browser. Here
        /// the inverse of ToXml
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>
        /// The converted value.
        /// </returns>
        /// <exception cref="System.ArgumentException">Missing selection option value.</exception>
        public override object ConvertValue(object value, IFormatProvider formatProvider)
        {
            var selection = this.selectionOptions.FirstOrDefault(s => 
                        s.Value.Equals(value as string, StringComparison.CurrentCultureIgnoreCase));

            if (selection == null)
            {
                throw new ArgumentException(Resources.MissingSelectionOption);
            }

            return selection;
        }

        /// <summary>
        /// Returns the value as a string.
        /// </summary>
        /// <returns>
        /// The xml string representation.
        /// </returns>
        /// <exception cref="System.NullReferenceException">Null selection option.</exception>
        public override string IniValue()
        {
            var option = this.Value as SelectionOption;
            if (option == null)
            {
                throw new NullReferenceException(Resources.NullSelectionOption);
            }

            return option.Value;
        }

        /// <summary>
        /// Determines whether [is off line user].
        /// </summary>
        public bool IsOffLineUser()
        {
            return "EvritroProperty".Equals(this.Name) && "IDCard".Equals(this.Class);
        }

        /// <summary>
        /// Gets the selection option items
        /// </summary>
        public List<SelectionOption> SelectionList()
        {
            return this.selectionOptions;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        public override object Clone()
        {
            return new SqlEdiXmlProperty(this);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Setups the selection list function.
        /// </summary>
        private void SetupSelectionListFunction()
        {
            if (this.IsOffLineUser())
            {
                // only one and non editable.
                this.selectionListFunction = () => this.selectionOptions;
                return;
            }

            if (this.Class == DBClassType.AccessTimes)
            {
                this.selectionListFunction = () =>
                {
                    List<SelectionOption> dbSelectOptions = new List<SelectionOption>();
                    PSComDBClient dbClient = Communications.CommsManager.GetDatabaseClient();

                    dbClient.GetAccessTimes(false, PSComDBClient.AccessType.None).ForEach(access => dbSelectOptions.Add(new SelectionOption(access.ID, access.Name)));
                    dbSelectOptions.Sort((s1, s2) => s1.Display.CompareTo(s2.Display));
                    dbSelectOptions.Insert(0, new SelectionOption("0", "[Group Default]"));

                    return dbSelectOptions;
                };

                return;
            }

            if (this.Class == DBClassType.ChargingModels)
            {
                this.selectionListFunction = () =>
                {
                    List<SelectionOption> dbSelectOptions = new List<SelectionOption>();
                    PSComDBClient dbClient = Communications.CommsManager.GetDatabaseClient();

                    dbClient.GetChargingModels().ForEach(charging => dbSelectOptions.Add(new SelectionOption(charging.ID, charging.Name)));
                    dbSelectOptions.Sort((s1, s2) => s1.Display.CompareTo(s2.Display));
                    dbSelectOptions.Insert(0, new SelectionOption("0", "[Group Default]"));

                    return dbSelectOptions;
                };

                return;
            }

            // in case of auth class just get groups
            this.selectionListFunction = () =>
                {
                    List<SelectionOption> dbSelectOptions = new List<SelectionOption>();
                    PSComDBClient dbClient = Communications.CommsManager.GetDatabaseClient();

                    dbClient.ExecuteGenericDbQuery(this.query, "GenericDbQuery", user =>
                        {
                            dbSelectOptions.Add(new SelectionOption(user[this.iniColumn].ToString(), user[this.displayColumn].ToString()));
                        });

                    dbSelectOptions.Sort((s1, s2) => s1.Display.CompareTo(s2.Display));

                    if (this.allowNone || this.IsMandatory)
                    {
                        dbSelectOptions.Insert(0, new SelectionOption("0", "[Group Default]"));
                    }

                    return dbSelectOptions;
                };
        }

        #endregion Private Methods
    }

    /// <summary>The classes of data an SQL property's list is drawn from by name rather than by its query.</summary>
    internal static class DBClassType
    {
        public const string AccessTimes = "AccessTimes";
        public const string ChargingModels = "ChargingModels";
    }
}
