/*
 * Builds the administrator console's scope-pane nodes, one class per configuration area, each
 * configured entirely in its constructor. Every constructor passes a display name to its base
 * node, derives a navigation-bar title from the same text, sets an actions-pane description from
 * resources, builds a Tag from a shared prefix plus a context name, and then registers its view
 * types against itself. Access is gated by declarative security attributes: all classes demand the
 * administrator role and application name, most also demand access to a reference-type context,
 * and a few demand a license feature. The base constructor runs before any property is set, and
 * view registration comes last, once the node is fully configured.
 */
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Security;
using System.Security.Permissions;
using ElteLix.Administrator.ServersViewContext;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The <see cref="ElteLix.Administrator.AccessTimesNode"/> class
    /// represents the 'Access Times' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Access Times", Privileges = "Access Context")]
    public class AccessTimesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Nothing is passed in; every setting is fixed here, so changing the node means changing
        /// these literals and resource keys.
        /// </summary>
        public AccessTimesNode()
            : base("Access Times")
        {
            // The text matches the name given to the base constructor, so a rename must change
            // both literals or the title and the node name will differ.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Access Times");
            // Takes the description from the generated resource class, so its text can change
            // without code changes, unlike the literal names above.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ConfigureTimeSpansAccess;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataAccessTimesObject.CONTEXT_NAME;

            // Registers the generic DataObjectFormView hosting the access-time view against this
            // node. The last argument is the negation of the DataAccessEnableSQLv10Mode setting,
            // read when the node is constructed: with the setting true the call receives false,
            // and with it false the call receives true.
            FormViewDescription fv = AddFormViewDescription(
                this, 
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView), 
                typeof(ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeDataObjectView), 
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.LicenseLimitsNode"/> class
    /// represents the 'License Limits' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:License Limits", Privileges = "Access Context")]
    public class LicenseLimitsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The base class here is AdminLeafScopeNode, the same as most of the nodes in this
        /// namespace, unlike the AdminScopeNode subclasses further down.
        /// </summary>
        public LicenseLimitsNode()
            : base("License Limits")
        {
            // Uses the same "License Limits" text as the base constructor, so the scope-pane name
            // and the navigation title stay in step only while both literals agree.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("License Limits");
            // The description comes from the DefineLicenseLimit resource, so localising it touches
            // the resource file and not this class.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.DefineLicenseLimit;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataLicenceLimitObject.CONTEXT_NAME;

                    // Unlike most nodes, the form view here is the dedicated LicenceLimitFormView
                    // rather than DataObjectFormView, paired with LicenceLimitControl. The
                    // settings flag is inverted in the same way as elsewhere, so the two
                    // registrations agree on the mode.
                    FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.LicenceLimits.LicenceLimitFormView),
                typeof(ElteLix.Administrator.ContextViews.LicenceLimits.LicenceLimitControl),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.DataExportProfilesNode"/> class
    /// represents the 'Data Export Profiles' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ElteLix.Administrator.Security.LicenseFeaturePermission(SecurityAction.Demand, FeatureDescription = "Printing", Feature = ElteLix.Administrator.Security.License.FeatureType.PR)]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Data Export Profiles", Privileges = "Access Context")]
    public class DataExportProfilesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Besides the role, name and context demands, this class also demands the printing license
        /// feature, so it carries one more gate than the nodes without a LicenseFeaturePermission.
        /// </summary>
        public DataExportProfilesNode()
            : base("Data Export Profiles")
        {
            // The title literal repeats the base name; keep the two identical when renaming.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Data Export Profiles");
            // Points the actions pane at the ExportUsageDataDefinition resource; the key name and
            // the node name differ, so search by key rather than by node name.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ExportUsageDataDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataExportProfileObject.CONTEXT_NAME;

            // Pairs the shared DataObjectFormView with DataExportDataView and passes the inverted
            // DataAccessEnableSQLv10Mode value read at construction time.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.DataExports.DataExportDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ScriptsNode"/> class
    /// represents the 'Scripts' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ElteLix.Administrator.Security.LicenseFeaturePermission(SecurityAction.Demand, FeatureDescription = "Scripting", Feature = ElteLix.Administrator.Security.License.FeatureType.SCR)]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Scripts", Privileges = "Access Context")]
    public class ScriptsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// This node is additionally gated by the scripting license feature demand declared on the
        /// class, alongside the role, name and Scripts context demands.
        /// </summary>
        public ScriptsNode()
            : base("Scripts")
        {
            // The same "Scripts" literal as the base name feeds the navigation title.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Scripts");
            // Reads the SelectScriptsCreated resource for the actions pane text.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.SelectScriptsCreated;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataScriptObject.CONTEXT_NAME;

            // Registers ScriptDataView inside DataObjectFormView; the flag argument is true
            // exactly when DataAccessEnableSQLv10Mode is false.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Scripts.ScriptDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.PromptsNode"/> class
    /// represents the 'Prompts' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Prompts", Privileges = "Access Context")]
    public class PromptsNode : AdminScopeNode
    {
        /// <summary>
        /// Derives from AdminScopeNode rather than AdminLeafScopeNode, while the rest of its
        /// constructor follows the same sequence as the leaf nodes.
        /// </summary>
        public PromptsNode()
            : base("Prompts")
        {
            // Title text and base name are the same literal, "Prompts".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Prompts");
            // Uses the CreatePrompts resource as the actions pane description.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.CreatePrompts;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataPromptObject.CONTEXT_NAME;

            // Hosts PromptDataView in the shared form view; the inverted setting is passed so this
            // node reads the same mode as its siblings.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Prompts.PromptDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ServerNode"/> class
    /// represents the 'Servers' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Servers", Privileges = "Access Context")]
    public class ServerNode : AdminScopeNode
    {
        /// <summary>
        /// Another AdminScopeNode subclass; its tag and view types are built differently from the
        /// context-data nodes below.
        /// </summary>
        public ServerNode()
            : base("Servers")
        {
            // Uses "Servers" for both the base name and the navigation title.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Servers");
            // Reads the StartStopServices resource for the actions pane.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.StartStopServices;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ContextTagPrefix.GETOBJECTBYTYPEREQUEST_TAG + typeof(ElteLix.Administrator.ContextViews.DataObjects.DataAccessTimesObject).FullName;

            // Registers ServerServicesFormView with ServerServicesControl from the
            // ServersViewContext namespace, imported at the top of the file. The returned
            // description is not kept, and the settings flag is inverted like the others.
            AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ServersViewContext.ServerServicesFormView),
                typeof(ElteLix.Administrator.ServersViewContext.ServerServicesControl),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.UniprintGlobalSettingsNode"/> class
    /// represents the 'Uniprint Settings' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Uniprint Global Settings", Privileges = "Access Context")]
    public class UniprintGlobalSettingsNode : AdminScopeNode
    {
        /// <summary>
        /// The scope-pane name "Uniprint Settings" differs from the "Uniprint Global Settings"
        /// context named in the reference-type demand, so searching for one does not find the
        /// other.
        /// </summary>
        public UniprintGlobalSettingsNode()
            : base("Uniprint Settings")
        {
            // The title repeats "Uniprint Settings", matching the base name rather than the
            // context name in the attribute.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Uniprint Settings");
            // Takes its description from the GlobalSettingsDefinition resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.GlobalSettingsDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataUniprintGlobalSettings.CONTEXT_NAME;

            // Uses the dedicated UniprintGlobalSettingsFormView and UniprintGlobalSettingsControl
            // instead of the generic DataObjectFormView, with the usual inverted setting as the
            // last argument.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.UniprintGlobalSettings.UniprintGlobalSettingsFormView),
                typeof(ElteLix.Administrator.ContextViews.UniprintGlobalSettings.UniprintGlobalSettingsControl),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.PrintGroupsNode"/> class
    /// represents the 'Print Groups' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Print Groups", Privileges = "Access Context")]
    public class PrintGroupsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Follows the standard leaf-node sequence: base name, title, description, tag, then view
        /// registration.
        /// </summary>
        public PrintGroupsNode()
            : base("Print Groups")
        {
            // "Print Groups" is used for both the base name and the title.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Print Groups");
            // Actions pane text comes from the CreatePrintGroups resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.CreatePrintGroups;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataPrintGroup.CONTEXT_NAME;

            // Pairs DataObjectFormView with PrintGroupDataView; when DataAccessEnableSQLv10Mode is
            // true the call receives false.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.PrintGroups.PrintGroupDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.DevicesNode"/> class
    /// represents the 'Devices' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Devices", Privileges = "Access Context")]
    public class DevicesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The Devices context demand on the class must be met before this constructor can run.
        /// </summary>
        public DevicesNode()
            : base("Devices")
        {
            // The title reuses the base name literal "Devices".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Devices");
            // Reads the ConfigureManagePrintPrintDevices resource for the description.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ConfigureManagePrintPrintDevices;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataDevice.CONTEXT_NAME;

            // Registers DevicesDataView in the shared form view, passing the negated setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Devices.DevicesDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.QueuesNode"/> class
    /// represents the 'Queues' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Queues", Privileges = "Access Context")]
    public class QueuesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Standard leaf node for the Queues context; only the names and types differ from its
        /// neighbours.
        /// </summary>
        public QueuesNode()
            : base("Queues")
        {
            // "Queues" feeds both the base node and the title.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Queues");
            // The description is the ConfigureQueues resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ConfigureQueues;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataQueue.CONTEXT_NAME;

            // Hosts QueueDataView in DataObjectFormView with the inverted SQL-mode flag.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Queues.QueueDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.UserGroupsNode"/> class
    /// represents the 'User Groups' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:User Groups", Privileges = "Access Context")]
    public class UserGroupsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The scope-pane name "User Groups" matches the context name in the demand, while the data
        /// object used for the tag is DataGroupObject.
        /// </summary>
        public UserGroupsNode()
            : base("User Groups")
        {
            // The title matches the base name literal "User Groups".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("User Groups");
            // Reads the ConfigureManagePrintUserGroups resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ConfigureManagePrintUserGroups;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataGroupObject.CONTEXT_NAME;

            // Pairs the shared form view with GroupDataView from the Groups namespace, passing the
            // negated setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Groups.GroupDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ExportProfilesNode"/> class
    /// represents the 'Export Profiles' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Export Profiles", Privileges = "Access Context")]
    public class ExportProfilesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Demands the Export Profiles context, which ThirdPartyChargingNode below also demands.
        /// </summary>
        public ExportProfilesNode()
            : base("Export Profiles")
        {
            // The title reuses the "Export Profiles" literal.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Export Profiles");
            // Uses the DefineUserData resource; the key name differs from the node name, so look
            // it up by key.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.DefineUserData;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.ExportProfilesObject.CONTEXT_NAME;

            // Registers ExportProfileDataView from the shared ImportExportProfiles namespace, with
            // the negated setting as the flag.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.ImportExportProfiles.ExportProfileDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ImportProfilesNode"/> class
    /// represents the 'Import Profiles' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Import Profiles", Privileges = "Access Context")]
    public class ImportProfilesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Demands the Import Profiles context, which ThirdPartyChargingNode also demands; the two
        /// nodes share that gate.
        /// </summary>
        public ImportProfilesNode()
            : base("Import Profiles")
        {
            // Same literal for the title and the base name.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Import Profiles");
            // Reads the DefineUserAccount resource for the actions pane text.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.DefineUserAccount;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.ImportProfilesObject.CONTEXT_NAME;

            // Registers ImportProfileDataView, the import counterpart from the same namespace as
            // the export view, with the inverted setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.ImportExportProfiles.ImportProfileDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ChargeModelingNode"/> class
    /// represents the 'Charge Modeling' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Charging Models", Privileges = "Access Context")]
    public class ChargeModelingNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The base name is "Charge Modeling", while the demand and the title use "Charging
        /// Models", so the scope-pane name and the title differ.
        /// </summary>
        public ChargeModelingNode()
            : base("Charge Modeling")
        {
            // Uses "Charging Models", matching the context named in the reference-type demand
            // rather than the base name.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Charging Models");
            // Reads the DefineCostCenters resource, and the tag below is built from
            // DataCostCenterObject.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.DefineCostCenters;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataCostCenterObject.CONTEXT_NAME;

            // Hosts CostCenterDataView in DataObjectFormView with the negated
            // DataAccessEnableSQLv10Mode value.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.CostCenters.CostCenterDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ThirdPartyChargingNode"/> class
    /// represents the 'Third Party Charges' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ElteLix.Administrator.Security.LicenseFeaturePermission(SecurityAction.Demand, FeatureDescription = "Third Party Charging", Feature = ElteLix.Administrator.Security.License.FeatureType.TPC)]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Import Profiles", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Export Profiles", Privileges = "Access Context")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Charging Models", Privileges = "Access Context")]
    public class ThirdPartyChargingNode : AdminScopeNode
    {
        /// <summary>
        /// Gated by the third-party charging license feature and by access to three contexts at
        /// once: Import Profiles, Export Profiles and Charging Models. A user missing any one of
        /// them fails the demand, even if they can open each of those nodes separately.
        /// </summary>
        public ThirdPartyChargingNode()
            : base("Third Party Charges")
        {
            // Title and base name share the "Third Party Charges" literal.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Third Party Charges");
            // Reads the ThirdPartyChargingDefinition resource. After setting the tag, this
            // constructor registers no view description, unlike the other nodes here.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ThirdPartyChargingDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataThirdPartyContext.CONTEXT_NAME;
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.DiscountRateSchedulesNode"/> class
    /// represents the 'Discount Rate Schedules' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ElteLix.Administrator.Security.LicenseFeaturePermission(SecurityAction.Demand, FeatureDescription = "Discount Rate Schedules", Feature = ElteLix.Administrator.Security.License.FeatureType.TPDRS)]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Discount Rate Schedules", Privileges = "Access Context")]
    public class DiscountRateSchedulesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The only node whose base name comes from a resource instead of a literal, so its
        /// scope-pane name follows the resource text.
        /// </summary>
        public DiscountRateSchedulesNode()
            : base(Resources.DiscountRateSchedules)
        {
            // Built from the same resource as the base name, so the title and the name cannot
            // drift apart as they can with two separate literals.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon(Resources.DiscountRateSchedules);
            // Uses the unqualified Resources class, which resolves from this namespace, for the
            // description.
            this.ActionsPaneDescriptionText = Resources.DiscountRateScheduleDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataDiscountRate.CONTEXT_NAME;

            // Registers DiscountRateDataView in the shared form view, with the usual negated
            // setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.DiscountRates.DiscountRateDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.BanksNode"/> class
    /// represents the 'Banks' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Banks", Privileges = "Access Context")]
    public class BanksNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Standard leaf node demanding the Banks context.
        /// </summary>
        public BanksNode()
            : base("Banks")
        {
            // "Banks" serves as both the title and the base name.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Banks");
            // Reads the BanksDefinition resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.BanksDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataBank.CONTEXT_NAME;

            // Pairs the shared form view with BankDataView; a true DataAccessEnableSQLv10Mode
            // yields a false argument.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Banks.BankDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.PopupsNode"/> class
    /// represents the 'Context Popups' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Popup Questions", Privileges = "Access Context")]
    public class PopupsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// The scope-pane name is "Context Popups", while the demanded context is "Popup Questions"
        /// and the tag comes from DataPopupQuestion.
        /// </summary>
        public PopupsNode()
            : base("Context Popups")
        {
            // The title repeats "Context Popups".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Context Popups");
            // Reads the description through the unqualified Resources class.
            this.ActionsPaneDescriptionText = Resources.ContextPopupsDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataPopupQuestion.CONTEXT_NAME;

            // Uses AddTaskpadViewDescription instead of AddFormViewDescription and passes no
            // settings flag, so this node is not affected by DataAccessEnableSQLv10Mode. Its
            // result is still stored in a FormViewDescription variable.
            FormViewDescription fv = AddTaskpadViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.QuestionGroups.QuestionDataView)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.ReleaseStationsNode"/> class
    /// represents the 'Release Stations' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType = "Context:Release Stations", Privileges = "Access Context")]
    public class ReleaseStationsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Standard leaf node for the Release Stations context.
        /// </summary>
        public ReleaseStationsNode()
            : base("Release Stations")
        {
            // Title and base name share the same literal.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Release Stations");
            // Uses the ReleaseStationsAllowPrint resource as the description.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.ReleaseStationsAllowPrint;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataReleaseStation.CONTEXT_NAME;

            // Registers ReleaseStationDataView from the EvritroStations namespace, passing the
            // negated setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.EvritroStations.ReleaseStationDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.HolidaysNode"/> class
    /// represents the 'Holidays' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    public class HolidaysNode : AdminLeafScopeNode
    {
        /// <summary>
        /// This class declares only the role and application-name demands, with no reference-type
        /// or license demand, so any user meeting those two can construct it.
        /// </summary>
        public HolidaysNode()
            : base("Holidays")
        {
            // "Holidays" feeds both the base name and the title.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Holidays");
            // Reads the DefineHolidays resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.DefineHolidays;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataHolidayGroup.CONTEXT_NAME;

            // Hosts HolidayGroupDataView, which matches the DataHolidayGroup tag, with the
            // inverted setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Holidays.HolidayGroupDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.EnvironmentsNode"/> class
    /// represents the 'Environments' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    public class EnvironmentsNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Like HolidaysNode, only the role and application-name demands apply to this class.
        /// </summary>
        public EnvironmentsNode()
            : base("Environments")
        {
            // The title reuses the base name "Environments".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Environments");
            // Uses the EnvironmentDefinition resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.EnvironmentDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataEnvironment.CONTEXT_NAME;

            // Pairs DataObjectFormView with EnvironmentDataView and the negated SQL-mode setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Environments.EnvironmentDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.StartupNoticesNode"/> class
    /// represents the 'Uniprint Start-Up Notice' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    public class StartupNoticesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Gated only by the role and application-name demands; the name carries the "Uniprint"
        /// prefix while the class and data object names do not.
        /// </summary>
        public StartupNoticesNode()
            : base("Uniprint Start-Up Notice")
        {
            // The same "Uniprint Start-Up Notice" literal as the base name.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Uniprint Start-Up Notice");
            // Reads the UniprintStartupNoticeDefinition resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.UniprintStartupNoticeDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataStartupNotice.CONTEXT_NAME;

            // Registers StartupNoticeDataView in the shared form view with the negated setting.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.StartupNotices.StartupNoticeDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.SignupGlobalSettingsNode"/> class
    /// represents the 'Self Assign Settings' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    public class SignupGlobalSettingsNode : AdminScopeNode
    {
        /// <summary>
        /// An AdminScopeNode subclass with only the role and application-name demands; its
        /// scope-pane name "Self Assign Settings" differs from the class and data object names.
        /// </summary>
        public SignupGlobalSettingsNode()
            : base("Self Assign Settings")
        {
            // The title uses the same "Self Assign Settings" text.
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Self Assign Settings");
            // Reads the SignupGlobalSettingsDefinition resource.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.SignupGlobalSettingsDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataSignupGlobal.CONTEXT_NAME;

            // The form view type is nested inside SignupGlobalControl, and both names are
            // unqualified, so they resolve from this namespace or the imported ones. The flag is
            // the inverted setting, as elsewhere.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(SignupGlobalControl.SignupGlobalFormView),
                typeof(SignupGlobalControl),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }


    /// <summary>
    /// The <see cref="ElteLix.Administrator.BranchesNode"/> class
    /// represents the 'Branches' node in the scope pane.
    /// </summary>
    [ApplicationRolePermission(SecurityAction.Demand, Role = "Evritro Administrator")]
    [ApplicationNamePermission(SecurityAction.Demand, RequiredName = "Evritro Administrator", BuiltAs = "Evritro Remote")]
    public class BranchesNode : AdminLeafScopeNode
    {
        /// <summary>
        /// Leaf node with only the role and application-name demands, like Holidays and
        /// Environments.
        /// </summary>
        public BranchesNode()
            : base("Branches")
        {
            // Title and base name are both "Branches".
            this.NavigationbarTitle = AdminIcons.ToNavigationbarIcon("Branches");
            // Uses the BranchesDefinition resource for the actions pane.
            this.ActionsPaneDescriptionText = ElteLix.Administrator.Resources.BranchesDefinition;

            // tag
            this.Tag = ContextTagPrefix.CONTEXT_TAG + ElteLix.Administrator.ContextViews.DataObjects.DataBranch.CONTEXT_NAME;

            // Registers BranchDataView in DataObjectFormView; as with the other form
            // registrations, the final argument is true only while DataAccessEnableSQLv10Mode is
            // false.
            FormViewDescription fv = AddFormViewDescription(
                this,
                typeof(ElteLix.Administrator.ContextViews.DataObjectFormView),
                typeof(ElteLix.Administrator.ContextViews.Branches.BranchDataView),
                (Properties.Settings.Default.DataAccessEnableSQLv10Mode == false)
                );
        }
    }
}
