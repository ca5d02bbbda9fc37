/*
 * Models one station as an editable data object: Populate fills it from a database row, the
 * property-grid hooks decide which properties are shown, and DefaultValue turns stored ids into
 * server, bank and access-time objects from the shared context lists. Populate must run first,
 * since DefaultValue and RelatedPrintersRelationships read the DB* ids it sets. RefreshRelated
 * reloads related printers, snapshots the old list and resets DBRelatedPrinters.
 * RelatedPrintersRelationships diffs the user's selection against those ids, sends insert and
 * delete requests, and restores the snapshot on failure. The nested validator checks terminal XML
 * against an XSD, and the diagram members draw the station.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.PrinterTypes;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>
    /// A single EvritroStation
    /// </summary>
    [ResourceDefinitionAttribute(ReferenceType = "Context:Release Stations")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class EvritroStation : DataObject, IListBoxItem, IDiagramObjectInterface, IListBoxItemPredication, IEnumItemPredication, IPropertyGridOnPropertyChanged, IRefreshRelated, IDuplicateDataObjectCheck
    {
        private byte[] _timestamp;
        private int _id;
        private string _name;
        private string _description;
        private string _externalName;
        private EvritroStationDeviceType _evritroStationDevice;
        private DefaultEvritroStationOperationType _defaultOperationType;
        private EvritroStationOperationTypes _operationType;
        private int? _inactivityTimeout;
        private Bank _bank;
        private AccessTime _accessTime;
        private Server _printServer;
        private Server _signupServer;
        private XmlTerminalType _terminalType;
        private List<IListBoxItem> _relatedPrinters;
        /// <summary>
        /// Raw foreign-key ids read by Populate after each goes through ifZeroThenNull.
        /// DefaultValue matches them against the context's server, bank and access-time lists, and
        /// a null id matches nothing there because comparing an int with a null int? gives false.
        /// </summary>
        private int? DBBank { get; set; }
        private int? DBAccessTime { get; set; }
        private int? DBPrintServer { get; set; }
        private int? DBSignupServer { get; set; }
        /// <summary>
        /// Ids of the printers related in the database, set by Populate and RefreshRelated. Both
        /// assign deferred LINQ queries, so the ids are produced again on each enumeration rather
        /// than stored once.
        /// </summary>
        private IEnumerable<int> DBRelatedPrinters { get; set; }

        /// <summary>
        /// Collects the outcome of validating terminal configuration XML against
        /// StationTerminalConfig.xsd. Both Validate methods load the schema, read the whole
        /// document through a validating reader, and return the flag that ValidationEventHandler
        /// clears. The flag only ever goes from true to false and the message is only overwritten,
        /// so after any failure every later call on the same instance also returns false.
        /// </summary>
        public class IniSchemaValidation
        {
            private bool validateStatus;
            private string validateErrorMessage;

            /// <summary>
            /// Starts out valid with an empty message; ValidationEventHandler is what changes both.
            /// </summary>
            public IniSchemaValidation()
            {
                validateStatus = true;
                validateErrorMessage = String.Empty;
            }

            // validates ini by schema file, returns validation by validateStatus member variable and validation message error in validateErrorMessage member variable
            public bool ValidateFromFile(string fileName)
            {
                // The schema is read with the same handler, so errors in the XSD itself are
                // reported there and mark the result invalid instead of throwing.
                XmlSchema schema;
                using (XmlReader xsdReader = XmlReader.Create(Uniprint.BaseComClient.Utility.File.MapPath("@Resources:Schema/StationTerminalConfig.xsd")))
                {
                    schema = XmlSchema.Read(xsdReader, new ValidationEventHandler(ValidationEventHandler));
                }
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                schemaSet.Add(schema);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas.Add(schemaSet);
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

                // Schema validation happens as the reader advances, so the loop must consume every
                // node. A document that is not well-formed XML makes Read throw XmlException
                // rather than calling the handler.
                using (XmlReader xmlReader = XmlReader.Create(fileName, settings))
                {
                    while (!xmlReader.EOF)
                    {
                        xmlReader.Read();
                    }
                }
                // Reflects every validation run on this instance so far, not only this file.
                return validateStatus;
            }


            // validates XmlTerminalType by schema file, returns validation by validateStatus member variable and validation message error in validateErrorMessage member variable
            public bool ValidateFromString(string xmlData)
            {
                // Same steps as ValidateFromFile, applied to XML held in a string instead of a
                // file path.
                string mappedSchema = Uniprint.BaseComClient.Utility.File.MapPath("@Resources:Schema/StationTerminalConfig.xsd");
                XmlSchema schema;
                using (XmlReader xsdReader = XmlReader.Create(mappedSchema))
                {
                    schema = XmlSchema.Read(xsdReader, new ValidationEventHandler(ValidationEventHandler));
                }
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                schemaSet.Add(schema);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas.Add(schemaSet);
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

                // The string is wrapped in a StringReader, so a null xmlData makes the
                // StringReader constructor throw ArgumentNullException before any validation takes
                // place.
                XmlReader xmlReader = XmlReader.Create(new StringReader(xmlData), settings);
                while (!xmlReader.EOF)
                {
                    xmlReader.Read();
                }
                return validateStatus;
            }

            public bool IsValid
            {
                get
                {
                    return validateStatus;
                }
                private set
                {
                    validateStatus = value;
                }
            }
            public string ErrorMessages
            {
                get
                {
                    return validateErrorMessage;
                }
                private set
                {
                    validateErrorMessage = value;
                }
            }

            //Validate the xml schema. Give a message back to the user with any problems.
            private void ValidationEventHandler(object sender, ValidationEventArgs args)
            {
                // Warnings reach this handler as well as errors, and args.Severity is not checked,
                // so either one marks the document invalid. With several problems, only the last
                // message is kept in ErrorMessages.
                validateErrorMessage = args.Message;
                validateStatus = false;
            }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        protected EvritroStation() : this(null) { }
        
        /// <summary>
        /// Constructor
        /// </summary>
        protected EvritroStation(DataRow dataRow) : base(dataRow)
        {
            // Configures how the property grid shows and merges individual properties. Behaviours
            // are looked up by property-name strings, so these names must match the property names
            // declared below.
            this.GetBehaviour("Name").UIControlType = DataObjectPropertyBehaviour.EditControlType.TextBox;
            this.GetBehaviour("EvritroStationDevice").UIControlType = DataObjectPropertyBehaviour.EditControlType.ComboBox;

            this.GetBehaviour("ExternalName").IsMergable = true;
            DataObjectPropertyBehaviour b = this.GetBehaviour("PrintServer");
            // PrintServer is offered only when the context has at least one server that is a print
            // server but not a signup server, and, by the next check, fewer than 50 of them. For
            // example, 3 such servers show it and 50 hide it; servers flagged as both kinds are
            // not counted.
            b.Availability = (Config.Context.SMSAPI.ListOfServers.OfType<Server>().Count(source => source.IsPrintServer && !source.IsSignupServer) > 0);
            if (b.Availability)
            {
                this.GetBehaviour("PrintServer").Availability = (Config.Context.SMSAPI.ListOfServers.OfType<Server>().Count(s => s.IsPrintServer && !s.IsSignupServer) < 50 ? true : false);
            }
            // Same rule for SignupServer, counting servers that are signup servers but not print
            // servers: 0, or 50 or more, such servers hide the property.
            this.GetBehaviour("SignupServer").Availability = (Config.Context.SMSAPI.ListOfServers.OfType<Server>().Count(s => s.IsSignupServer && !s.IsPrintServer) > 0);
            if (this.GetBehaviour("SignupServer").Availability)
            {
                this.GetBehaviour("SignupServer").Availability = (Config.Context.SMSAPI.ListOfServers.OfType<Server>().Count(s => s.IsSignupServer && !s.IsPrintServer) < 50 ? true : false);
            }

            // Matches the Length = 5 entry limit declared on the InactivityTimeout property.
            this.GetBehaviour("InactivityTimeout").FieldLength = 5;
            this.GetBehaviour("InactivityTimeout").IsMergable = true;

            this.GetBehaviour("RelatedPrinters").FieldLength = 50;
            this.GetBehaviour("RelatedPrinters").IsMergable = true;

            this.GetBehaviour("ExternalName").IsMergable = true;
        }

        /// <summary>
        /// Populate from a data row
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            // The base Populate runs first. The columns are then read by position in the order
            // listed below, so the query's column order must stay in step with these indexes.
            base.Populate(dataRow);

            //Id, Name, Description, Bank_Parent_Id, AccessTime_Parent_Id, PrintServer_Parent_Id, SignUpServer_Parent_Id, OperationType, DefaultOperationType, ExternalName, PCTerminalType
            Id = (int)dataRow[0];
            // Name and Description are cast straight to string, so a DBNull in column 1 or 2
            // throws InvalidCastException.
            Name = (string)dataRow[1];
            Description = (string)dataRow[2];

            // The as int? conversion yields null for DBNull, or for a boxed value of another type
            // such as long, before ifZeroThenNull is applied.
            DBBank = (dataRow[3] as int?).ifZeroThenNull();
            DBAccessTime = (dataRow[4] as int?).ifZeroThenNull();
            DBPrintServer = (dataRow[5] as int?).ifZeroThenNull();
            // DBPrintServer has to be set before the next statement, because DefaultValue resolves
            // PrintServer by matching servers against this id. SignupServer, StationBank and
            // AccessTime are not resolved here.
            DBSignupServer = (dataRow[6] as int?).ifZeroThenNull();
            // the print server the row names, as its default reads it
            PrintServer = (Server)DefaultValue(TypeDescriptor.GetProperties(typeof(EvritroStation))["PrintServer"]);

            // The device type follows the runtime subclass. Any station that is not a
            // PCEvritroStation is cast to EDIEvritroStation, so any other subclass would throw
            // InvalidCastException here.
            if (this is PCEvritroStation)
            {
                // PC stations also take their operation types from columns 7 and 8. Of column 9,
                // only the text before the first colon is kept, so "GW7:x" becomes "GW7", which
                // passes the colon check in the ExternalName setter.
                EvritroStationDevice = EvritroStationDeviceType.PC;
                ((PCEvritroStation)this).OperationType = (EvritroStationOperationTypes)dataRow[7];
                ((PCEvritroStation)this).DefaultOperationType = (DefaultEvritroStationOperationType)dataRow[8];
                ((PCEvritroStation)this).ExternalName = ((string)dataRow[9]).Split(':')[0];
            }
            else
            {
                // EDI stations keep column 9 whole, so a stored value containing a colon makes the
                // ExternalName setter throw FormatException during Populate.
                EvritroStationDevice = EvritroStationDeviceType.EDI;
                ((EDIEvritroStation)this).ExternalName = (string)dataRow[9];
            }

            // Column 10 is not read here; the timeout comes from column 11 with the same null
            // handling as the ids above.
            InactivityTimeout = (dataRow[11] as int?).ifZeroThenNull();

            // Column 12 holds ids separated by newlines, and empty pieces are skipped, so "4\n7\n"
            // gives 4 and 7. The query is deferred, so int.Parse runs only when DBRelatedPrinters
            // is enumerated, and only then does a non-numeric piece throw FormatException.
            DBRelatedPrinters = ((string)dataRow[12]).Split('\n').Where(s => !string.IsNullOrEmpty(s)).Select(s => int.Parse(s));
        }

        /// <summary>
        /// The information message for the property.
        /// </summary>
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }


        /// <summary>
        /// Show the SignUpServer property if this object can support it.
        /// </summary>
        public virtual void EnableSignupServer()
        {
            // Sets availability unconditionally; the server-count rule from the constructor is not
            // applied again.
            this.GetBehaviour("SignupServer").Availability = true;
        }

        /// <summary>
        /// Show the PrintServer property if this object can support it.
        /// </summary>
        public virtual void EnablePrintServer()
        {
            this.GetBehaviour("PrintServer").Availability = true;
        }

        /// <summary>
        /// Shared by OnPropertyChanged and the grid handler. While several print servers are
        /// selected SignupServer is hidden; otherwise it is shown again, whatever the constructor's
        /// server-count rule decided.
        /// </summary>
        public static void MultiPrintServerSelection(EvritroStation evritroStation, bool multiPrintServersSelected)
        {
            evritroStation.GetBehaviour("SignupServer").Availability = !multiPrintServersSelected;
        }

        public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the MultiPrintServersSelected notification is handled; every other property
            // name falls through with no effect.
            switch (e.PropertyName)
            {
                case "MultiPrintServersSelected":
                    {
                        EvritroStation.MultiPrintServerSelection(this, this.MultiPrintServersSelected);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns true only when several stations are selected, the property is one of the seven
        /// listed, and its behaviour is currently unavailable. Every other combination, including a
        /// single selection, returns false.
        /// </summary>
        public override bool OnPropertyChanging(object sender, ElteLix.Shared.Library.CancelPropertyNotificationEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Every case repeats the same test and passes e.PropertyName to GetBehaviour. Each
                // case label must therefore equal the behaviour's property name, for example
                // "StationBank" rather than "Bank".
                case "AccessTime":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "StationBank":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "OperationType":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "DefaultOperationType":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "InactivityTimeout":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "PrintServer":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                case "SignupServer":
                    {
                        if (Config.Context.MultiStationsSelected)
                        {
                            if (this.GetBehaviour(e.PropertyName).Availability == false)
                            {
                                return true;
                            }
                        }
                        break;
                    }
            }
            return false;
        }

        #region Properties
        /// <summary>
        /// The timestamp
        /// </summary>
        [Browsable(false)]
        public byte[] Timestamp 
        {
            get { return _timestamp; }
            set { _timestamp = value; } 
        }

        /// <summary>
        /// The Id
        /// </summary>
        [Browsable(false)]
        public int Id 
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>The states the output-management overview gives a station's device.</summary>
        public enum StateType { StationNotFound, NoConnection, Available, Offline, Busy }

        /// <summary>Whether the terminal types chosen for several stations at once differ from those they had.</summary>
        [Browsable(false)]
        public bool HasMergeChanged { get; set; }

        /// <summary>Why the station is unavailable ("NoConnection", maintenance, ...); empty while it is available.</summary>
        [Browsable(false)]
        public string UnavailableReason { get; set; }

        /// <summary>The printer status the station's device answered with last.</summary>
        [Browsable(false)]
        public int LastKnownPrinterState { get; set; }

        /// <summary>Hands the station's last known printer state on to the views that show it.</summary>
        public void UpdatePrinterStatus(object dbClient)
        {
            // Only raises the change notification, so views re-read the LastKnownPrinterState
            // value already stored; nothing here assigns it.
            NotifyPropertyChanged("LastKnownPrinterState");
        }

        /// <summary>
        /// The Name
        /// </summary>
        [PropertySortOrder(0)]
        [DataObjectGridColumn]
        [DataObjectEntry(Length = 32)]
        [MergableProperty(false)]
        [SRCategory("EvritroStation.Category.General")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [SRCategory("EvritroStation.Category.General")]
        public string ListBoxDisplayName
        {
            // Supplies the IListBoxItem display text, which is simply the Name.
            get { return Name; }
        }

        /// <summary>
        /// The Station Device
        /// </summary>
        [PropertySortOrder(2)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SRCategory("EvritroStation.Category.General")]
        [Browsable(false)]
        [Editor(typeof(EnumListBoxEditor<EvritroStationDeviceType>), typeof(UITypeEditor))]
        public EvritroStationDeviceType EvritroStationDevice
        {
            get { return _evritroStationDevice; }
            set { _evritroStationDevice = value; }
        }

        /// <summary>
        /// The description
        /// </summary>
        [PropertySortOrder(3)]
        [SRCategory("EvritroStation.Category.General")]
        [DataObjectEntry(Length = 64)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [PropertySortOrder(4)]
        [SRCategory("EvritroStation.Category.General")]
        [DataObjectEntry(Length = 64)]
        [DefaultValue("Gateway_ID_goes_here")]
        public string ExternalName
        {
            get { return _externalName; }
            set 
            {
                // A null value is accepted. Any value containing ':' throws FormatException and
                // leaves the old value in place, so "A:B" is rejected while "AB" is stored.
                if (value!= null && value.Contains(":"))
                {
                    throw new System.FormatException(SR.GetString(SR.DataObject.ExternalNameContainsColon));
                }
                _externalName = value; 
            }
        }
        
        /// <summary>
        /// The Access Time
        /// </summary>
        [TypeConverter(typeof(ListBoxItemTypeConverter<AccessTime>))]
        [Editor(typeof(ListBoxEditor<AccessTime>), typeof(UITypeEditor))]
        [SRCategory("EvritroStation.Category.General")]
        public virtual AccessTime AccessTime
        {
            get { return _accessTime; }
            set { _accessTime = value; }
        }


        /// <summary>
        /// The Bank
        /// </summary>
        [PropertySortOrder(5)]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Bank>))]
        [Editor(typeof(ListBoxEditor<Bank>), typeof(UITypeEditor))]
        [TypeConverter(typeof(ListBoxItemTypeConverter<Bank>))]
        [SRCategory("EvritroStation.Category.General")]
        public Bank StationBank
        {
            get { return _bank; }
            set { _bank = value; }
        }

        /// <summary>
        /// The Operation Type
        /// </summary>
        [PropertySortOrder(6)]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [SRCategory("EvritroStation.Category.General")]
        [MergableProperty(false)]
        [Editor(typeof(EnumCheckListBoxEditor<EvritroStationOperationTypes>), typeof(UITypeEditor))]
        public EvritroStationOperationTypes OperationType
        {
            // A flags value, so it can hold combinations such as Print | Copy, which
            // PropertyGridOnPropertyChanged, CanPrint and CanCopy test.
            get { return _operationType; }
            set { _operationType = value; }
        }

        /// <summary>
        /// The Default Operation Type
        /// </summary>
        [PropertySortOrder(7)]
        [SRCategory("EvritroStation.Category.General")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Editor(typeof(EnumListBoxEditor<DefaultEvritroStationOperationType>), typeof(UITypeEditor))]
        [MergableProperty(false)]
        public DefaultEvritroStationOperationType DefaultOperationType
        {
            get { return _defaultOperationType; }
            set { _defaultOperationType = value; }
        }

        /// <summary>
        /// The Inactivity Timeout
        /// </summary>
        [PropertySortOrder(8)]
        [DataObjectGridColumn(HideByDefault=true)]
        [DataObjectEntry(Length = 5, KeySetPattern = @"^\d$")]
        [DefaultValue(30)]
        [SRCategory("EvritroStation.Category.General")]
        public virtual int? InactivityTimeout
        {
            get { return _inactivityTimeout; }
            set { _inactivityTimeout = value; }
        }

        /// <summary>
        /// The XmlTerminalType
        /// </summary>
        [PropertySortOrder(1)]
        [SRCategory("EDIEvritroStation.Category.General")]
        [MergableProperty(false)]
        [TypeConverter(typeof(ListBoxItemTypeConverter<XmlTerminalType>))]
        [Editor(typeof(TerminalTypeListBoxEditor), typeof(UITypeEditor))]
        public XmlTerminalType TerminalType
        {
            get { return _terminalType; }
            set { _terminalType = value; }
        }


        /// <summary>
        /// Changing it through the grid or a property-changed notification hides or shows
        /// SignupServer via MultiPrintServerSelection.
        /// </summary>
        [Browsable(false)]
        public bool MultiPrintServersSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the shared settings, the availability of several grid behaviours, and the related
        /// printers from another station. Name, ExternalName, the servers, the bank, the access
        /// time and the terminal type are left as they are.
        /// </summary>
        public virtual void Clone(EvritroStation evritroStation)
        {
            Description = evritroStation.Description;
            DefaultOperationType = evritroStation.DefaultOperationType;
            OperationType = evritroStation.OperationType;
            InactivityTimeout = evritroStation.InactivityTimeout;
            EvritroStationDevice = evritroStation.EvritroStationDevice;
            // Availability is copied as well, so this object shows and hides the same grid rows as
            // the source.
            this.GetBehaviour("AccessTime").Availability = evritroStation.GetBehaviour("AccessTime").Availability;
            this.GetBehaviour("StationBank").Availability = evritroStation.GetBehaviour("StationBank").Availability;
            this.GetBehaviour("OperationType").Availability = evritroStation.GetBehaviour("OperationType").Availability;
            this.GetBehaviour("DefaultOperationType").Availability = evritroStation.GetBehaviour("DefaultOperationType").Availability;
            this.GetBehaviour("Description").Availability = evritroStation.GetBehaviour("Description").Availability;
            this.GetBehaviour("InactivityTimeout").Availability = evritroStation.GetBehaviour("InactivityTimeout").Availability;
            this.GetBehaviour("StationDevice").Availability = evritroStation.GetBehaviour("StationDevice").Availability;
            this.GetBehaviour("PrintServer").Availability = evritroStation.GetBehaviour("PrintServer").Availability;
            this.GetBehaviour("SignUpServer").Availability = evritroStation.GetBehaviour("SignUpServer").Availability;
            // A new list is made, so adding or removing printers here leaves the source's list
            // alone, but the printer objects themselves are shared. A null source list throws
            // ArgumentNullException.
            RelatedPrinters = new List<IListBoxItem>(evritroStation.RelatedPrinters);
        }

        /// <summary>
        /// The list of related printers
        /// </summary>
        [Editor(typeof(FilterCheckListItemEditor<ControlledDevice>), typeof(UITypeEditor))]
        [FilterListBox(UnChecked = "EvritroStation.RelatedPrinters.CheckedList.Filter.UnChecked", Checked = "EvritroStation.RelatedPrinters.CheckedList.Filter.Checked", DisplayMember = "Name")]
        [TypeConverter(typeof(ListBoxItemTypeConverter<ControlledDevice>))]
        [PropertySortOrder(2)]
        [SRCategory("EvritroStation.Category.Printing")]
        public List<IListBoxItem> RelatedPrinters
        {
            get { return _relatedPrinters; }
            set { _relatedPrinters = value; }
        }

        /// <summary>
        /// Snapshot of RelatedPrinters taken by RefreshRelated before it replaces the list;
        /// RelatedPrintersRelationships puts it back when a request fails.
        /// </summary>
        protected List<IListBoxItem> PreviousRelatedPrinters { get; set; }

        /// <summary>
        /// Brings the stored relations in line with list by diffing ids: DBRelatedPrinters {1,2,3}
        /// and a selection of {2,3,4} inserts 4 and deletes 1. temp_id is the relationship id sent
        /// as Data_Parent_Id. When it is null, the first insert's response supplies it and the new
        /// value is returned. relType appears only in debug output.
        /// </summary>
        protected int? RelatedPrintersRelationships(PSComDBClient dbClient, List<IListBoxItem> list, int? temp_id, int relType)
        {
            // Nothing was related before and nothing is selected now, so no request is sent.
            // Otherwise DBRelatedPrinters must be non-null, because the HashSet constructor below
            // rejects null.
            if (list.Count == 0 && (DBRelatedPrinters == null || !DBRelatedPrinters.Any()))
            {
                return temp_id;
            }

            try
            {
                HashSet<int> oldRels = new HashSet<int>(DBRelatedPrinters);
                // Sets remove duplicates, so a printer listed twice produces one request.
                HashSet<int> newRels = new HashSet<int>(list.Select(d => d.Id));

                // Subtract the relations we already have from what the user has selected to get a list of relations that need to be inserted
                HashSet<int> toBeInserted = new HashSet<int>(newRels);
                toBeInserted.ExceptWith(oldRels);
                foreach (int dataId in toBeInserted)
                {
                    Debug.WriteLine("INSERTING {0} {1} - {2}", dataId, relType, temp_id);
                    
                    // A null temp_id is sent as Data_Parent_Id 0.
                    XmlContextRoot context = new XmlContextRoot();
                    context.XmlRequestDocument.LoadXml(
                        String.Format(
                            @"<Request Type=""ComDBDataRelationServer"" Command=""Insert""><DataRelation Id="""" Data_Parent_Id=""{0}"" Resource_Parent_Id=""{1}"" DataRelation_Parent_Id=""90""/></Request>",
                            temp_id.HasValue ? temp_id.Value : 0,
                            dataId)
                            );
                    XmlResponseDocument response = this.Invoke<XmlContextRoot>(context);

                    if (!temp_id.HasValue)
                    {
                        // Every later insert and delete reuses this id. If the response has no
                        // such attribute, SelectSingleNode returns null and reading Value throws,
                        // which lands in the catch below.
                        temp_id = int.Parse(response.SelectSingleNode("/Response/Relationship/@Id").Value);
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the context view is refreshed and the previous printer list
                // restored before the exception is rethrown; requests already sent are not undone.
                Config.Context.SMSAPI.RefreshContextView();
                RelatedPrinters = PreviousRelatedPrinters;
                throw;
            }

            // We now have a relationship id... Lets go over these stations and create/delete relations
            try
            {
                // Sets are built again for the delete phase. The deletes run after all inserts, so
                // they can use a relationship id obtained above.
                HashSet<int> oldRels = new HashSet<int>(DBRelatedPrinters);
                HashSet<int> newRels = new HashSet<int>(list.Select(d => d.Id));

                // Subtract the new relations from the old to get a list of relations that need to be deleted
                HashSet<int> toBeDeleted = new HashSet<int>(oldRels);
                toBeDeleted.ExceptWith(newRels);
                foreach (int dataId in toBeDeleted)
                {
                    Debug.WriteLine("DELETING {0} {1} - {2}", dataId, relType, temp_id);
                    
                    XmlContextRoot context = new XmlContextRoot();
                    context.XmlRequestDocument.LoadXml(
                        String.Format(
                            @"<Request Type=""ComDBDataRelationServer"" Command=""Delete""><DataRelation Id="""" Data_Parent_Id=""{0}"" Resource_Parent_Id=""{1}"" DataRelation_Parent_Id=""90""/></Request>",
                            temp_id.HasValue ? temp_id.Value : 0,
                            dataId)
                            );

                    // The response to a delete is not read; failures come back only as exceptions.
                    this.Invoke<XmlContextRoot>(context);
                }
            }
            catch (Exception)
            {
                Config.Context.SMSAPI.RefreshContextView();
                RelatedPrinters = PreviousRelatedPrinters;
                throw;
            }
            // Returns the relationship id in use, which may have been obtained by this call.
            return temp_id;
        }

        /// <summary>
        /// Asks the server for the printers related to this station's Id and turns each returned
        /// node into a device object of the matching kind. It then decides whether to replace
        /// RelatedPrinters, and always resets DBRelatedPrinters.
        /// </summary>
        public virtual void RefreshRelated(PSComDBClient dbClient)
        {
            XmlContextRoot context = new XmlContextRoot();
            context.XmlRequestDocument.LoadXml(String.Format("<Request Type=\"RelatedPrinters\" Id=\"{0}\"/>", Id));
            XmlResponseDocument response = (XmlResponseDocument)dbClient.Invoke(context);

            // The current list is saved before any change, so RelatedPrintersRelationships can
            // restore it after a failed save.
            PreviousRelatedPrinters = RelatedPrinters;

            List<IListBoxItem> list = new List<IListBoxItem>();
            foreach (XmlNode node in response.SelectNodes("Response/RelatedPrinters"))
            {
                // The PrinterType attribute is parsed ignoring case, so "copier" and "Copier" both
                // match. A name that is not a PrinterType member throws ArgumentException.
                PrinterType printerType = (PrinterType)Enum.Parse(typeof(PrinterType), node.Attributes["PrinterType"].Value, true);
                ControlledDevice device;
                switch (printerType)
                {
                    case (PrinterType.Copier):
                        {
                            device = new Copier(node);
                            break;
                        }
                    case (PrinterType.MFP_Copyist):
                        {
                            device = new CopyistMFP(node);
                            break;
                        }
                    case (PrinterType.MFP_Printroom):
                        {
                            device = new PrintroomMFP(node);
                            break;
                        }
                    // Every other printer type becomes a plain Printer.
                    default:
                        {
                            device = new Printer(node);
                            break;
                        }
                }
                list.Add(device);
            }

            List<int> listEx = new List<int>(list.Select(d => d.Id));
            List<int> prevListEx = null;
            if (PreviousRelatedPrinters != null)
            {
                prevListEx = new List<int>(PreviousRelatedPrinters.Select(d => d.Id));
            }
            // The new list replaces the current one when a bank is set or no previous list exists;
            // otherwise only when the sorted id lists differ. Because both lists are sorted first,
            // order does not count: previous [5,2] and new [2,5] keep the previous list, while
            // [2,5] and [2,6] replace it.
            if (StationBank != null || prevListEx == null)
            {
                RelatedPrinters = list;
            }
            else
            {
                if (listEx != null)
                {
                    listEx.Sort();
                }

                if (prevListEx != null)
                {
                    prevListEx.Sort();
                }

                if (prevListEx == null || !System.Linq.Enumerable.SequenceEqual<int>(listEx, prevListEx))
                {
                    RelatedPrinters = list;
                }
            }

            // Always set to the ids the server returned, so the next RelatedPrintersRelationships
            // call diffs against server state even when the displayed list was kept.
            DBRelatedPrinters = list.Select(d => d.Id);
        }

        /// <summary>
        /// The Print Server
        /// </summary>
        [PropertySortOrder(1)]
        [TypeConverter(typeof(NullableListBoxItemTypeConverter<Server>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        [Editor(typeof(AnyPrintServerWithUpdateSelectionEditor), typeof(UITypeEditor))]
        [SRCategory("EvritroStation.Category.Printing")]
        public Server PrintServer
        {
            get { return _printServer; }
            set
            {
                _printServer = value;
            }
        }

        /// <summary>
        /// The SignupServer
        /// </summary>
        [PropertySortOrder(1)]
        [TypeConverter(typeof(NullableListBoxItemTypeConverter<Server>))]
        [DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<Server>))]
        [Editor(typeof(SignUpServerSelectionEditor), typeof(UITypeEditor))]
        [SRCategory("EvritroStation.Category.SignUp")]
        public Server SignupServer
        {
            get { return _signupServer; }
            set
            {
                _signupServer = value;
            }
        }


        /// <summary>
        /// Update custom properties available to a XmlTerminalType.
        /// These properties are derived from the TerminalType XML
        /// which defines supported functionality of the gateway.
        /// </summary>
        protected virtual void UpdateTerminalTypeCustomProperties()
        {
            // Fits the terminal type's menu items to its gateway kind. A PCGateway loses its first
            // EDIGateway item and has each PCGateway item replaced by ReorderTerminalMenuForPS's
            // result. An EDIGateway gets the ps.ini and external-device handling below. Any other
            // value, including null, throws.
            if (_terminalType is PCGateway)
            {
                // Delete EDI if present
                foreach(XmlTerminalMenuItem mi in TerminalType.MenuItems)
                {
                    if (mi is EDIGateway)
                    {
                        // The loop stops right after Remove, so only the first EDIGateway item is
                        // taken out and the changed collection is not enumerated again.
                        TerminalType.MenuItems.Remove(mi);
                        break;
                    }
                }

                // Update the menu system based on a new operation type
                List<XmlTerminalMenuItem> tempReplacementMenuItems = new List<XmlTerminalMenuItem>();
                // Replacements are gathered into a new list in the same order and handed to
                // ReplaceMenus, instead of altering MenuItems while iterating it.
                foreach (XmlTerminalMenuItem mi in TerminalType.MenuItems)
                {
                    if (mi is PCGateway)
                    {
                        tempReplacementMenuItems.Add(ReorderTerminalMenuForPS((PCGateway)mi));
                    }
                    else
                    {
                        tempReplacementMenuItems.Add(mi);
                    }
                }
                TerminalType.ReplaceMenus(tempReplacementMenuItems);
            }
            else if (_terminalType is EDIGateway)
            {
                // Remove all PC nodes other then ps.ini
                IEnumerable<PCGateway> list = TerminalType.MenuItems.OfType<PCGateway>();
                // Only the first PCGateway item is examined. If it is not named
                // PSStationSettings.ClassId it is removed; otherwise it is reset when it has
                // neither section menus nor a primary menu. Either way the loop ends there.
                foreach (PCGateway value in list)
                {
                    if (!String.Equals(value.Name, PSStationSettings.ClassId))
                    {
                        TerminalType.MenuItems.Remove(value);
                        break;
                    }
                    else
                    {
                        // if we are removing all settings in ps.ini set to defaults.
                        if (value.SectionMenus.Count == 0 && value.PrimaryMenu == null)
                        {
                            value.Reset();
                        }
                        break;
                    }
                }

                // Double check that ps.ini exists
                if (!list.Any(val => String.Equals(val.Name, PSStationSettings.ClassId)))
                {
                    // list is a deferred OfType query over MenuItems, so the Any check above sees
                    // the items as they are after the removal; a new ps.ini gateway is added only
                    // when none is left.
                    TerminalType.MenuItems.Add(EDIGateway.CreatePsIniGateway());
                }

                // The external device is added when CannotMakeMoneyOperation returns false for the
                // current OperationType and removed when it returns true, so OperationType decides
                // the outcome at the moment this runs.
                if (!EDIGateway.CannotMakeMoneyOperation(this.OperationType))
                {
                    TerminalType.AddEdiExternalDevice();
                }
                else
                {
                    TerminalType.RemoveEdiExternalDevice();
                }

                TerminalType.UpdateBuddyExe();
            }
            else
            {
                // The message lists XmlTerminalType.SupportedTypes joined by commas, such as
                // "A,B". Aggregate throws InvalidOperationException if that list is empty.
                throw new ApplicationException(SR.GetString(SR.DataObject.UnsupportedTerminalTypes, XmlTerminalType.SupportedTypes.Select(s => s.ToString()).Aggregate((s, v) => s + "," + v)));
            }
        }

        /// <summary>
        /// Inserts a new terminal type into the database.
        /// </summary>
        protected void InsertNewTerminalType()
        {
            // The request starts from a template whose placeholder attributes are overwritten by
            // XPath below. TerminalType must be set, since its DeploymentContext is read.
            XmlContextRoot context = new XmlContextRoot();
            context.XmlRequestDocument.LoadXml("<Request Type=\"ComDBStationTerminalType\" Command=\"Insert\"><TerminalType PSI=\"[PSI]\" SI=\"[SI]\" PS=\"[PS]\"/></Request>");

            string psi;
            // An empty or null PSI falls back to "PS_CLASSIC".
            if (!string.IsNullOrEmpty(TerminalType.DeploymentContext.PSI)) // if PSI is explicitly stated as the deployment type
            {
                psi = TerminalType.DeploymentContext.PSI;
            }
            else // if PSI is unknown assume ps_classic
            {
                psi = "PS_CLASSIC";
            }

            context.XmlRequestDocument.SelectSingleNode("/Request/TerminalType/@PSI").Value = psi;
            context.XmlRequestDocument.SelectSingleNode("/Request/TerminalType/@SI").Value = TerminalType.DeploymentContext.StationIdentifier;
            // The station's own Id goes into the PS attribute, so with an Id of 0 the request
            // carries "0".
            context.XmlRequestDocument.SelectSingleNode("/Request/TerminalType/@PS").Value = this.Id.ToString();
            XmlResponseDocument response = this.Invoke<XmlContextRoot>(context);
        }

        #endregion

        #region UITypeEditor

        /// <summary>
        /// Returns a filter for the editor's candidate items, or null when no branch applies. An
        /// always-false filter hides every candidate: printers, printrooms and copiers for stations
        /// that are not a PCEvritroStation or whose read-only access is denied, and banks or access
        /// times when read-only access is denied. A PC station with read-only access gets null for
        /// printers.
        /// </summary>
        public virtual Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
        {
            if(typeof(XmlTerminalType).IsAssignableFrom(listType))
            {
                // Terminal types with PsProtected set are hidden only when protected access is
                // denied; otherwise this branch returns null.
                if(this.AccessDenied(Security.ResourceAccessLevels.Protected))
                {
                    return delegate(object source)
                    {
                        XmlTerminalType schema = (XmlTerminalType)source;
                        return !schema.PsProtected;
                    };
                }
            }
            else if (typeof(Printer) == listType || typeof(PrintroomMFP) == listType)
            {
                // Printer and PrintroomMFP are matched by exact type, the other device branches by
                // IsAssignableFrom, and the first matching branch wins.
                if (!(this is PCEvritroStation))
                {
                    // for non-pc stations we dont show printers as selectable items
                    return delegate(object source)
                    {
                        return false;
                    };
                }
                else if (this.AccessDenied(Security.ResourceAccessLevels.ReadOnly))
                {
                    // we only show printers we have write permission to
                    return delegate(object source)
                    {
                        return false;
                    };
                }
            }
            else if (typeof(Printroom).IsAssignableFrom(listType))
            {
                if (!(this is PCEvritroStation))
                {
                    // for non-pc stations we dont show copyists as selectable items
                    return delegate(object source)
                    {
                        return false;
                    };
                }
                else if (this.AccessDenied(Security.ResourceAccessLevels.ReadOnly))
                {
                    // we only show copyists we have write permission to
                    return delegate(object source)
                    {
                        return false;
                    };
                }
            }
            else if (typeof(Copier).IsAssignableFrom(listType) || typeof(CopyistMFP).IsAssignableFrom(listType))
            {
                if (!(this is PCEvritroStation))
                {
                    // for non-pc stations we dont show copiers as selectable items
                    return delegate(object source)
                    {
                        return false;
                    };
                }
                else if (this.AccessDenied(Security.ResourceAccessLevels.ReadOnly))
                {
                    // we only show copiers we have write permission to
                    return delegate(object source)
                    {
                        return false;
                    };
                }
            }
            else if (typeof(Bank).IsAssignableFrom(listType))
            {
                // If no values are predicated in the case below, then it means the bank is not editable for this object type
                // (i.e. no Bank_ADD_To type permissions have been found). Thus we need to set the filter description so that
                // the grid editor is read-only and has the correct filter value displayed in the grid.
                filterDescription = Bank.ContextCategoryName;
                if (this.AccessDenied(Security.ResourceAccessLevels.ReadOnly)) // if most general access is not even read only !
                {
                    return delegate(object source)
                    {
                        return false;
                    };
                }
            }
            else if (typeof(AccessTime).IsAssignableFrom(listType) )
            {
                filterDescription = filterDescription = AccessTime.ContextCategoryName;
                if (this.AccessDenied(Security.ResourceAccessLevels.ReadOnly)) // if most general access is not even read only !
                {
                    return delegate(object source)
                    {
                        return false;
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Decides which enum values the editors offer. For operation types, any value containing
        /// the PPMT bit is hidden unless PPMTSupport is true, so Print | PPMT is hidden while Print
        /// is offered. For the default operation type, only the exact PPMT value is hidden. Values
        /// of any other enum are always offered.
        /// </summary>
        public virtual bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value)
        {
            // Unboxing through object requires an enum whose underlying type is int; any other
            // underlying type throws InvalidCastException.
            int v = (int)(object)value;
            if(enumType == typeof(EvritroStationOperationTypes))
            {
                return (PPMTSupport || ((v & (int)EvritroStationOperationTypes.PPMT) != (int)EvritroStationOperationTypes.PPMT));
            }
            else if(enumType == typeof(DefaultEvritroStationOperationType))
            {
                return (PPMTSupport || v != (int)DefaultEvritroStationOperationType.PPMT);
            }
            return true;
        }

        #endregion

        #region IPropertyGridOnPropertyChanged
        /// <summary>
        /// On PropertyChanged we may need to refresh other property values.
        /// </summary>
        /// <param name="sender">The responsible sender</param>
        /// <param name="e">The event</param>
        /// <returns>List of properties that have changed</returns>
        public virtual List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Dispatches on the label of the edited grid row and updates the availability of
            // dependent properties. The parent row is told to refresh where the visible set of
            // rows changes.
            List<string> names = new List<string>();

            // Each exact combination sets availability as below; for Print | Signup,
            // RelatedPrinters and PrintServer are hidden and SignUpServer is shown. A combination
            // not listed, such as one containing PPMT, reaches default and changes nothing.
            if (e.ChangedItem.Label == "OperationType")
            {
                switch ((EvritroStationOperationTypes)e.ChangedItem.Value)
                {
                    case EvritroStationOperationTypes.Print:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = true;
                            break;
                        }
                    case EvritroStationOperationTypes.Copy:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = true;
                            break;
                        }
                    case EvritroStationOperationTypes.Signup:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = false;
                            break;
                        }
                    case EvritroStationOperationTypes.Print | EvritroStationOperationTypes.Copy:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = true;
                            break;
                        }
                    case EvritroStationOperationTypes.Print | EvritroStationOperationTypes.Signup:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = false;
                            this.GetBehaviour("PrintServer").Availability = false;
                            this.GetBehaviour("SignUpServer").Availability = true;
                            e.ChangedItem.Parent.NotifyParentChange();
                            break;
                        }
                    case EvritroStationOperationTypes.Copy | EvritroStationOperationTypes.Signup:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = false;
                            this.GetBehaviour("PrintServer").Availability = false;
                            this.GetBehaviour("SignUpServer").Availability = true;
                            e.ChangedItem.Parent.NotifyParentChange();
                            break;
                        }
                    case EvritroStationOperationTypes.Print | EvritroStationOperationTypes.Copy | EvritroStationOperationTypes.Signup:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = false;
                            this.GetBehaviour("PrintServer").Availability = false;
                            this.GetBehaviour("SignUpServer").Availability = true;
                            e.ChangedItem.Parent.NotifyParentChange();
                            break;
                        }
                    case EvritroStationOperationTypes.None:
                        {
                            this.GetBehaviour("RelatedPrinters").Availability = false;
                            this.GetBehaviour("PrintServer").Availability = false;
                            this.GetBehaviour("SignUpServer").Availability = false;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // Here the behaviour's edited value decides, not e.ChangedItem.Value. Exactly
                // Print, Copy or Print | Copy shows PrintServer again, for example after None had
                // hidden it.
                if ((EvritroStationOperationTypes)this.GetBehaviour("OperationType").EditedValue == EvritroStationOperationTypes.Print ||
                    (EvritroStationOperationTypes)this.GetBehaviour("OperationType").EditedValue == EvritroStationOperationTypes.Copy ||
                    (EvritroStationOperationTypes)this.GetBehaviour("OperationType").EditedValue == (EvritroStationOperationTypes.Print | EvritroStationOperationTypes.Copy))
                {
                    this.GetBehaviour("PrintServer").Availability = true;
                }
            }
            else if (e.ChangedItem.Label == "PrintServer")
            {
                // With MultiPrintServersSelected false, SignupServer is shown only once a print
                // server is chosen. While several are selected, its availability is left to
                // MultiPrintServerSelection.
                if (!MultiPrintServersSelected)
                {
                    if (this.GetBehaviour("PrintServer").EditedValue == null)
                    {
                        this.GetBehaviour("SignupServer").Availability = false;
                    }
                    else
                    {
                        this.GetBehaviour("SignupServer").Availability = true;
                    }
                }
                e.ChangedItem.Parent.NotifyParentChange();
            }
            else if (e.ChangedItem.Label == "TerminalType")
            {
                // The old value is the array of terminal types before the edit. A new schema
                // counts as unchanged when it matches one of these: by URI ignoring case when both
                // URIs are non-empty, so "a.xml" matches "A.XML", and otherwise by reference.
                XmlTerminalType[] schemaList = (XmlTerminalType[])e.OldValue;
                Func<XmlTerminalType, bool> predicate = delegate(XmlTerminalType schema)
                {
                    return Array.Exists(schemaList, delegate(XmlTerminalType originalSchema)
                    {
                        if (!string.IsNullOrEmpty(originalSchema.Uri) && !string.IsNullOrEmpty(schema.Uri))
                        {
                            return string.Equals(schema.Uri, originalSchema.Uri, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            return (schema == originalSchema);
                        }
                    });
                };

                // With several original types, the merge counts as changed only when none of the
                // new types matches an original. An empty old array reaches neither branch and
                // changes nothing.
                if (schemaList.Length > 1)
                {
                    if (((XmlTerminalType[])e.ChangedItem.Value).Any(predicate))
                    {
                        this.HasMergeChanged = false;
                    }
                    else
                    {
                        this.HasMergeChanged = true;
                    }
                }
                else if (schemaList.Length == 1)
                {
                    // The first new value is used; an empty new array throws
                    // IndexOutOfRangeException.
                    XmlTerminalType schema = ((XmlTerminalType[])e.ChangedItem.Value)[0];

                    if (((XmlTerminalType[])e.ChangedItem.Value).Any(predicate))
                    {
                        // Assigned only when no type is set or the URI differs, so a schema with
                        // an equal URI keeps the current object.
                        if (this.TerminalType == null || !string.Equals(this.TerminalType.Uri, schema.Uri, StringComparison.OrdinalIgnoreCase))
                        {
                            this.TerminalType = schema;
                        }
                        
                        // The device type follows the schema: an EDIGateway means EDI, anything
                        // else PC. The parent row refreshes only when the device type actually
                        // changes.
                        if (schema is EDIGateway)
                        {
                            if (EvritroStationDevice != EvritroStationDeviceType.EDI)
                            {
                                EvritroStationDevice = EvritroStationDeviceType.EDI;
                                e.ChangedItem.Parent.NotifyParentChange();
                            }
                        }
                        else
                        {
                            if (EvritroStationDevice != EvritroStationDeviceType.PC)
                            {
                                EvritroStationDevice = EvritroStationDeviceType.PC;
                                e.ChangedItem.Parent.NotifyParentChange();
                            }
                        }

                        this.HasMergeChanged = false;
                    }
                    else
                    {
                        // No original matched, so the schema is always taken and the change is
                        // recorded in HasMergeChanged.
                        this.TerminalType = schema;
                        if (schema is EDIGateway)
                        {
                            if (EvritroStationDevice != EvritroStationDeviceType.EDI)
                            {
                                EvritroStationDevice = EvritroStationDeviceType.EDI;
                                e.ChangedItem.Parent.NotifyParentChange();
                            }
                        }
                        else
                        {
                            if (EvritroStationDevice != EvritroStationDeviceType.PC)
                            {
                                EvritroStationDevice = EvritroStationDeviceType.PC;
                                e.ChangedItem.Parent.NotifyParentChange();
                            }
                        }
                        this.HasMergeChanged = true;
                    }
                }
            }
            else if (e.ChangedItem.Label == "EvritroStationDevice")
            {
                // Switching to PC drops the terminal type. Switching away builds an EDI gateway
                // from the current type's station settings, or from new default settings when
                // there is none.
                if (EvritroStationDevice == EvritroStationDeviceType.PC)
                {
                    this.TerminalType = null;
                }
                else
                {
                    // The current type is captured before TerminalType is cleared, because the new
                    // gateway is generated from it.
                    XmlTerminalType schemaAvailable = TerminalType;
                    this.TerminalType = null;
                    PSStationSettings original = schemaAvailable == null ? new PSStationSettings(null) : schemaAvailable.GetPsStationSettings();
                    this.TerminalType = original.GenerateEdiGateway();
                }
                this.HasMergeChanged = true;

                e.ChangedItem.Parent.NotifyParentChange();
            }
            else if (e.ChangedItem.Label == "Bank")
            {
                // Bank and AccessTime exclude each other. AccessTime is reset on any bank change,
                // and while a bank is set the AccessTime row is hidden; clearing the bank shows it
                // again.
                if (this.AccessTime == null) // if already none
                {
                    this.AccessTime = (AccessTime)this.GetBehaviour("AccessTime").Reset();
                }

                this.AccessTime = (AccessTime)this.GetBehaviour("AccessTime").Reset();

                if (this.StationBank != null)
                {
                    this.GetBehaviour("AccessTime").Availability = false;
                }
                else
                {
                    this.GetBehaviour("AccessTime").Availability = true;
                }
            }
            else if (e.ChangedItem.Label == "AccessTime")
            {
                // The mirror rule: a null bank is first reset through its behaviour, and a set
                // access time hides the StationBank row.
                if (this.StationBank == null) // if already none
                {
                    this.StationBank = (Bank)this.GetBehaviour("StationBank").Reset();
                }

                if (this.AccessTime != null)
                {
                    this.GetBehaviour("StationBank").Availability = false;
                }
                else
                {
                    this.GetBehaviour("StationBank").Availability = true;
                }
            }
            else if (e.ChangedItem.Label == "MultiPrintServersSelected")
            {
                MultiPrintServerSelection(this, this.MultiPrintServersSelected);
            }
            else if (e.ChangedItem.Label == "MultiSignUpServersSelected")
            {
                // While several signup servers are selected, the print server and both
                // operation-type rows are hidden; clearing the flag shows all three again.
                if ((bool)e.ChangedItem.Value)
                {
                    this.GetBehaviour("PrintServer").Availability = false;
                    this.GetBehaviour("OperationType").Availability = false;
                    this.GetBehaviour("DefaultOperationType").Availability = false;
                }
                else
                {
                    this.GetBehaviour("PrintServer").Availability = true;
                    this.GetBehaviour("OperationType").Availability = true;
                    this.GetBehaviour("DefaultOperationType").Availability = true;
                }
            }

            return names;
        }
        #endregion

        #region IDuplicateDataObjectCheck Members

        /// <summary>
        /// Checks the server choice. A PrintServer is required and must be flagged as a print
        /// server, and a SignupServer, when set, must be flagged as a signup server. Each failure
        /// throws ArgumentException.
        /// </summary>
        public void IsDuplicateDataObject()
        {
            if (this.PrintServer == null) // we must have a print server
            {
                throw new ArgumentException(SR.GetString(SR.EvritroStation.ErrorPrintServerIsNull));
            }

            if (!PrintServer.IsPrintServer)
            {
                throw new ArgumentException(SR.GetString(SR.EvritroStation.NotAPrintServer, PrintServer.Name));
            }

            if (this.SignupServer != null && !SignupServer.IsSignupServer)
            {
                throw new ArgumentException(SR.GetString(SR.EvritroStation.NotASignUpServer, SignupServer.Name));
            }
        }

        #endregion

        #region IDiagramObjectInterface Members

        /// <summary>
        /// The Image
        /// </summary>
        [Browsable(false)]
        public virtual System.Drawing.Image Image
        {
            // Every station of this class is drawn with the "PCStation" image; the property is
            // virtual, so subclasses can return another.
            get { return StationImage("PCStation"); }
        }

        /// <summary>
        /// Draws the station.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="diagramElement">The diagram element.</param>
        public void OnDrawForeground(System.Drawing.Graphics graphics, DiagramElement diagramElement)
        {
            // Draws a caption, a marker, an image and the station text inside the element, adding
            // the print and copy images when the operation type allows them. The description, when
            // present, goes on its own line after the name.
            string caption = "Evritro Station";
            string text = this.Name;

            if (!String.IsNullOrEmpty(this.Description))
            {
                text += "\n" + this.Description;
            }

            Color textColor = diagramElement.ForeColor;
            Font dataFont = null;
            // Scales sizes for the display: 96 DPI gives 1.0 and 144 DPI gives 1.5.
            float deviceSize = graphics.DpiY/96;

            // The font shrinks as the text grows, between 6.5 and 4 points before DPI scaling.
            // Empty text gives 6.5, and 10 characters give 7.5 - 1.1^10 ≈ 4.9. From 14 characters
            // on (1.1^14 ≈ 3.8), the 4-point floor applies.
            float fontsize = (float)Math.Max(Math.Min(6.5, 7.5 - Math.Pow(1.1, text.Length)), 4.0) * deviceSize;

            dataFont = new Font("Arial", fontsize, FontStyle.Regular, GraphicsUnit.Point);
            textColor = Color.Black;

            float lineHeight = dataFont.GetHeight(graphics);

            int firstLine = 40;
            // Number of whole text lines below the 40-pixel caption band: a height of 160 and a
            // line height of 8 give (160 - 40) / 8 = 15.
            int lineCount = (int)((diagramElement.Height - firstLine) / lineHeight);
            // The content area is the element minus that top band.
            System.Drawing.Rectangle rectangle = new Rectangle(diagramElement.Left, diagramElement.Top + firstLine, diagramElement.Width, diagramElement.Height - firstLine);

            // Five points forming a small filled shape 20 pixels wide and 10 high near the content
            // area's top-left corner.
            Point[] points = new Point[] { new Point(rectangle.Left + 20, rectangle.Top + 10),
                                          new Point(rectangle.Left + 40, rectangle.Top + 10),
                                          new Point(rectangle.Left + 40, rectangle.Top + 20),
                                          new Point(rectangle.Left + 20, rectangle.Top + 20),
                                          new Point(rectangle.Left + 30, rectangle.Top + 15)};
            using (SolidBrush brush = new SolidBrush(Color.Black))
            {
                graphics.FillPolygon(brush, points);
            }

            // A 70 x 70 image placed 70 pixels from the left, with its top 45 pixels above the
            // content area's vertical middle; in a 120-pixel area that is 15 pixels below the
            // area's top.
            screenMachinesImage.Draw(graphics, new Rectangle(rectangle.Left + 70, rectangle.Top + (rectangle.Height/2 - 45), 70, 70));

            // The caption goes in a 20-pixel strip across the left half of the element's top.
            diagramElement.DrawText(graphics, caption, dataFont, textColor, diagramElement.AbsoluteDisplayRectangle(diagramElement.Left, diagramElement.Top, diagramElement.Width/2, 20), (int)(7 * deviceSize));
            // The text box starts 150 pixels in, ends 15 pixels before the right edge, and begins
            // one and a half lines above the area's vertical middle, tall enough for lineCount
            // lines.
            diagramElement.DrawText(graphics, text, dataFont, textColor, new Rectangle(rectangle.Left + 150, rectangle.Top + (rectangle.Height / 2 - (int)lineHeight - (int)(lineHeight / 2)), rectangle.Width - 165, lineCount * (int)lineHeight), 1);

            // While the OperationType row is available, CanPrint and CanCopy read the pending
            // edited value, so the diagram follows unsaved edits.
            if (this.CanPrint())
            {
                diagramElement.DrawImage(graphics, semaphoreImage);
            }

            if (this.CanCopy())
            {
                diagramElement.DrawImage(graphics, copierMachineImage);
            }

            // The font made for this draw is disposed here; the brush was disposed by its using
            // block.
            dataFont.Dispose();
        }

        public System.Drawing.Size CalculateSize(DiagramElement diagramElement)
        {
            // A fixed 260 x 160 size, which leaves 120 pixels below the 40-pixel caption band used
            // in OnDrawForeground.
            return new System.Drawing.Size(260, 160);
        }

        /// <summary>
        /// While the OperationType row is available its edited value is tested; otherwise the
        /// stored OperationType is. Either way Print counts when its bit is set, so Print | Signup
        /// gives true.
        /// </summary>
        public bool CanPrint()
        {
            DataObjectPropertyBehaviour behaviour = this.GetBehaviour("OperationType");
            if (behaviour.Availability && (((EvritroStationOperationTypes)behaviour.EditedValue) & EvritroStationOperationTypes.Print) == EvritroStationOperationTypes.Print)
            {
                return true;
            }
            else if (!behaviour.Availability && ((this.OperationType & EvritroStationOperationTypes.Print) == EvritroStationOperationTypes.Print))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same test for the Copy bit: Copy | Signup gives true and Print alone gives false.
        /// </summary>
        public bool CanCopy()
        {
            DataObjectPropertyBehaviour behaviour = this.GetBehaviour("OperationType");
            if (behaviour.Availability && (((EvritroStationOperationTypes)behaviour.EditedValue) & EvritroStationOperationTypes.Copy) == EvritroStationOperationTypes.Copy)
            {
                return true;
            }
            else if (!behaviour.Availability && ((this.OperationType & EvritroStationOperationTypes.Copy) == EvritroStationOperationTypes.Copy))
            {
                return true;
            }
            return false;
        }

        #endregion
        #region DataObject Overrides

        /// <summary>
        /// The predicate source items for this DataObject
        /// </summary>
        public override object DefaultValue(PropertyDescriptor propertyDescriptor)
        {
            // Resolves stored ids to objects from the context lists, with FirstOrDefault giving
            // null when nothing matches, including when the id is null. PrintServer and
            // SignupServer must also carry the matching server flag, and StationBank and
            // AccessTime require read-only access to the item.
            switch(propertyDescriptor.Name)
            {
                case "SignupServer":
                    return Config.Context.SMSAPI.ListOfServers.OfType<Server>().FirstOrDefault(source => source.Id == DBSignupServer && source.IsSignupServer);
                case "PrintServer":
                    return Config.Context.SMSAPI.ListOfServers.OfType<Server>().FirstOrDefault(source => source.Id == DBPrintServer && source.IsPrintServer);
                case "StationBank":
                    return Config.Context.SMSAPI.ListOfBanks.OfType<Bank>().FirstOrDefault(bank => bank.Id == this.DBBank && Config.Context.AdministratorContext.IsAccessAllowed(ResourceAccessLevels.ReadOnly, bank.RequiredResourceAccess));
                // An access time listed as disabled by any bank is excluded even when its id
                // equals DBAccessTime, so the property then resolves to null.
                case "AccessTime":
                    // Dont show access times that are disabled through the Bank.
                    return Config.Context.SMSAPI.ListOfAccessTimes.OfType<AccessTime>().Where(at => !Config.Context.SMSAPI.ListOfBanks.OfType<Bank>().Any(b => b.AccessTimes.Disabled.Select((at2) => at2.Id).Contains(at.Id))).Where(source => source.Id == DBAccessTime && Config.Context.AdministratorContext.IsAccessAllowed(ResourceAccessLevels.ReadOnly, source.RequiredResourceAccess)).FirstOrDefault();  
            }
            // Every other property uses the base class's default.
            return base.DefaultValue(propertyDescriptor);
        }
        #endregion
    }
}
