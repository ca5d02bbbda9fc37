/*
 * A popup edit whose drop-down holds a PrintServerSelectionControl filling a popup container. When
 * the popup opens, the current EditValue is handed to the control as its SelectedItem. A change of
 * selection raises SelectedValueChanged, which closes the popup, and on close-up the control's
 * SelectedItem becomes the edit value. Enter or Escape closes the popup in the same way.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using ElteLix.Administrator.ContextViews.Servers;

#endregion Imports
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class RunningPrintServerCombo : PopupContainerEdit
    {
        #region Fields
        private PopupContainerControl PopupContainerControl;
        private PrintServerSelectionControl PrintServerSelectionControl;
        #endregion Fields


        #region Constructors
        public RunningPrintServerCombo()
            : base()
        {
            InitializeComponents();
        }
        #endregion Constructors

        #region Methods
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before base disposal; the popup container this class created
            // is disposed only when disposing.
            PrintServerSelectionControl.SelectedValueChanged -= PrintServerSelectionControl_SelectedValueChanged;
            Properties.Popup -= Editor_Popup;
            base.Dispose(disposing);
            if (disposing)
                PopupContainerControl.Dispose();
        }


        public IList PrintServers
        {
            // Returns whatever the selection control's ServerList gives, including null.
            get { return PrintServerSelectionControl.ServerList(); }
        }

        private void InitializeComponents()
        {
            PopupContainerControl = new PopupContainerControl();
            PrintServerSelectionControl = new PrintServerSelectionControl();
            PrintServerSelectionControl.SelectedValueChanged += PrintServerSelectionControl_SelectedValueChanged;
            // 
            // popupContainerControl1
            // 
            PopupContainerControl.Controls.Add(PrintServerSelectionControl);
            PopupContainerControl.Location = new System.Drawing.Point(0, 0);
            PopupContainerControl.Name = "popupContainerControl1";
            PopupContainerControl.Size = new System.Drawing.Size(514, 150);
            PopupContainerControl.TabIndex = 0;
            PrintServerSelectionControl.Dock = DockStyle.Fill;


            var editor = this.Properties;

            if (editor == null)
                return;

            editor.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.Default;
            editor.AutoHeight = true;
            editor.Tag = null;
            // The popup container is the drop-down, so opening the edit shows the selection
            // control.
            editor.PopupControl = PopupContainerControl;
            editor.Popup += Editor_Popup;

            this.CloseUp += ServerSelectionCombo_CloseUp;
            this.PreviewKeyDown += RunningPrintServerCombo_PreviewKeyDown;

            this.Name = "serverSelectionCombo";

        }

        void RunningPrintServerCombo_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter ||
                e.KeyCode == Keys.Escape)
            {
                this.ClosePopup();
            }
        }

        void ServerSelectionCombo_CloseUp(object sender, CloseUpEventArgs e)
        {
            // Runs on every close, whatever caused it, so the edit value becomes the control's
            // current item.
            e.Value = this.PrintServerSelectionControl.SelectedItem;
        }

        private void PrintServerSelectionControl_SelectedValueChanged(object sender, SelectedObjectChanged<object> e)
        {
            this.ClosePopup();
        }

        private void Editor_Popup(object sender, EventArgs e)
        {
            // Focuses the row of the current value in the control before the drop-down appears.
            PrintServerSelectionControl.SelectedItem = this.EditValue;
        }
        #endregion Methods
    }
}
