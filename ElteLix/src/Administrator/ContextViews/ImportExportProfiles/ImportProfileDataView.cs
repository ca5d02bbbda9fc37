/*
 * Grid view for import profiles that can also run a profile through an external tool. Construction
 * registers the template row properties, adds the run action to the toolbar and ends with one run.
 * A run is started by the action or by changing certain properties. For each active unit it builds
 * a key=value settings dictionary, fills in the source and status-log paths, and hands the
 * dictionary to a progress dialog. The dialog runs on a thread-pool thread, and results reach the
 * form through Invoke. InsertRecord seeds a new profile with every import unit and the default
 * unit's details.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using Microsoft.ManagementConsole.Advanced;
    using ElteLix.Administrator;
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Administrator.ContextViews.DirectionalMessaging;
    using ElteLix.Administrator.ContextViews.Printers;
    using ElteLix.Administrator.ContextViews.Progress;
    using ElteLix.Administrator.ContextViews.UITypeEditors;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Administrator.ToolLauncher;
    using ElteLix.Library.Utility;
    using ElteLix.Uniprint.BaseComClient;
    using ElteLix.Uniprint.Database;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management.Instrumentation;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    internal partial class ImportProfileDataView : DataObjectView
    {
        /// <summary>
        /// Backing field for RunProfileAction; null until that property is first read.
        /// </summary>
        private ContextViewMenuItem _RunProfileAction;

        /// <summary>
        /// InitializeComponent ends with a run, so it is called after InitializeControls.
        /// </summary>
        public ImportProfileDataView() : base(typeof(ImportProfile))
        {
            this.InitializeControls();
            this.InitializeComponent();
        }

        /// <summary>
        /// property1 only carries the NullEditor setting for the four template row properties built
        /// from it and is never added itself. property2 binds Name to the DisplayText property of
        /// ProgressToolMessageBox. The header row and Name are registered but left out of
        /// DisplayProperties, so they are not shown. The method ends by running the profile once
        /// with Incremental as the sender.
        /// </summary>
        private void InitializeComponent()
        {
            DataObjectCustomProperty property1 = new DataObjectCustomProperty();
            property1.EditorType = typeof(NullEditor);
            DataObjectCustomProperty property2 = new DataObjectCustomProperty();
            property2.PropertyName = "Name";
            property2.PropertyDescriptor = typeof(ProgressToolMessageBox).GetProperty("DisplayText");
            DataObjectCustomProperty property = new DataObjectCustomProperty(property1);
            property.PropertyName = "GeneralDetailTemplateHeaderRow";
            property.WriteMode = true;
            property.MergeDataTypesSupported = false;
            DataObjectCustomProperty property3 = new DataObjectCustomProperty(property1);
            property3.PropertyName = "GeneralDetailTemplateSitesRow";
            property3.WriteMode = true;
            property3.MergeDataTypesSupported = false;
            DataObjectCustomProperty property4 = new DataObjectCustomProperty(property1);
            property4.PropertyName = "GeneralDetailTemplateGroupCategoriesRow";
            property4.WriteMode = true;
            property4.MergeDataTypesSupported = false;
            DataObjectCustomProperty property5 = new DataObjectCustomProperty(property1);
            property5.PropertyName = "GeneralDetailTemplateRatesRow";
            property5.WriteMode = true;
            property5.MergeDataTypesSupported = false;
            base.CustomProperties.Add(property);
            base.CustomProperties.Add(property3);
            base.CustomProperties.Add(property4);
            base.CustomProperties.Add(property5);
            base.CustomProperties.Add(property2);
            this.customActionToolbar1.AddItems(new MenuItem[] { this.RunProfileAction });
            base.DisplayProperties = new DataObjectCustomProperty[] { this.Incremental, this.OverwriteRates, this.ChargingModel, this.GeneralDetailTemplateSitesRow, this.GeneralDetailTemplateGroupCategoriesRow, this.GeneralDetailTemplateRatesRow, this.Units };
            this.OnRunProfile(this.Incremental, new EventArgs());
        }

        private ContextViewMenuItem RunProfileAction
        {
            get
            {
                // Created on first read, with its text, description, edit icon, OnRunProfile as
                // the handler and its fixed identifiers.
                return (this._RunProfileAction ?? (this._RunProfileAction = new ContextViewMenuItem(SR.GetString("ImportProfile.RunProfile.DisplayName"), SR.GetString("ImportProfile.RunProfile.Description"), ContentUtils.GetMenuEditImage(), new EventHandler(this.OnRunProfile), "ProfileImport", new string[] { "Import", "Import Profile" })));
            }
            set
            {
                this._RunProfileAction = value;
            }
        }

        public override void AddActions()
        {
            base.AddActions();
            // The run action is added only when the context view is not IsRememberMe, and it is
            // filed under the resource type of ImportProfileCreate.
            if (!base.ContextView.IsRememberMe)
            {
                base.AddAction(this.RunProfileAction, StringResourceManager.GetStringResourceType(typeof(ImportProfileCreate), false, false), false, false);
            }
        }

        public override void UpdateActions()
        {
            base.UpdateActions();
        }

        /// <summary>
        /// Picks the charging model whose name sorts first; First throws if ChargingModels is
        /// empty. One ImportUnit is added per import unit from the database. The Unit.Default
        /// indexer returns null when that unit is missing, so the database list must include the
        /// default unit. The default unit then gets a fresh general detail and one per-category
        /// detail for each category.
        /// </summary>
        public override void InsertRecord(object item, EventArgs args)
        {
            ImportProfileCreate create = new ImportProfileCreate();
            create.ChargingModel = (from c in this.ChargingModels.Cast<ChargingModel>() orderby c.Name select c).First<ChargingModel>();
            create.Units = new ImportUnitCollection();
            foreach (Unit unit in Unit.GetUnits(this.dbClient, BaseProfile.BaseProfileType.Import))
            {
                create.Units.Add(new ImportUnit(unit));
            }
            ImportUnit unit2 = create.Units[Unit.Default];
            unit2.GeneralDetail = new ProfileDetail(Unit.Default);
            foreach (Category category in Category.GetCategories(this.dbClient))
            {
                unit2.PerCategoryDetails.Add(new ProfilePerCategory(category, BaseProfile.BaseProfileType.Import));
            }
            base.Insert(create);
        }

        public override void Initialize(Microsoft.ManagementConsole.FormView parentSelectionFormView)
        {
            // Only a PrintersDataView parent shares its charging model list. Load and select then
            // use the same privilege id. Any other parent leaves ChargingModels as it was, and
            // base initialization runs after either case.
            PrintersDataView parentDataView = parentSelectionFormView as PrintersDataView;
            if (parentDataView != null)
            {
                this.ChargingModels = parentDataView.ChargingModels;
                if (this.ChargingModels != null)
                {
                    this.ChargingModels.LoadPrivilegeID = new LoadPrivilegeID("Import Profiles", "CHARGINGMODEL_LIST");
                    this.ChargingModels.SelectPrivilegeID = this.ChargingModels.LoadPrivilegeID;
                }
            }
            base.Initialize(parentSelectionFormView);
        }

        /// <summary>
        /// A change to Incremental, OverwriteRates, ChargingModel or the sites row starts a new run
        /// with the changed property as the sender; OnRunProfile compares the sender to tell what
        /// changed. A charging model change in update state also makes every unit recompute which
        /// properties it shows.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            DataObjectCustomProperty changedItem = e.ChangedItem.Tag as DataObjectCustomProperty;
            if (changedItem != null)
            {
                if (((changedItem.Value == base.Incremental) || (changedItem.Value == base.OverwriteRates)) || ((changedItem.Value == base.ChargingModel) || (changedItem.Value == base.GeneralDetailTemplateSitesRow)))
                {
                    this.OnRunProfile(changedItem.Value, new EventArgs());
                }
                if ((changedItem.Value == base.ChargingModel) && (base.GetManager().DataState == DataObjectManagerDataState.Update))
                {
                    foreach (ImportUnit unit in base.Units)
                    {
                        unit.UpdatePropertyVisibilities();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses at most one unit to expand. If exactly one unit is active, it is that unit;
        /// otherwise it is the active default unit. For example, with A and Default active it picks
        /// Default, with only A active it picks A, and with none active nothing is expanded.
        /// </summary>
        private void ExpandActiveUnits()
        {
            ImportUnit unit;
            IEnumerable<ImportUnit> source = base.ImportProfile.Units.Where<ImportUnit>(delegate (ImportUnit u) {
                return u.IsActive;
            });
            if (source.Count<ImportUnit>() == 1)
            {
                unit = source.FirstOrDefault<ImportUnit>();
            }
            else
            {
                unit = source.SingleOrDefault<ImportUnit>(delegate (ImportUnit u) {
                    return u.Unit == Unit.Default;
                });
            }
            if (unit != null)
            {
                // Wraps the single path, made of the unit's text, that is then handed to the
                // profile view's expanded state.
                Dictionary<string, IList<string[]>> dictionary = new Dictionary<string, IList<string[]>> {
                    { 
                        "Units",
                        new List<string[]> { new string[] { unit.Unit.ToString() } }
                    }
                };
                (base.GetManager().GetDataObjectView(typeof(ImportProfile)) as IExpandedStateRetainable).SetExpandedPaths(dictionary["Units"]);
            }
        }

        /// <summary>
        /// For a Flex charging model nothing runs: a notice is shown and the result box names the
        /// model. Otherwise each active unit gets its own settings dictionary and its own
        /// background run.
        /// </summary>
        private void OnRunProfile(object sender, EventArgs e)
        {
            if (TypeChargingModel.Flex == ((this.ChargingModels.SelectedItem == null) ? default(TypeChargingModel) : this.ChargingModels.SelectedItem.TypeChargingModel))
            {
                StringResourceMessageBox.Show(base.ContextView.ContainerHost.FormView, "ImportProfile.RunProfile.NotSupportedNotificationForFlexProject.Text", "ImportProfile.RunProfile.NotSupportedNotificationForFlexProject.Caption", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                // The sender is reused here only to carry the model name into the error text.
                sender = this.ChargingModels.SelectedItem.Name;
                this.ProfileResult.Text = SR.GetString("ImportProfile.RunProfile.NotSupportedError", new object[] { sender });
            }
            else
            {
                string s = "";
                // A run started by Incremental or OverwriteRates is test-only, and that flag goes
                // into the TestOnly key of every unit's settings.
                bool testOnly = (sender == base.Incremental) || (sender == base.OverwriteRates);
                this.ExpandActiveUnits();
                foreach (ImportUnit unit in base.ImportProfile.Units)
                {
                    if (unit.IsActive)
                    {
                        // Starts from the unit's own ini text, using '=' as the separator, then
                        // overrides or adds keys below.
                        Dictionary<string, string> dictionary = unit.GetIniString().ToDictionary('=');
                        dictionary["TestOnly"] = testOnly.ToString(CultureInfo.InvariantCulture);
                        string unitIniString = unit.Unit.GetIniString();
                        // The unit's ini text is parsed into its IniParser first, because the
                        // configuration folder, status-log tables and section lookups below read
                        // from that parser.
                        unit.IniParser.ParseIniString(unitIniString);
                        dictionary["AdminConfigurationFolder"] = unit.IniParser["AdminConfigurationFolder", "Path"];
                        // Applies to the last unit only when the run was started with the unit
                        // collection as the sender.
                        if ((unit == base.ImportProfile.Units[base.ImportProfile.Units.Count - 1]) && (sender == base.ImportProfile.Units))
                        {
                            dictionary["GenerateExportXmlFile"] = "1";
                        }
                        // RegistrySource must be present, since the indexer throws
                        // KeyNotFoundException without it. "1" points the tool at the local dump
                        // file, "2" at the dump on RegistrySourceHost, and any other value deletes
                        // a leftover local dump file.
                        string dumpFilePath = Path.GetFullPath(Unit.DumpDirectory + @"\PPA_Import.txt");
                        switch (dictionary["RegistrySource"])
                        {
                            case "1":
                                dictionary["RegistrySourceFile"] = dumpFilePath;
                                break;

                            case "2":
                                // Built from RegistrySourceHost, so that key must also be present
                                // when the source is "2".
                                dictionary["RegistrySourceFile"] = "https://" + dictionary["RegistrySourceHost"] + @":443\Dump\PPA_Import.txt";
                                break;

                            default:
                                if (File.Exists(dumpFilePath))
                                {
                                    File.Delete(dumpFilePath);
                                }
                                break;
                        }
                        foreach (PerCategoryDetail detail in unit.PerCategoryDetails)
                        {
                            string statusLogPath;
                            // Runs only when this detail's DataCollectionType started the run and
                            // its value is 2. Then, for each retrieval id listed under the current
                            // RegistrySource, it finds the matching section and records the
                            // collection type and the status-log file.
                            if ((sender == detail.DataCollectionType) && (detail.DataCollectionType.Value == 2))
                            {
                                Dictionary<string, Dictionary<int, string>> statusLogSubFolderIdList = unit.IniParser.StatusLogSubFolderIdList;
                                foreach (int retrievalId in statusLogSubFolderIdList[dictionary["RegistrySource"]].Keys)
                                {
                                    string retrievalName;
                                    // Ids 1, 2 and 3 map to the names Files, Attributes and
                                    // Lookups; any other id gets an empty name.
                                    switch (retrievalId)
                                    {
                                        case 1:
                                            retrievalName = "Files";
                                            break;

                                        case 2:
                                            retrievalName = "Attributes";
                                            break;

                                        case 3:
                                            retrievalName = "Lookups";
                                            break;

                                        default:
                                            retrievalName = "";
                                            break;
                                    }
                                    // Stays empty when no candidate section holds the name, which
                                    // gives a key such as "CollectionType_2." with nothing after
                                    // the dot. A match on section S gives "CollectionType_2.S".
                                    string sectionKey = "";
                                    foreach (KeyValuePair<string, string> pair in unit.IniParser.StatusLogPathKeyByRetrievalId[retrievalId])
                                    {
                                        if (unit.IniParser[pair.Key, pair.Value] == retrievalName)
                                        {
                                            sectionKey = pair.Key;
                                            break;
                                        }
                                    }
                                    dictionary[string.Format("CollectionType_{0}.{1}", retrievalId, sectionKey)] = detail.DataCollectionType.Value.ToString(CultureInfo.InvariantCulture);
                                    // The base path sits under the admin configuration folder and
                                    // is named after the category. For example, folder F and
                                    // category C give F\ImportLibrary\StatusLog\C; retrieval ids
                                    // 1, 2 and 3 then add .txt, .csv and #.xml.
                                    statusLogPath = string.Format(@"{0}\ImportLibrary\StatusLog\{1}", unit.IniParser["AdminConfigurationFolder", "Path"], detail.Category.Name);
                                    switch (retrievalId)
                                    {
                                        case 1:
                                            dictionary[string.Format("StatusLogSource_1", new object[0])] = statusLogPath + ".txt";
                                            break;

                                        case 2:
                                            dictionary[string.Format("StatusLogSource_2", new object[0])] = statusLogPath + ".csv";
                                            break;

                                        case 3:
                                            dictionary[string.Format("StatusLogSource_3", new object[0])] = statusLogPath + "#.xml";
                                            break;
                                    }
                                }
                            }
                            // Recomputed for every detail. It is "1" only for the last unit in a
                            // test-only run whose individually updated properties for this view
                            // mention Units; otherwise it is "0".
                            if (((unit == base.ImportProfile.Units[base.ImportProfile.Units.Count - 1]) && testOnly) && ((base.ImportProfile.GetIndividualUpdatedProperties(sender)[this] != null) && base.ImportProfile.GetIndividualUpdatedProperties(sender)[this].ToString().Contains("Units")))
                            {
                                dictionary["GenerateExportXmlFile"] = "1";
                            }
                            else
                            {
                                dictionary["GenerateExportXmlFile"] = "0";
                            }
                        }
                        System.Management.Instrumentation.PropertyCollection propertyCollection = dictionary.ToPropertyCollection();
                        // The third argument is 2 when the selected model is Fixed and 1
                        // otherwise; the model name is passed only when a model is selected.
                        ProgressToolMessageBox messageBox = new ProgressToolMessageBox(propertyCollection, "UnitProfile", ((this.ChargingModels.SelectedItem != null) && (this.ChargingModels.SelectedItem.TypeChargingModel == TypeChargingModel.Fixed)) ? 2 : 1, (this.ChargingModels.SelectedItem == null) ? null : this.ChargingModels.SelectedItem.Name);
                        // These defaults stay if the background run fails, so -1 is what
                        // ConfirmAllPendingFormActions receives then.
                        int toolExitCode = -1;
                        string dumpFilename = "";
                        string profileResult = "";
                        string dumpedData = "";
                        this.ProfileResult.Text = "";
                        this.DumpedData.Text = "";
                        WaitDialog waitDialog = new WaitDialog(base.ContextView.ContainerHost.FormView, messageBox);
                        // Runs on a pool thread with the form view passed as state, and UI updates
                        // go through view.Invoke. The calls after the wait dialog run only once
                        // its Invoke returns.
                        ThreadPool.QueueUserWorkItem(delegate (object stateObject) {
                            Microsoft.ManagementConsole.FormView view = (Microsoft.ManagementConsole.FormView) stateObject;
                            view.Invoke(waitDialog.ShowDialogDelegate);
                            if (waitDialog.LastBackgroundException == null)
                            {
                                ToolExitCode exitCode = messageBox.ExitCode;
                                toolExitCode = exitCode.ToolExitCode;
                                dumpFilename = exitCode.DumpedDataFilename;
                                profileResult = exitCode.ResultMessage;
                                dumpedData = exitCode.GUIDumpedData;
                            }
                            else
                            {
                                object lastBackgroundException = waitDialog.LastBackgroundException;
                                // A web error is reported by its message only; any other exception
                                // is reported by its full ToString text.
                                if (lastBackgroundException is WebException)
                                {
                                    lastBackgroundException = ((WebException) lastBackgroundException).Message;
                                }
                                StringResourceMessageBox.Show(base.ContextView.ContainerHost.FormView, "Progress.ErrorDialog.Exception.Text", "Progress.ActiveTestDialog.Caption", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, new object[] { lastBackgroundException.ToString() });
                            }
                            // The result and dumped data are appended only when the message box
                            // has an exit code.
                            view.Invoke(new Action(() => { if (messageBox.ExitCode != null) { this.ProfileResult.AppendText(messageBox.ExitCode.ResultMessage); this.DumpedData.AppendText(messageBox.ExitCode.GUIDumpedData); } }));
                            // Pending form actions are confirmed with the tool's exit code, or -1
                            // after a failure, and the view then scrolls to the bottom.
                            view.Invoke(new Action<int>(view.ConfirmAllPendingFormActions), new object[] { toolExitCode });
                            view.Invoke(new Action(this.ScrollToBottom), new object[0]);
                        }, base.ContextView.ContainerHost.FormView);
                    }
                }
            }
        }
    }
}
