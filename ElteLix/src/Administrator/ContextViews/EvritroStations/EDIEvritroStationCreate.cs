using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Xml;
using System.Collections.Generic;
using System.Resources;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [AdministratorHelpTopic(55070), 
    SRDisplayName("EDIEvritroStation.Insert.DisplayName"),
    ResourcePermissions(SecurityAction.Demand, ReferenceType = "Context:Servers", Privileges="Read,Update"),
    CreateResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Release Stations")]
    public partial class EDIEvritroStationCreate : EDIEvritroStation, IDatabaseCreateAction, IBindingListInsertionCheck
    {

        public EDIEvritroStationCreate()
            : this(false)
        {
        }

        public EDIEvritroStationCreate(bool cloning)
        {
            if (cloning == false)
            {
                IsMarkedForUpdate = false;
                IsAutoActivate = false;
                IsLocalPort = false;
                IsKeepAlive = false;
                IsRemote = false;
                MfdEnabled = false;
                HideActionProperties = false;
                IsToBeDisplayed = false;
            }
        }

        public void Create(PSComDBClient dbClient)
        {
            XmlDocument xmlConfig = this.PropertyGridCustomProperties.EdiXMLDocument;

            if (xmlConfig == null)
            {
                return;
            }

            string originalXML = xmlConfig.OuterXml;

            XmlNode importNode = xmlConfig.SelectSingleNode("/EDI");

            if (importNode == null)
            {
                return;
            }

            XmlNodeList eprops = importNode.SelectNodes("./EDIProperty");
            if (eprops == null)
            {
                return;
            }
            this._importNode = importNode as XmlElement;

            IEnumerable<EdiXmlProperty> ediProperties = EDIEvritroStation.GetEdiXmlProperties(importNode);

            EDIXMLCheck(this._importNode);

            XmlNode customPropertiesNode = importNode.SelectSingleNode("../../CustomProperties");
            if (customPropertiesNode == null)
            {
                throw new XMLSchemaException(Resources.EDIEvritroStation_Schema_CustomProperties);
            }
            XmlElement ediElement = customPropertiesNode.SelectSingleNode("//EDICustomProperty[@Name='EDI-1']") as XmlElement;
            if (ediElement == null)
            {
                throw new XMLSchemaException(
                    String.Format(Resources.EDIEvritroStation_Schema_EDINotFound, "EDI-1"));
            }

            // expect a modules tag list         
            if (importNode.SelectSingleNode("./Modules") == null)
            {
                throw new XMLSchemaException(Resources.EDIEvritroStation_Schema_XmlModulesNotFound);
            }
            XmlNodeList xnList = importNode.SelectNodes("./Modules/Tasks[@Name]");
            if (xnList.Count == 0)
            {
                throw new XMLSchemaException(Resources.EDIEvritroStation_Schema_XmlTasksNotFound);
            }
            foreach (XmlNode xn in xnList)
            {
                if (xn.Attributes["Name"] == null || xn.Attributes["Name"].Value == "")
                {
                    throw new XMLSchemaException(Resources.EDIEvritroStation_Schema_TaskNameNotFound);
                }
            }

            // make note if EDIenableForm found
            _ediSpecialProps = ediElement.SelectNodes("./CustomProperty[@Name='EDIEnableForm']");
            this.SpecialCaseEnabled = false;
            this.ConvertSpecialCase = false;
            if (_ediSpecialProps.Count != 0)
            {
                // EDIenableform property exists 
                this.SpecialCaseEnabled = true;
            }

            // OK, expected structure exists, go ahead *** these lists then get applied to new objects in order added ***
            foreach (XmlElement propElement in ediElement.SelectNodes("./CustomProperty"))
            {
                switch (propElement.GetAttribute("Name"))
                {
                    case "EDIConfigType":
                    case "EDIConfigFile":
                    case "EDIConfigData":
                    case "EDIEnableForm":
                        this.AssignSpecialCaseProperty(propElement);
                        break;
                    default:
                        break;
                }
            }

            this.ConvertSpecialCase = this.ConvertSpecialCase && this.SpecialCaseEnabled;

            try {
                // Finally Apply each of the ini_properties to the dlegated class 
                foreach (EdiXmlProperty eip in ediProperties)
                {
                    switch (eip.IniSection)
                    {
                        case "EDI":
                            ApplyEdiXmlProperty(eip);
                            break;
                        case "System":
                            _systemProps.Add(eip);
                            break;
                        case "Tasks":
                            xnList = importNode.SelectNodes("./Modules/Tasks[@Name]");

                            if (xnList.Count > 0)
                            {
                                foreach (XmlNode xn in xnList)
                                {
                                    if (xn.Attributes["Name"] != null)
                                    {
                                        if (xn.Attributes["Name"].Value.StartsWith("Task/"))
                                        {
                                            _taskIniProps.Add(eip);
                                        }
                                        else
                                        {
                                            _copierIniProps.Add(eip);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                throw new XMLSchemaException(Resources.EDIEvritroStation_Schema_XmlTasksNotFound);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (XMLSchemaException eX)
            {
                // Failed to map all properties into model's structure, Revert to original xml
                xmlConfig.LoadXml(originalXML);
                this.XMLUpdated = false;
                this.PropertyGrid_RefreshCustomProperties();
                throw (eX);
            }

            base.Create(dbClient);

            this.XMLApply = false;
            this.CustomProperties.ClearOriginalValue("XmlData");
            this.XMLUpdated = false;
            this.PropertyGrid_RefreshCustomProperties();
            
        }

        public override System.Collections.Generic.List<string> PropertyGridOnPropertyChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            return base.PropertyGridOnPropertyChanged(sender, e);
        }

        public override string SRRootName
        {
            get
            {
                return "EDIEvritroStation";
            }
        }

        #region IBindingList Members

        public bool CanInsertDataObject(System.ComponentModel.IBindingList bindingList, DataObject item)
        {
            DataTable result;

            PSComDBClient dbClient = AdminGlobal.DBClient;

            dbClient.GetETSTcpipConfigs(out result, EvritroStationType.ServerOnlyMiDs,
                EvritroStationTemp.Real);

            // Check database for existing point for the same server
            EDIEvritroStation ep = (EDIEvritroStation)item;
            if (result.Select().FirstOrDefault(d => ((TerminalType80)d.Field<decimal>(r_TerminalType80)).HasFlag(TerminalType80.UsingEDI)
                && (ep.Name == d.Field<string>(r_TcpipConfigName))) != null)
            {
                throw new ArgumentException(Resources.EDIEvritroStation_Exceptions_DuplicatePointTypeOnServer);
            }

            return true;
        }
        #endregion
    }
}
