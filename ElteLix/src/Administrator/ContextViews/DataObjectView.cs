using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Security;
using System.Threading;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Provides a base class for an XmlDetailView comprised of a Xml control and the Xml DataGrid.
    /// </summary>
    public partial class DataObjectView : DataObjectViewBase
    {
        public delegate void RefreshDetailViewDelegate();
        private delegate void UpdateDetailViewDelegate(List<DataObject> selectedObjects);

        List<Object> objectsChanged;
        private bool saving;
        private System.ComponentModel.IContainer components;
        protected PropertyGrid propertyGrid1;

        public DataObjectView()
        {
            InitializeComponent();
            objectsChanged = new List<object>();
        }

        public DataObjectView(Type typeOfDataObject)
            : base(typeOfDataObject)
        {
            InitializeComponent();
            GridItemExpansionState = new PropertyGridItemExpansionState();
            objectsChanged = new List<object>();
            // a cell edit is saved as a pane edit is, and the pane shows the row's new values too
            dataObjectGrid1.GridView.CellValueChanged += (sender, e) =>
            {
                PropertyChanged(dataObjectGrid1.GridView.GetRow(e.RowHandle), new PropertyChangedEventArgs(e.Column.FieldName));
                propertyGrid1.Refresh();
            };
        }

        /// <summary>
        /// Updates the property grid detail to reflect the current selection.
        /// </summary>
        public override void RefreshDetailView()
        {
            DataObject dataObject = dataObjectGrid1.GridView.GetSelectedRecord<DataObject>();
            propertyGrid1.SelectedObject = (dataObject == null || LoggedInUser.ReadOnlyUser) ? null : dataObject;
        }

        /// <summary>
        /// Allows the caller to remove object selections that are not appropriate for editing.
        /// </summary>
        protected virtual List<DataObject> RationalizeSelectedObjects(List<DataObject> selectedObjects)
        {
            return selectedObjects;
        }

        protected void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            object itemModified = sender;

            switch (itemModified.GetType().Name)
            {
                case TokenStrings.SystemConfigStore:
                    {
                        SystemConfigStore scs = (SystemConfigStore)itemModified;

                        if (scs != null && e.PropertyName == MenuTokenStrings.JobAdmin_MaxJobSizeForArchiving ||
                                            e.PropertyName == MenuTokenStrings.JobAdmin_OversizeJobAction ||
                                            e.PropertyName == MenuTokenStrings.JobAdmin_OldJobAction ||
                                            e.PropertyName == MenuTokenStrings.JobAdmin_SaveOldJobs ||
                                            e.PropertyName == MenuTokenStrings.JobAdmin_OldJobHoldingPeriod)
                        {
                            scs.SaveChanges(e.PropertyName);
                        }
                        else
                        {
                            scs.SaveChanges();
                        }
                    }
                    break;
                default:
                    {
                        DataObject dataObject = itemModified as DataObject;
                        // the refresh below sets the object's properties again: those changes are not edits
                        if (dataObject != null && !saving)
                        {
                            saving = true;
                            try
                            {
                                DataObjectGrid.dataObjectAction(dataObjectGrid1.List, DatabaseAction.Update, AdminGlobal.DBClient, dataObjectGrid1.GetWhereFilter(), dataObject);
                                // read the saved row back (its new time stamp), so that the next edit is not taken for a stale one
                                DataObjectGrid.dataObjectAction(dataObjectGrid1.List, DatabaseAction.Refresh, AdminGlobal.DBClient, dataObjectGrid1.GetWhereFilter(), dataObject);
                                // the grid shows the stored values too, also of an object whose setters report no change
                                dataObjectGrid1.GridView.RefreshRow(dataObjectGrid1.GridView.FocusedRowHandle);
                                // and so does the pane's edited cell, which Mono's pane leaves as it was when the value read back is not the one it set
                                propertyGrid1.RefreshValues();
                            }
                            catch (Exception ex)
                            {
                                // a refused save is shown as the views show their errors, the object shows its stored row
                                // again (so the pane's second report of the same edit saves nothing new), the console goes on
                                MessageBox.Show(this, ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                try
                                {
                                    DataObjectGrid.dataObjectAction(dataObjectGrid1.List, DatabaseAction.Refresh, AdminGlobal.DBClient, dataObjectGrid1.GetWhereFilter(), dataObject);
                                    dataObjectGrid1.GridView.RefreshRow(dataObjectGrid1.GridView.FocusedRowHandle);
                                }
                                catch (Exception refreshError)
                                {
                                    ExceptionManager.HandleException(refreshError);
                                }
                            }
                            finally
                            {
                                saving = false;
                            }
                        }
                        break;
                    }
            }

            if (!objectsChanged.Contains(sender))
                objectsChanged.Add(sender);
        }

        protected void ListenForObjectChanges(object o)
        {
            System.ComponentModel.INotifyPropertyChanged inotify = o as System.ComponentModel.INotifyPropertyChanged;
            if (inotify != null)
                inotify.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PropertyChanged);
        }

        protected void StopListeningForObjectChanges(object o)
        {
            System.ComponentModel.INotifyPropertyChanged inotify = o as System.ComponentModel.INotifyPropertyChanged;

            if (inotify != null)
            {
                inotify.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(PropertyChanged);
            }
        }

        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateDetailViewDelegate(UpdateDetailView), selectedObjects);
                return;
            }

            selectedObjects = RationalizeSelectedObjects(selectedObjects);

            if (selectedObjects != null && selectedObjects.Count == 1)
            {
                StopListeningForObjectChanges(propertyGrid1.SelectedObject);
                ListenForObjectChanges(selectedObjects[0]);
                propertyGrid1.SelectedObject = LoggedInUser.ReadOnlyUser ? null : selectedObjects[0];
                return;
            }

            this.RefreshDetailView();
        }

        protected bool DeleteSelectedObjects(bool refresh)
        {
            if (FlatDialog.DoOkCancel(String.Format(Presentation.DataObjectDeleteSureDialogText, dataObjectGrid1.GridView.GetSelectedRecords().Count)) == DialogResult.OK)
            {
                object[] selectedObjects = dataObjectGrid1.GridView.GetSelectedRecords().ToArray();
                selectedObjects = RationalizeSelectedObjectsForDeletion(selectedObjects);

                int totalDeletes = 0;

                if (selectedObjects != null)
                {
                    totalDeletes = selectedObjects.Length;

                    foreach (DataObject o in selectedObjects)
                    {
                        o.Delete();
                    }
                }

                if (refresh)
                    LoggedInUser.XmlMenu.RefreshView(MenuTokenStrings.Delete, MenuNodeChoice.ParentNode, MenuPaneOption.Upate);

                return selectedObjects != null && totalDeletes == selectedObjects.Length;
            }

            return false;
        }

        protected override bool DeleteSelectedObjects()
        {
            // return true if we delete something so we can destroy the object
            return DeleteSelectedObjects(true);
        }

        protected override bool DeleteSelectedObjectsAsks
        {
            get { return true; }
        }

        /// <summary>
        /// Allows the caller to remove selected object selections that are not appropriate for deleting.
        /// </summary>
        protected virtual object[] RationalizeSelectedObjectsForDeletion(object[] selectedObjects)
        {
            return selectedObjects;
        }

        private PropertyGridItemExpansionState GridItemExpansionState { get; set; }

        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (ThreadJumping.Verify())
            {
                this.PropertyChanged(propertyGrid1.SelectedObject, new PropertyChangedEventArgs(e.ChangedItem.PropertyDescriptor.Name));
                return;
            }

            PropertyValueChangedEventHandler closure = propertyGrid1_PropertyValueChanged;

            Invoke(new ThreadStart(delegate()
            {
                closure(sender, e);
            }));
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                    if (propertyGrid1 != null)
                    {
                        this.propertyGrid1.PropertyValueChanged -= this.propertyGrid1_PropertyValueChanged;
                        this.propertyGrid1.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.propertyGrid1 = new PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectGrid1)).BeginInit();
            this.dataObjectGrid1.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataObjectGrid1
            // 
            this.dataObjectGrid1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataObjectGrid1.TabIndex = 1;
            // 
            // gridView
            // 
            this.dataObjectGrid1.GridView.OptionsView.ShowGroupPanel = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.propertyGrid1);
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.AutoSize = false;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 4);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = PropertySort.Alphabetical;
            this.propertyGrid1.TabIndex = 3;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // DataObjectView
            // 
            this.Name = "DataObjectView";
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectGrid1)).EndInit();
            this.dataObjectGrid1.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public System.ComponentModel.IContainer Components {
            set {
                components = value;
            }
            get {
                return components;
            }
        }
    }
}
