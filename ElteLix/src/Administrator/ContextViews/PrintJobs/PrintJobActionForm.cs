/*
 * Lets an administrator pick where selected print jobs go: a controlled device when printing or
 * reprinting, or a print group when moving them. It can also set whether the user is charged and
 * take a job password. The constructor loads a DevExpress grid from BindingListCache according to
 * the form type, collapses the charge and password rows by zeroing their table row heights, and
 * wires the grid events. CanSelectRow decides per row whether it can be chosen, and the draw,
 * style and focus handlers all consult it: a row that fails gets a failure icon and a grey
 * background, and focus moves back to the previous row. Callers read Destination, Password and
 * ChargeUser after ShowDialog returns OK.
 */
namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.ContextViews.PrinterDevices;
    using ElteLix.Administrator.Security;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using DataObject = ElteLix.Administrator.ContextViews.DataObject;
    using DevExpress.Data;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public partial class PrintJobActionForm : Form
    {
        private PrintJobActionFormType printJobActionFormType;
        private PrintGroup printGroup;
        /// <summary>
        /// May be null; the constructor and CanSelectRow test for null before using it, though the
        /// PrintJob grid query does not.
        /// </summary>
        private IEnumerable<PrintJob> selectedPrintJobs;
        /// <summary>
        /// Builds the controls and localises the fixed captions; the public constructor chains here
        /// before doing anything else.
        /// </summary>
        protected PrintJobActionForm()
        {
            this.InitializeComponent();
            // Set before the handler is attached, so this assignment raises no CheckedChanged
            // call.
            this.chargeStudentCheckBox.Checked = false;
            this.okButton.Text = locale.GetString("button.ok");
            this.cancelButton.Text = locale.GetString("button.cancel");
            this.destinationGroup.Text = locale.GetString("force_printing_destination");
            // The handler is attached between the false and true assignments so the change to true
            // below runs it: when PrintCharging is disabled the box is reset to false and disabled
            // at once.
            this.chargeStudentCheckBox.CheckedChanged += new System.EventHandler(this.chargeStudentCheckBox_CheckedChanged);
            this.chargeStudentCheckBox.Checked = true;
            this.chargeStudentCheckBox.Text = locale.GetString("");
            this.userLabel.Text = locale.GetString("");
            this.jobPasswordGroup.Text = locale.GetString("");
            this.passwordLabel.Text = locale.GetString("");
        }

        /// <summary>
        /// allowPrintFree false means the user is always charged: the checkbox is forced on and its
        /// group is hidden. If charging is disabled, the handler still drives it back to false.
        /// </summary>
        public PrintJobActionForm(string caption, PrintJobActionFormType printJobActionFormType, IEnumerable<PrintJob> selectedPrintJobs, bool allowPrintFree) : this()
        {
            this.PrintJobActionFormType = printJobActionFormType;
            this.SelectedPrintJobs = selectedPrintJobs;
            this.Text = caption;
            if (!allowPrintFree)
            {
                this.chargeStudentCheckBox.Checked = true;
                this.chargeUserGroup.Visible = false;
                // Row 1 is the 75-pixel absolute row holding chargeUserGroup; hiding the group
                // alone would leave an empty gap, so the row height is zeroed too.
                this.tableLayoutPanel1.RowStyles[1].Height = 0F;
            }
            // Resource descriptor handed to the authorisation manager for the Edit check below.
            var rightRight = new ElteLix.Administrator.Security.ResourceObject()
            {
                ObjectType = "cf702fb6-e33a-11dd-fe08-87b755d89593",
                ObjectID = "6a97eed4-e31a-11dd-c49a-2fc655d89593",
                ObjectIndex = null,
                IsContainer = false
            };

            // The password row is hidden when the manager grants Edit on that resource, or when
            // there is a selection and none of its jobs has Edit in UserRights. With a null
            // selection only the first test counts. Row 2 is the 50-pixel password row.
            if (ConfigurationManager.GetAuthorisationManager().HasAccessTo(rightRight, "Edit") || (this.SelectedPrintJobs != null && this.SelectedPrintJobs.Count(printJob => printJob.UserRights.HasFlag(Permissions.Edit)) == 0))
            {
                this.jobPasswordGroup.Visible = false;
                this.tableLayoutPanel1.RowStyles[2].Height = 0F;
            }

            // The user box shows the first selected job's username, or stays empty when there is
            // no selection or it is empty.
            var firstPrintJob = this.SelectedPrintJobs == null ? null : this.SelectedPrintJobs.FirstOrDefault();
            this.username.Text = firstPrintJob == null ? string.Empty : firstPrintJob.Username;

            this.gridView1.CustomRowFilter += this.gridView1_CustomRowFilter;
            this.gridView1.CustomDrawCell += this.gridView1_CustomDrawCell;
            // KeyPress is attached to the grid control, not the view, so Enter is caught while
            // focus is anywhere in the grid.
            this.gridControl1.KeyPress += this.gridView1_EditorKeyPress;
            this.gridView1.MouseDown += this.Grid_OnMouseDown;
            this.gridView1.RowCellStyle += this.Grid_OnRowCellStyle;
            this.gridView1.FocusedRowChanged += this.Grid_OnFocusedRowChanged;

            // Takes the first print group whose Rights include Edit. It is not looked up from the
            // selected jobs; it stays null when there is no first job.
            this.PrintGroup = firstPrintJob == null ? null : DataObject.First((PrintGroup pg) => pg.Rights().HasFlag(Permissions.Edit));

            switch (this.PrintJobActionFormType)
            {
                case PrintJobActionFormType.PrintJob:
                    try
                    {
                        // Keeps only devices that every selected job can reach. A job reaches a
                        // device if it CanSeeAllPrinters or lists a printer with the device's
                        // Value. Example: job A lists printers 1 and 2, job B lists 2 only, so
                        // only device 2 is offered.
                        this.gridControl1.DataSource = (from ControlledDevice cd in BindingListCache.Cache.Populate<ControlledDevice>()
                                                        where this.SelectedPrintJobs.All(pj => pj.CanSeeAllPrinters || pj.Printers.Any(p => p.Value == cd.Value))
                                                        orderby cd.Name
                                                        select cd).ToList();
                    }
                    catch (Exception ex)
                    {
                        // A failure while loading is echoed and leaves the grid without data; the
                        // form still opens.
                        EchoHandler.Echo(ex);
                    }
                    break;
                case PrintJobActionFormType.ReprintJob:
                    try
                    {
                        // Reprinting ignores the jobs' printer lists and offers every device the
                        // user may View.
                        this.gridControl1.DataSource = (from ControlledDevice cd in BindingListCache.Cache.Populate<ControlledDevice>()
                                                        where cd.Rights().HasFlag(Permissions.View)
                                                        orderby cd.Name
                                                        select cd).ToList();
                    }
                    catch (Exception e)
                    {
                        EchoHandler.Echo(e);
                    }
                    break;
                case PrintJobActionFormType.ChangePrintGroup:
                    try
                    {
                        // Offers every print group the user may View, sorted by name.
                        this.gridControl1.DataSource = (from PrintGroup pg in BindingListCache.Cache.Populate<PrintGroup>()
                                                        where pg.Rights().HasFlag(Permissions.View)
                                                        orderby pg.Name
                                                        select pg).ToList();
                    }
                    catch (Exception e)
                    {
                        EchoHandler.Echo(e);
                    }
                    break;
            }

            // Runs the focus handler once by hand so the caption and selectability check apply to
            // the row the grid focused after binding. The handler returns at once if no row is
            // focused.
            this.Grid_OnFocusedRowChanged(this.gridView1, new FocusedRowChangedEventArgs(this.gridView1.FocusedRowHandle, this.gridView1.GetRowHandle(-1)));
            this.gridView1.OptionsBehavior.Editable = true;
            this.gridView1.OptionsNavigation.UseTabKey = true;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            // Together with the CustomRowFilter handler, which marks every row visible, this keeps
            // all loaded rows on screen.
            this.gridView1.ActiveFilter.Clear();

            // Runs after the manual focus call, so this generic caption replaces the one naming
            // the row until focus or a click next changes it.
            switch (this.PrintJobActionFormType)
            {
                case PrintJobActionFormType.ChangePrintGroup:
                    this.destinationGroup.Text = locale.GetString("force_printing_destination") + "print_groups";
                    break;
                case PrintJobActionFormType.PrintJob:
                case PrintJobActionFormType.ReprintJob:
                    this.destinationGroup.Text = locale.GetString("force_printing_destination") + "printers";
                    break;
            }

            // Sets the initial OK state; the same method is also wired to the OK and Cancel
            // clicks.
            this.UpdateButtons(this, EventArgs.Empty);
        }

        /// <summary>
        /// While charging is disabled, any attempt to tick the box is undone and the box is locked.
        /// </summary>
        private void chargeStudentCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if(!PrintCharging.Enabled)
            {
                this.chargeStudentCheckBox.Checked = false;
                this.chargeStudentCheckBox.Enabled = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// OK is always available when moving to a print group. Otherwise it needs a focused row;
        /// handle -1 means none, for example when the grid is empty.
        /// </summary>
        private void UpdateButtons(object sender, EventArgs e)
        {
            this.okButton.Enabled = (this.PrintJobActionFormType == PrintJobActionFormType.ChangePrintGroup || this.gridView1.FocusedRowHandle != -1);
        }

        public PrintJobActionFormType PrintJobActionFormType
        {
            get
            {
                return this.printJobActionFormType;
            }

            set
            {
                this.printJobActionFormType = value;
            }
        }

        protected PrintGroup PrintGroup
        {
            get
            {
                return this.printGroup;
            }

            set
            {
                this.printGroup = value;
            }
        }

        /// <summary>
        /// The focused row's object, or null when no row is focused or it is not a DataObject.
        /// </summary>
        public DataObject Destination
        {
            get
            {
                return this.GetObjectFromRowHandle(this.gridView1.FocusedRowHandle) as DataObject;
            }
        }

        public bool RequirePassword
        {
            get
            {
                // The cast is reached only when the group is visible and the type is PrintJob or
                // ReprintJob. For those types the grid holds ControlledDevice rows, and release
                // stations require a password.
                return !this.destinationGroup.Visible || this.PrintJobActionFormType == PrintJobActionFormType.ChangePrintGroup || ((ControlledDevice)this.Destination).IsReleaseStation;
            }
        }

        public string Password
        {
            get
            {
                return this.password.Text;
            }
        }

        public IEnumerable<PrintJob> SelectedPrintJobs
        {
            get
            {
                return this.selectedPrintJobs;
            }

            set
            {
                this.selectedPrintJobs = value;
            }
        }

        /// <summary>
        /// Setting true while charging is disabled is reset to false by the CheckedChanged handler.
        /// </summary>
        public bool ChargeUser
        {
            get
            {
                return this.chargeStudentCheckBox.Checked;
            }

            set
            {
                this.chargeStudentCheckBox.Checked = value;
            }
        }

        public string UserName
        {
            set
            {
                this.username.Text = value;
            }
            get
            {
                return this.username.Text;
            }
        }

        protected object GetObjectFromRowHandle(int rowHandle)
        {
            return this.gridView1.GetRow(rowHandle);
        }

        /// <summary>
        /// Any row that is not a PrinterDevice is selectable. A printer is selectable if some
        /// Device with release stations has it as its UncontrolledDevice, or if no password is
        /// typed. Otherwise every selected job must pass CheckJobPassword with the typed password.
        /// Example: password typed, two jobs, one fails, no release-station device: the row is not
        /// selectable. It runs on every cell draw and style event.
        /// </summary>
        protected bool CanSelectRow(PrinterDevice printerDevice)
        {
            return printerDevice == null || (BindingListCache.Cache.Populate<Device>().Any(d => d.UncontrolledDevice == printerDevice && d.ReleaseStationsExist) || (this.password.Text.Length == 0 || this.SelectedPrintJobs != null && this.SelectedPrintJobs.All(pj => PSLocator.LocalHost.CheckJobPassword(null, (uint)pj.Id.Value, this.password.Text))));
        }

        /// <summary>
        /// Takes a grid row handle and resolves it to the row object first.
        /// </summary>
        protected bool CanSelectRow(int rowIndex)
        {
            return this.CanSelectRow(this.gridView1.GetRow(rowIndex) as PrinterDevice);
        }


        /// <summary>
        /// Marks every row visible and handled, so the grid's own filtering never hides a row.
        /// </summary>
        private void gridView1_CustomRowFilter(object sender, DevExpress.XtraGrid.Views.Base.RowFilterEventArgs e)
        {
            e.Visible = true;
            e.Handled = true;
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.AbsoluteIndex == 0)
            {
                // Draws on the first column only, unscaled at the cell's top-left: image 2
                // (success) for selectable rows, image 3 (failure) for the rest.
                e.Graphics.DrawImageUnscaled(this.imageCollection1.Images[this.CanSelectRow(e.RowHandle) ? 2 : 3], e.Bounds.Location);
            }
        }

        private void gridView1_EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) presses OK only if it is enabled. The key is marked handled
            // either way so the grid does not act on it too.
            if (e.KeyChar == 13)
            {
                if (this.okButton.Enabled == true)
                {
                    this.okButton.PerformClick();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Updates the caption with the clicked row's name as soon as the mouse goes down. The
        /// print group is formatted through its own string form.
        /// </summary>
        protected virtual void Grid_OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridHitInfo info;

            info = this.gridView1.CalcHitInfo(new Point(e.X, e.Y));

            if (info.InRowCell)
            {
                var printerDevice = this.gridView1.GetRow(info.RowHandle) as PrinterDevice;
                if (printerDevice != null)
                {
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("printers") + " ({0})", printerDevice.Name);
                }
                else if (this.gridView1.GetRow(info.RowHandle) as PrintGroup != null)
                {
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("print_groups") + " ({0})", this.gridView1.GetRow(info.RowHandle) as PrintGroup);
                }
            }
        }

        private void Grid_OnRowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            if (!this.CanSelectRow(e.RowHandle))
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.ForeColor = SystemColors.WindowText;
                e.Appearance.BackColor2 = Color.Gainsboro;
                // HighPriority lets this grey override the grid's even-row and focus appearances.
                e.HighPriority = true;
            }
        }

        /// <summary>
        /// The flag guards against re-entry: when this handler moves focus back itself, the nested
        /// FocusedRowChanged returns at once. A negative handle means no data row is focused.
        /// </summary>
        protected virtual void Grid_OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (this.interalRowFocusing || this.gridView1.FocusedRowHandle < 0)
            {
                return;
            }

            PrinterDevice printerDevice = this.gridView1.GetFocusedRow() as PrinterDevice;

            // Refocusing the same row only refreshes the caption and skips the selectability
            // check.
            if (this.gridView1.FocusedRowHandle == e.PrevFocusedRowHandle)
            {
                if (printerDevice != null)
                {
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("printers") + " ({0})", printerDevice.Name);
                }
                else if (this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as PrintGroup != null)
                {
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("print_groups") + " ({0})", this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as PrintGroup);
                }
            }
            else
            {
                // An unselectable printer row sends focus back to the previous row, and the
                // caption then names that row instead.
                if (this.CanSelectRow(printerDevice) == false)
                {
                    this.interalRowFocusing = true;
                    this.gridView1.FocusedRowHandle = e.PrevFocusedRowHandle;
                    this.interalRowFocusing = false;
                    printerDevice = this.GetObjectFromRowHandle(this.gridView1.FocusedRowHandle) as PrinterDevice;
                }

                if (printerDevice != null)
                {
                    // Doubling each & keeps a name such as A&B from being drawn as a mnemonic
                    // underline in the group caption.
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("printers") + " ({0})", printerDevice.Name).Replace("&", "&&");
                }
                else if (this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as PrintGroup != null)
                {
                    this.destinationGroup.Text = string.Format(locale.GetString("force_printing_destination") + locale.GetString("print_groups") + " ({0})", this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as PrintGroup).Replace("&", "&&");
                }
            }
        }

        /// <summary>
        /// Reports only whether print charging is enabled.
        /// </summary>
        public static bool PrePopulateRequiredData()
        {
            return PrintCharging.Enabled;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintJobActionForm));
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
            System.Windows.Forms.Label label2;
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chargeUserGroup = new System.Windows.Forms.GroupBox();
            this.chargeStudentCheckBox = new System.Windows.Forms.CheckBox();
            this.username = new System.Windows.Forms.TextBox();
            this.userLabel = new System.Windows.Forms.Label();
            this.jobPasswordGroup = new System.Windows.Forms.GroupBox();
            this.password = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.destinationGroup = new System.Windows.Forms.GroupBox();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new NotCustomizableGridView();
            this.deviceColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            this.chargeUserGroup.SuspendLayout();
            this.jobPasswordGroup.SuspendLayout();
            this.destinationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.destinationGroup, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.chargeUserGroup, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.jobPasswordGroup, 0, 2);
            this.tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.chargeUserGroup, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.jobPasswordGroup, 3);
            this.tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel2.Controls.Add(this.okButton, 1, 0);
            tableLayoutPanel2.Controls.Add(this.cancelButton, 2, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 229);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(443, 29);
            tableLayoutPanel2.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(290, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 21);
            this.okButton.TabIndex = 0;
            this.okButton.Click += new System.EventHandler(this.UpdateButtons);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(371, 4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(69, 21);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Click += new System.EventHandler(this.UpdateButtons);
            // 
            // chargeUserGroup
            // 
            this.chargeUserGroup.Controls.Add(tableLayoutPanel3);
            this.chargeUserGroup.Controls.Add(this.chargeStudentCheckBox);
            this.chargeUserGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chargeUserGroup.Name = "chargeUserGroup";
            this.chargeUserGroup.TabStop = false;
            // 
            // chargeStudentCheckBox
            // 
            this.chargeStudentCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chargeStudentCheckBox.Name = "chargeStudentCheckBox";
            this.chargeStudentCheckBox.TabIndex = 5;
            this.chargeStudentCheckBox.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(this.username, 1, 0);
            tableLayoutPanel3.Controls.Add(this.userLabel, 0, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(3, 19);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.Size = new System.Drawing.Size(422, 25);
            tableLayoutPanel3.TabIndex = 4;
            // 
            // username
            // 
            this.username.AccessibleDescription = null;
            this.username.AccessibleName = null;
            this.username.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.username, "username");
            this.username.Name = "username";
            this.username.TabStop = false;
            // 
            // userLabel
            // 
            this.userLabel.AccessibleDescription = null;
            this.userLabel.AccessibleName = null;
            resources.ApplyResources(this.userLabel, "userLabel");
            this.userLabel.Margin = new System.Windows.Forms.Padding(3);
            this.userLabel.Name = "userLabel";
            // 
            // jobPasswordGroup
            // 
            resources.ApplyResources(this.jobPasswordGroup, "jobPasswordGroup");
            this.jobPasswordGroup.AccessibleDescription = null;
            this.jobPasswordGroup.AccessibleName = null;
            this.jobPasswordGroup.Controls.Add(this.password);
            this.jobPasswordGroup.Controls.Add(this.passwordLabel);
            this.jobPasswordGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jobPasswordGroup.Name = "jobPasswordGroup";
            this.jobPasswordGroup.TabStop = false;
            // 
            // password
            // 
            this.password.AccessibleDescription = null;
            this.password.AccessibleName = null;
            resources.ApplyResources(this.password, "password");
            this.password.Dock = System.Windows.Forms.DockStyle.Fill;
            this.password.Name = "password";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.passwordLabel.Margin = new System.Windows.Forms.Padding(3);
            this.passwordLabel.Name = "passwordLabel";
            // 
            // label2
            // 
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Margin = new System.Windows.Forms.Padding(3);
            label2.Name = "label2";
            // 
            // destinationGroup
            // 
            this.destinationGroup.AccessibleDescription = null;
            this.destinationGroup.AccessibleName = null;
            resources.ApplyResources(this.destinationGroup, "destinationGroup");
            this.tableLayoutPanel1.SetColumnSpan(this.destinationGroup, 3);
            this.destinationGroup.Controls.Add(this.gridControl1);
            this.destinationGroup.Name = "destinationGroup";
            this.destinationGroup.TabStop = false;
            // 
            // gridControl1
            // 
            this.gridControl1.AccessibleDescription = null;
            this.gridControl1.AccessibleName = null;
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.BackgroundImage = null;
            this.gridControl1.EmbeddedNavigator.AccessibleDescription = null;
            this.gridControl1.EmbeddedNavigator.AccessibleName = null;
            this.gridControl1.EmbeddedNavigator.AccessibleRole = ((System.Windows.Forms.AccessibleRole)(resources.GetObject("resource.AccessibleRole")));
            this.gridControl1.EmbeddedNavigator.BackgroundImage = null;
            this.gridControl1.EmbeddedNavigator.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.gridControl1.Font = null;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.UseEmbeddedNavigator = true;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.deviceColumn});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowColumnResizing = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // deviceColumn
            // 
            resources.ApplyResources(this.deviceColumn, "deviceColumn");
            this.deviceColumn.FieldName = "Name";
            this.deviceColumn.ImageAlignment = System.Drawing.StringAlignment.Center;
            this.deviceColumn.Name = "deviceColumn";
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new System.Drawing.Size(20, 20);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "");
            this.imageCollection1.Images.SetKeyName(1, "");
            this.imageCollection1.Images.SetKeyName(2, "success.ico");
            this.imageCollection1.Images.SetKeyName(3, "failure.ico");
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            // 
            // PrintJobActionForm
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = null;
            this.Icon = null;
            this.Name = "PrintJobActionForm";
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            this.chargeUserGroup.ResumeLayout(false);
            this.jobPasswordGroup.ResumeLayout(false);
            this.jobPasswordGroup.PerformLayout();
            this.destinationGroup.ResumeLayout(false);
            this.destinationGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox chargeStudentCheckBox;
        private System.Windows.Forms.TextBox username;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.GroupBox jobPasswordGroup;
        private System.Windows.Forms.GroupBox chargeUserGroup;
        private System.Windows.Forms.GroupBox destinationGroup;
        #endregion
        /// <summary>
        /// True only while Grid_OnFocusedRowChanged is restoring the previous focused row itself.
        /// </summary>
        private bool interalRowFocusing;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private NotCustomizableGridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn deviceColumn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
