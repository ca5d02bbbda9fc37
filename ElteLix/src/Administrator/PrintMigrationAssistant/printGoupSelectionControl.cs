/*
 * An assistant page where the user names or picks a print group and edits the print queues to
 * migrate. The combo lists enabled print groups by name. Typing or picking writes the group into
 * the shared data object, rebuilds its assistant state and calls UpdateDataBinding, which copies
 * the data object's group and queues back into the combo and the grid and marks errors. The grid
 * is bound to a BindingList whose every change is copied back into the data object, so the two
 * queue lists stay mirrored. Grid events handle driver and server edits, the driver lookup list
 * and cell highlighting, and most handlers run their work through Runner.Run on this control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.PrintGroups;
using System;
using System.Drawing;
using DevExpress.XtraGrid.Views.Editors;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrintDrivers;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Library;
using static ElteLix.Administrator.Resources;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    [ToolboxItem(false)]
    public partial class PrintGoupSelectionControl : AssistantPopupControl
    {
        /// <summary>
        /// The grid's data source, and also the verification context's PrintQueues;
        /// selectedQueuesDataSource_ListChanged copies each change of it into the data object.
        /// </summary>
        private readonly BindingList<QueueObject> selectedQueuesDataSource = new BindingList<QueueObject>();

        private readonly VerificationContext VerificationContext;

        /// <summary>
        /// Made on the first driver edit, added once to the grid's repository and reused after
        /// that; its list is refilled on every edit.
        /// </summary>
        private RepositoryItemLookUpEdit driverLookUpEditItem;

        public PrintGoupSelectionControl()
            : base()
        {
            // Must run first, since every later line uses the controls it creates.
            InitializeComponent();

            VerificationContext = new VerificationContext()
                                      {
                                          PrintQueues = selectedQueuesDataSource
                                      };

            this.driverRepositoryItemComboBox.EditValueChanged += new System.EventHandler(this.driverRepositoryItemComboBox_EditValueChanged);
            this.serverRepositoryItemComboBox.EditValueChanged += new System.EventHandler(this.serverRepositoryItemComboBox_EditValueChanged);


            // Replaces the designer's fixed settings with the user's preferences.
            gridView1.OptionsCustomization.AllowFilter = AppPreferencesCache.Settings.UserInterfaceEnableFiltering;
            gridView1.OptionsHint.ShowFooterHints = AppPreferencesCache.Settings.UserInterfaceGridColumnInformation;


            this.printGroupName.TextChanged += new System.EventHandler(this.printGroupName_TextChanged);
            this.printGroupName.SelectedIndexChanged += new System.EventHandler(this.printGroupName_TextChanged); // a pick from the list sets the print group as typing does (under Mono the pick raises no TextChanged)
            this.selectedQueuesDataSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.selectedQueuesDataSource_ListChanged);

            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gridView1_ShowGridMenu);
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // CustomRowCellEditForEditing swaps in the driver lookup only while a cell is being
            // edited, so displayed cells keep their text editor.
            this.gridView1.CustomRowCellEditForEditing += this.gridView1_CustomRowCellEditForEditing;
            printGroupLabel.Text = Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintGroupLabel);
            gridControl1.DataSource = selectedQueuesDataSource;

            var queueColumn = gridView1.Columns.Add();
            queueColumn.Visible = true; // Columns.Add() makes a hidden column: each is shown, in the order added
            queueColumn.FieldName = GlobalConstants.ASSET_FIELD_NAME;
            queueColumn.Caption = Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintQueueNameFieldColumn);
            // A text editor with HTML drawing for the name cells.
            RepositoryItemTextEdit rit1 = new RepositoryItemTextEdit();
            this.gridControl1.RepositoryItems.Add(rit1);
            rit1.AllowHtmlDraw = true;
            queueColumn.ColumnEdit = rit1;


            var driverColumn = gridView1.Columns.Add();
            driverColumn.Visible = true;
            driverColumn.FieldName = GlobalConstants.PRINT_DRIVER;
            driverColumn.Caption = Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintDriverFieldColumn);
            RepositoryItemTextEdit rit2 = new RepositoryItemTextEdit();
            this.gridControl1.RepositoryItems.Add(rit2);
            rit2.AllowHtmlDraw = true;
            driverColumn.ColumnEdit = rit2;


            var serverColumn = gridView1.Columns.Add();
            serverColumn.Visible = true;
            // The caption is the raw field constant, not a localized string.
            serverColumn.FieldName = GlobalConstants.RESC_HOSTNAME;
            serverColumn.Caption = GlobalConstants.RESC_HOSTNAME;
            // Offers the names the connection enumerates for "ListSpoolerNames" as server choices.
            this.serverRepositoryItemComboBox.Items.AddRange(DBConn.Conectro.Enumerate("ListSpoolerNames"));

            var isSecureRelease = gridView1.Columns.Add();
            isSecureRelease.Visible = true;
            isSecureRelease.FieldName = GlobalConstants.ASSET_IS_SECURE;
            isSecureRelease.Caption = Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintIsSecureReleaseColumn);


            // Only groups in the Enabled state are offered, sorted by name; ToList gives the combo
            // the IList it needs for binding.
            var printGroups = DBConn.Conectro.GetAll(typeof(PrintGroup)).Cast<PrintGroup>();
            this.printGroupName.DataSource = printGroups.Where(pg => IsEnabledPrintGroup(pg))
                                             .OrderBy(pg => pg.Name)
                                             .ToList();
            this.printGroupName.DisplayMember = GlobalConstants.ASSET_FIELD_NAME;
            this.printGroupName.FormattingEnabled = true; // Asset is hidden from binding (not browsable): show it through Format
            this.printGroupName.Format += (s, e) => e.Value = ((PrintGroup)e.ListItem).Asset;
            // Binding a list selects its first item, so clearing the selection leaves no group
            // chosen until the user acts.
            this.printGroupName.SelectedItem = null;

            this.Update += this.AssistantPopupControl_Update;

        }

        private void UpdateDescriptions()
        {
            // Uses the label's localized text as the format argument, not the chosen group's name.
            Runner.Run(this, () =>
            {
                queueDescriptionLabel.Text =
                    string.Format(Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectInformationSentence),
                    printGroupLabel.Text);
            });
        }

        /// <summary>
        /// Pushes the data object into the page: combo selection first, then grid rows, then error
        /// marks.
        /// </summary>
        private void UpdateDataBinding()
        {
            Runner.Run(this, () =>
            {
                if (printGroupName.SelectedItem != configurationAssistantDataObject.PrintGroup) // else the reset re-enters TextChanged and drops the choice
                {
                    printGroupName.SelectedItem = null;
                    printGroupName.SelectedItem = configurationAssistantDataObject.PrintGroup;
                }
                // Snapshot first: Clear raises ListChanged, whose handler replaces the data
                // object's PrintQueues with a copy of the emptied list, so reading it after Clear
                // would give no queues. Each Add then copies the whole list again.
                var queues = configurationAssistantDataObject.PrintQueues.ToList();
                selectedQueuesDataSource.Clear();
                foreach (var queue in queues)
                {
                    selectedQueuesDataSource.Add(queue);
                }

                // Error marks are rebuilt from scratch: the group's first error goes on the combo,
                // and an empty queue list marks the grid.
                dxErrorProvider1.ClearErrors();
                if (configurationAssistantDataObject.PrintGroup != null &&
                    configurationAssistantDataObject.PrintGroup.Errors.Any() == true)
                {
                    dxErrorProvider1.SetError(printGroupName, configurationAssistantDataObject.PrintGroup.Errors.First());
                }

                if (configurationAssistantDataObject.PrintQueues.Any() == false)
                {
                    dxErrorProvider1.SetError(gridControl1, Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintQueuesRequired));
                }

                gridView1.RefreshEditor(true);
            }
            );
        }


        protected override void configurationAssistantDataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a changed PrintGroup rebinds the page; any property change refreshes the
            // description.
            Runner.Run(this, () =>
             {
                 if (e.PropertyName == "PrintGroup")
                 {
                     this.UpdateDataBinding();
                 }

                 this.UpdateDescriptions();
             });
        }

        /// <summary>The assistant's answers; they take the page's print group (none chosen yet) at once, as the overview reads it when the page opens.</summary>
        public override ConfigurationAssistant.ConfigurationAssistantDataObject DataObject
        {
            set
            {
                base.DataObject = value;
                // The base setter stores the object first, so the handler writes the combo's
                // current choice into the new object.
                printGroupName_TextChanged(this, EventArgs.Empty);
            }
        }

        public string PrintGroupName
        {
            get
            {
                return this.printGroupName.Text;
            }
            set
            {
                printGroupName.Text = value;
            }
        }

        public PrintGroup ExistingPrintGroup
        {
            get
            {
                // Null whenever no list item is selected, as right after construction.
                return printGroupName.SelectedItem as PrintGroup;
            }
        }

        public List<QueueObject> SelectedQueues
        {
            get
            {
                return configurationAssistantDataObject.PrintQueues;

            }
            set
            {
                // The passed list is stored, but the rebinding that follows re-adds its queues to
                // the grid list, and the ListChanged handler then replaces PrintQueues with a copy
                // of that list, so later changes to the passed list are not seen.
                Runner.Run(this, () =>
                {
                    configurationAssistantDataObject.PrintQueues = value;
                });
                this.UpdateDataBinding();
            }
        }

        public override bool IsAcceptable
        {
            get
            {
                // False until an assistant state exists, which printGroupName_TextChanged builds
                // only for a non-empty group name; after that the verification context decides.
                return Runner.Run(this, () => this.VerificationContext != null && this.configurationAssistantDataObject.AssistantState != null && VerificationContext.CanContinue(configurationAssistantDataObject.AssistantState));
            }
        }

        private void selectedQueuesDataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            Runner.Run(this, () =>
            {
                // After each change PrintQueues and SelectedQueues hold the same new list,
                // matching the grid.
                configurationAssistantDataObject.PrintQueues = selectedQueuesDataSource.ToList();
                configurationAssistantDataObject.SelectedQueues = configurationAssistantDataObject.PrintQueues;
            });
        }

        void driverRepositoryItemComboBox_EditValueChanged(object sender, EventArgs e)
        {
            Runner.Run(this, () =>
            {
                // This return leaves only the lambda, so UpdateDescriptions and UpdateDataBinding
                // below still run while the page is hidden.
                if (this.Visible == false) // user has not clicked on it yet
                    return;

                var comboBox = sender as LookUpEdit;

                // Commits the edited value to the row only when the sender is a lookup editor and
                // a row is focused.
                if (comboBox != null && gridView1.FocusedRowHandle >= 0)
                {
                    gridView1.CloseEditor();
                }
            });
            this.UpdateDescriptions();
            this.UpdateDataBinding();
        }

        void serverRepositoryItemComboBox_EditValueChanged(object sender, EventArgs e)
        {
            Runner.Run(this, () =>
           {
               var comboBox = sender as ComboBoxEdit;

               if (comboBox != null && gridView1.FocusedRowHandle >= 0)
               {
                   // A server change clears the focused queue's driver, then resets that list item
                   // so the grid redraws it and ends any pending new row, both times using the
                   // focused row handle as the list index.
                   QueueObject qo = (QueueObject)gridView1.GetFocusedRow();
                   qo.Driver = String.Empty;
                   selectedQueuesDataSource.ResetItem(gridView1.FocusedRowHandle);
                   dxErrorProvider1.ClearErrors();
                   selectedQueuesDataSource.EndNew(gridView1.FocusedRowHandle);
                   gridView1.RefreshEditor(false);
               }
           });
        }

        /// <summary>
        /// Gives the driver cell a lookup of driver names each time editing starts.
        /// </summary>
        private void gridView1_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            Runner.Run(this, () =>
                {
                    var qo = e.Row as QueueObject;
                    string queueName = qo == null ? string.Empty : qo.Asset;
                    if (e.Column.FieldName == GlobalConstants.PRINT_DRIVER)
                    {
                        RepositoryItemLookUpEdit rit = driverLookUpEditItem;
                        if (rit == null)
                        {
                            rit = new RepositoryItemLookUpEdit();
                            this.gridControl1.RepositoryItems.Add(rit);
                            driverLookUpEditItem = rit;
                        }

                        Driver driver =
                            (Driver)
                            DBConn.Conectro.GetById(typeof (Driver), DBConn.Conectro.SystemAdministration,
                                                    new List<string>() {GlobalConstants.ASSET_ID}, qo.DriverID);


                        List<String> driversName = new List<string>();
                        // The localized "no print driver" entry is always the first choice.
                        driversName.Add(Localizer.GetString(TranslationStringsAddNewDevices.StringsNoPrintDriver));
                        DriversMigrationMaping drivers;
                        // The system record supplies the legacy and new versions that select the
                        // driver mapping.
                        var system = (ElteLix.Administrator.ContextViews.Systems.System) DBConn.Conectro.GetById(typeof (ElteLix.Administrator.ContextViews.Systems.System), DBConn.Conectro.SystemAdministration);

                        // Versions that do not parse become 0.0 through parseString.
                        drivers = new DriversMigrationMaping(
                              parseString(system.LegacyVersion),
                              parseString(system.NewVersion));


                        foreach (Driver vendorPrintDriver in DBConn.Conectro.GetAll(typeof(Driver)))
                        {
                            // Adds enabled drivers whose name appears in the mapping's old driver
                            // list, ignoring case, so "Driver A" matches "driver a".
                            if ((vendorPrintDriver.State == AssetState.Enabled) && drivers.OldDriverList.Contains(vendorPrintDriver.DriverName,StringComparer.OrdinalIgnoreCase))
                            {
                                driversName.Add(vendorPrintDriver.DriverName);
                            }
                        }


                        // The list is rebuilt at each edit start, so driver states changed since
                        // the last edit are seen.
                        rit.DataSource = driversName;


                        rit.NullValuePrompt = "Print Driver Name";

                        // Only the driver column gets the lookup; the other columns keep their own
                        // editors.
                        e.RepositoryItem = rit;
                    }
                });
        }

        //For highlight Queuename if it is renamed
        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            Runner.Run(this, () =>
                {
                    QueueObject focusedQueueObject =
                        gridView1.GetRow(e.RowHandle) as QueueObject;

                    // A queue whose name differs from OriginalQueueName is shown bold; a queue
                    // from the add button starts with both empty, so it stays plain until it is
                    // named.
                    if (e.Column.FieldName == GlobalConstants.ASSET_FIELD_NAME
                        && focusedQueueObject != null &&
                        (focusedQueueObject.OriginalQueueName != focusedQueueObject.Asset))
                    {
                        e.Appearance.FontStyleDelta = FontStyle.Bold;
                    }
                });
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            Runner.Run(this, () =>
                {
                    var qo = gridView1.GetRow(e.RowHandle) as QueueObject;
                    if (e.Column.FieldName == GlobalConstants.PRINT_DRIVER)
                    {
                        // A driver equal to the localized "no print driver" text is drawn gray and
                        // italic; a renamed queue's name is drawn crimson, on top of the bold set
                        // by gridView1_RowCellStyle.
                        if (qo != null && qo.Driver != null &&
                            qo.Driver.Equals(Localizer.GetString(TranslationStringsAddNewDevices.StringsNoPrintDriver)))
                        {

                            e.Appearance.ForeColor = Color.Gray;
                            e.Appearance.FontStyleDelta = FontStyle.Italic;
                        }
                    }
                    else if (e.Column.FieldName == GlobalConstants.ASSET_FIELD_NAME)
                    {
                        if (qo != null && qo.OriginalQueueName != qo.Asset)
                        {
                            e.Appearance.ForeColor = Color.Crimson;
                        }
                    }

                });
        }

        private void gridView1_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            Runner.Run(this, () =>
                {
                    // On a column header menu, the column tagged on the item captioned like the
                    // secure release column is hidden, and every sort item is removed.
                    if (e.MenuType == GridMenuType.Column)
                    {
                        GridColumn gc = e.Menu.Items
                                            .Cast<DevExpress.Utils.Menu.DXMenuItem>()
                                            .Where(mi => mi.Caption == Localizer.GetString(TranslationStringsAssistants.PrintGroupSelectPrintIsSecureReleaseColumn)).Select(mi => mi.Tag).FirstOrDefault()
                                            as
                                        GridColumn
                                        ;

                        if (gc != null)
                        {
                            gc.Visible = false;
                        }
                        // ToList copies the matches first, so items can be removed without
                        // changing the collection being read.
                        foreach (var col in e.Menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Where(mi => mi.GetType() == typeof(DevExpress.XtraGrid.Menu.DXSortMenuItem)).ToList())
                        {
                            e.Menu.Items.Remove(col);
                        }
                    }
                });
        }

        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            Runner.Run(this, () =>
            {
                if (gridView1.FocusedColumn.FieldName == GlobalConstants.PRINT_DRIVER)
                {
                    QueueObject queueObject = (QueueObject)gridView1.GetFocusedRow();
                    // The driver cell opens for editing only when the row's Driver equals
                    // DriverType.LEGACY; any other value cancels the editor.
                    e.Cancel = queueObject.Driver != DriverType.LEGACY;
                }
            });
        }

        private void printGroupName_TextChanged(object sender, EventArgs e)
        {
            Runner.Run(this, () =>
            {
                // A picked group is used as it is; a typed name with no picked item makes a new
                // PrintGroup holding that name, a new object on each change of text.
                if (ExistingPrintGroup != null)
                {
                    // Returning here stops a loop: UpdateDataBinding sets SelectedItem, which
                    // raises this handler again with the same group.
                    if (ExistingPrintGroup == configurationAssistantDataObject.PrintGroup)
                        return;
                    configurationAssistantDataObject.PrintGroup = ExistingPrintGroup;
                    UpdateDataBinding();
                }
                else
                {
                    configurationAssistantDataObject.PrintGroup = new PrintGroup { Asset = PrintGroupName };
                }
                configurationAssistantDataObject.ExistingPrintGroup = configurationAssistantDataObject.PrintGroup;
                configurationAssistantDataObject.PrintGroupName = PrintGroupName;

                configurationAssistantDataObject.PrintGroup.Validate();

                // An empty name builds no assistant state and marks the run as not successful.
                if (this.PrintGroupName != string.Empty)
                {
                    try
                    {
                        // The state is built from the whole data object, so it sees the group and
                        // name set just above; if building fails, the error is logged and the
                        // previous state is kept.
                        this.configurationAssistantDataObject.AssistantState = new PrintGroupAssistantState(this.configurationAssistantDataObject);
                    }
                    catch (Exception exp)
                    {
                        Log.Error(MethodInfo.GetCurrentMethod(), exp);
                    }
                    UpdateDataBinding();
                }
                else
                    this.configurationAssistantDataObject.wasRunSuccessfully = false;
            });
        }

        /// <summary>Shows the page's panels again (a click on the print group label).</summary>
        private void ShowPanels(object sender, EventArgs e)
        {
            // Makes each direct child visible again, whatever hid it.
            foreach (Control control in Controls)
                control.Visible = true;
        }

        private void addQueueButton_Click(object sender, EventArgs e)
        {
            // Updates before the check and again at the end, so the page is current both for the
            // test and after the new row.
            this.AssistantPopupControl_Update(this, null);

            bool canAddQueue = Runner.Run(this, () =>
            {
                // Names that are blank or only whitespace are refused, as are states the
                // verification context rejects when it is called with true.
                if ((string.IsNullOrWhiteSpace(printGroupName.Text)) || (!VerificationContext.CanContinue(configurationAssistantDataObject.AssistantState, true)))
                {
                    MessageHandler mh = new MessageHandler();
                    mh.ShowMessage("Can't add new queue if Print group is not selected.");
                    return false;
                }
                return true;
            });
            if (!canAddQueue)
                return;
            Runner.Run(this, () =>
                {
                    
                    // A blank, enabled, non-secure queue with empty name and original name goes
                    // into the data object first, then into the grid list.
                    configurationAssistantDataObject.PrintQueues.Add(
                        new QueueObject()
                            {
                                PageCount = 0,
                                Asset="",
                                OriginalQueueName = "",
                                IsSecure = false,
                                State = AssetState.Enabled,
                                IsValidState = true
                            });
                    selectedQueuesDataSource.Add(configurationAssistantDataObject.PrintQueues.Last()); // the grid lists the queue added (and its list hands the queues back)
                    gridView1.RefreshEditor(false);
                    // Clearing the selection and refreshing the data source make the grid show the
                    // new row before focus moves to it.
                    gridView1.ClearSelection();
                    gridControl1.RefreshDataSource();
                    // Row handles count from 0, so Count - 1 is the row just added.
                    gridView1.FocusedRowHandle = selectedQueuesDataSource.Count-1;//For highlighting last added row

                });
            this.AssistantPopupControl_Update(this, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components is the designer's container, which owns dxErrorProvider1.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool IsEnabledPrintGroup(PrintGroup pg)
        {
            return pg.State == AssetState.Enabled;
        }

        /// <summary>The version a system setting holds, else 0.0.</summary>
        private static System.Version parseString(string version)
        {
            System.Version result;
            // For example "3.1" gives 3.1, while null or "abc" gives 0.0.
            return System.Version.TryParse(version, out result) ? result : new System.Version(0, 0);
        }
    }
}
