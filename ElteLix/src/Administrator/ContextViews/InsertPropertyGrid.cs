/*
 * Modal dialog that creates a DataObject and lets the user fill in its properties in a property
 * grid before confirming. One constructor makes the object by reflection from a type, and the
 * other takes an existing object; both end in Initialize, which checks the object, hands its
 * Create method to the grid and titles the window. The OK button is shown only while the grid
 * reports every required property set. That check reruns on load, on each value change and
 * whenever the grid's property UI items change. F1 help resolves a topic for the control under the
 * mouse and opens it from the active help file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using ElteLix.Library.Utility;
using System.Diagnostics.CodeAnalysis;

namespace ElteLix.Administrator.ContextViews
{
    ///	<summary>
    /// A dialog for inserting a DataObject using a SparsePropertyGrid.
    /// </summary>
    public class InsertPropertyGrid : Form
    {
        ///	<summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private IDisposable temporaryPrivilege;
        private DataObject dataObject = null;
        private ElteLix.Administrator.Controls.Line line1;
        private PropertyGrid propertyGrid1;

        public delegate bool CanInsertObjectDelegate(DataObject dataObject);

        public InsertPropertyGrid.CanInsertObjectDelegate CanInsertObject;

        ///	<summary>
        /// A Dialog for Inserting/Creating a DataObject using a sparse PropertyGrid.
        /// </summary>
        public InsertPropertyGrid(Type typeOfCreateDataObject, IEnumerable<DataObject> selectedObjects)
        {
            InitializeComponent();

            DataObject createDataObject = null;
            try
            {
                // With selected objects, a constructor accepting their runtime type is used if the
                // type has one; otherwise, and when selectedObjects is null, the parameterless
                // constructor is used.
                if (selectedObjects != null)
                {
                    if (typeOfCreateDataObject.GetConstructor(new[] { selectedObjects.GetType() }) != null)
                    {
                        // as yields null when the created type isn't a DataObject, and Initialize
                        // then rejects the null with ArgumentNullException.
                        createDataObject = Activator.CreateInstance(typeOfCreateDataObject, selectedObjects) as DataObject;
                    }
                    else
                    {
                        createDataObject = Activator.CreateInstance(typeOfCreateDataObject) as DataObject;
                    }
                }
                else
                {
                    createDataObject = Activator.CreateInstance(typeOfCreateDataObject) as DataObject;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.HandleException(ex);
                // Creation errors are reported through ExceptionManager and then rethrown, so the
                // constructor fails instead of continuing.
                throw;
            }

            // true asks the grid to reset values for the freshly created object, while the other
            // constructor passes false to keep the given object's values.
            Initialize(createDataObject, true);
        }

        ///	<summary>
        /// A Dialog for Inserting/Creating a DataObject using a sparse PropertyGrid.
        /// </summary>
        public InsertPropertyGrid(DataObject createDataObject)
        {
            InitializeComponent();

            Initialize(createDataObject, false);
        }

        ///	<summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (this.temporaryPrivilege!=null)
                this.temporaryPrivilege.Dispose();

            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        public void Initialize(DataObject createDataObject, bool resetValues)
        {
            // Both the object and its MainContextView are required before anything is stored.
            if (createDataObject == null)
            {
                throw new ArgumentNullException();
            }
            if (createDataObject.MainContextView == null)
            {
                throw new ArgumentException("The data object does not set Main Context View.");
            }

            this.dataObject = createDataObject;

            // The grid receives the object's Create method, not the object itself.
            propertyGrid1.Initialize(createDataObject.Create, resetValues);

            this.Text = "Insert " + createDataObject.GetType().Name;
            // Help requested from the grid goes to the same handler that serves help for the form.
            this.propertyGrid1.HelpRequested += new HelpEventHandler(InsertPropertyGrid_HelpRequested);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Whenever the grid's property UI items change, the OK button check runs again.
            propertyGrid1.PropertyValueUIService.PropertyUIValueItemsChanged += new EventHandler(propertyValueUIService_PropertyUIValueItemsChanged);

            base.OnLoad(e);

            // Sets the initial OK visibility before the user edits anything.
            UpdateMandatoryStatus();
        }

        protected override void OnActivated(EventArgs e)
        {
            // Repaints the grid each time the dialog regains focus.
            propertyGrid1.Invalidate();

            base.OnActivated(e);
        }

        public void UpdateMandatoryStatus()
        {
            // Required values drive visibility, not Enabled; Enabled is left to
            // SetOkButtonEnabled.
            okButton.Visible = propertyGrid1.GetRequiredPropertiesSet();
        }

        void propertyValueUIService_PropertyUIValueItemsChanged(object sender, EventArgs e)
        {
            UpdateMandatoryStatus();
        }

        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Each edit passes the grid's selected object back to the held object's Create method,
            // and then the OK check is redone.
            dataObject.Create((DataObject)propertyGrid1.SelectedObject);
            UpdateMandatoryStatus();
        }

        public DataObject CreateDataObject
        {
            get
            {
                return this.dataObject;
            }
            private set
            {
                this.dataObject = value;
            }
        }

        public void SetOkButtonEnabled(bool enabled)
        {
            okButton.Enabled = enabled;
        }

        protected override void OnShown(EventArgs e)
        {
            // Switches from the designer's Categorized order once the form is visible, so
            // properties within each category are listed alphabetically.
            this.propertyGrid1.PropertySort = PropertySort.CategorizedAlphabetical;

            base.OnShown(e);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The designer also sets DialogResult.OK on this button, so this line repeats it.
            this.DialogResult = DialogResult.OK;
        }

        private void InsertPropertyGrid_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Rectangle screenRect = this.RectangleToScreen(this.ClientRectangle);
            // Only requests whose mouse position falls inside the client area are served; all
            // others just write a debug line.
            if (screenRect.Contains(hlpevent.MousePos))
            {
                Control child = FindChildAtPoint(this, hlpevent.MousePos);
                if (child != null)
                {
                    // Check for specified help string

                    string context = SparsePropertyGridHelp.GetHelpString(child);
                    // Help lookup order is a SparsePropertyGridHelp string, then a
                    // PropertyGridHelp string, and for a PropertyGrid, the help string of its
                    // current property. The first non-empty one wins.
                    if ((context == null) || (context.Length == 0))
                    {
                        context = PropertyGridHelp.GetHelpString(child);
                        if ((context == null) || (context.Length == 0))
                        {
                            PropertyGrid grid = child as PropertyGrid;
                            if (grid != null)
                                context = PropertyGridHelp.GetCurrentPropertyHelpString(grid);
                        }
                    }
                    if (context != null && context.Length > 0)
                    {
                        System.Windows.Forms.Help.ShowHelp(child, ApplicationSettings.ActiveHelpFile, HelpNavigator.Topic, context);
                        // Handled stops further help processing once a topic has been opened.
                        hlpevent.Handled = true;
                    }
                    else
                        Debug.WriteLineUnique("Nothing at point Help Requested");
                }
                else
                
                    Debug.WriteLineUnique("Nothing at point Help Requested");
            }
            else
                Debug.WriteLineUnique("Nothing at point Help Requested");
        }

        /// <summary>
        /// The innermost visible control under a screen point.
        /// </summary>
        private static Control FindChildAtPoint(Control parent, Point screenPoint)
        {
            Control child = parent.GetChildAtPoint(parent.PointToClient(screenPoint), GetChildAtPointSkip.Invisible);
            if (child == null)
                return null;
            return FindChildAtPoint(child, screenPoint) ?? child;
        }

        private static class Debug
        {
            private static readonly HashSet<string> written = new HashSet<string>();

            /// <summary>Writes a debug line once, however often it is asked for.</summary>
            public static void WriteLineUnique(string message)
            {
                if (written.Add(message))
                    System.Diagnostics.Debug.WriteLine(message);
            }
        }

        private static class ApplicationSettings
        {
            /// <summary>The console's help file, beside its installation folder.</summary>
            public static string ActiveHelpFile
            {
                get { return System.IO.Path.Combine(AdminGlobal.AdminPath, "..", "Help", "EvritroRemote.chm"); }
            }
        }

        #region Windows Form Designer generated code
        ///	<summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGrid1 = new PropertyGrid();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.line1 = new ElteLix.Administrator.Controls.Line();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid1.Location = new System.Drawing.Point(8, 8);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.Size = new System.Drawing.Size(376, 208);
            this.propertyGrid1.PropertySort = PropertySort.Categorized;
            this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(228, 244);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(309, 244);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.line1.Location = new System.Drawing.Point(0, 232);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(392, 2);
            this.line1.TabIndex = 4;
            this.line1.Text = "line1";
            // 
            // InsertPropertyGrid
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(392, 280);
            this.Name = "InsertPropertyGrid";
            this.Text = "InsertPropertyGrid";
            this.HelpRequested += new HelpEventHandler(InsertPropertyGrid_HelpRequested);
            this.MaximumSize = new System.Drawing.Size(1024, 2000);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.line1);
            this.ResumeLayout(false);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        }
        #endregion
    }
}
