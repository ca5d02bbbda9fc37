using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.UniprintGlobalSettings
{
    /// <summary>The form view of the 'Uniprint Settings' node: the global print settings in a property grid.</summary>
    class UniprintGlobalSettingsFormView : ContextFormView
    {
        protected UniprintGlobalSettingsControl settingsControl;

        protected override void OnInitialize(AsyncStatus status)
        {
            settingsControl = (UniprintGlobalSettingsControl)this.Control;
        }

        public override void Refresh(object item, ActionEventArgs args)
        {
            settingsControl.OnRefresh();
        }
    }

    /// <summary>Shows <see cref="UniprintGlobalSettings.Instance"/> and writes each change back.</summary>
    public class UniprintGlobalSettingsControl : ContextViewControl
    {
        private readonly PropertyGrid settingsGrid = new PropertyGrid();

        public UniprintGlobalSettingsControl()
        {
            this.Dock = DockStyle.Fill;
            settingsGrid.Dock = DockStyle.Fill;
            settingsGrid.ToolbarVisible = false;
            settingsGrid.PropertyValueChanged += (sender, e) =>
            {
                try
                {
                    AdminGlobal.dbConnectionManager.RunAction(dbClient => UniprintGlobalSettings.Instance.Update(dbClient));
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    OnRefresh();
                }
            };
            this.Controls.Add(settingsGrid);
        }

        public override void Initialize(FormView formView)
        {
            base.Initialize(formView);
            settingsGrid.SelectedObject = UniprintGlobalSettings.Instance;
        }

        public void OnRefresh()
        {
            AdminGlobal.dbConnectionManager.RunAction(dbClient => UniprintGlobalSettings.Instance.Refresh(dbClient));
            settingsGrid.Refresh();
        }
    }
}
