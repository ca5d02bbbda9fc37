using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public partial class ConfigurationSetup
    {
        /// <summary>The side of a property sheet its animation starts from.</summary>
        public enum BorderStyle
        {
            None,
            Left
        }

        public ConfigurationSetup(IContainer container)
            : this()
        {
            MinimumSize = Size; // the designer's layout, which the window it is docked in must hold
            container.Add(this);
        }

        /// <summary>The answers of the assistant (a null set keeps them).</summary>
        public object DataObject
        {
            get { return ConfigurationAssistantDataObject; }
            set
            {
                if (value != null)
                    ConfigurationAssistantDataObject = (ConfigurationAssistantDataObject)value;
            }
        }

        /// <summary>Offers the first steps of the count and the first of the servers as the one to configure.</summary>
        public void SetConfiguration(int pages, List<Server> servers)
        {
            PropertySheetSelector[] steps = { propertySheetSelectorPrintEnvironment, propertySheetSelectorDevices, propertySheetSelectorRelease,
                propertySheetSelectorPrintGroup, propertySheetSelectorBuildConfigurationPreview };
            for (int i = 0; i < steps.Length; i++)
                steps[i].SelectorEnabled = i < pages;
            ConfigurationAssistantDataObject.HSSServer = servers.FirstOrDefault();
        }

        private void InitializePrintingEnvironment()
        {
            fadeControlAnimation = new NoRefreshFadeControlAnimation(this, Point.Empty);
            printingEnvironmentControl = new PrintEnvironmentControl();
            CreatePrintingEnvironmentPopup();
        }

        private void InitializeDeviceSelection()
        {
            deviceSelectionControl = new DeviceSelectionControl();
            CreateDeviceSelectionPopup();
            ConfigurationAssistantDataObject.SelectedDevices = deviceSelectionControl.SelectedDevices; // none chosen until the page is opened
        }

        private void InitializeReleaseStationServer()
        {
            terminalTypeSelectionControl = new TerminalTypeSelectionControl();
            CreateTerminalTypePopup();
        }

        private void InitializePrintGroup()
        {
            printGroupSelectionControl = new PrintGoupSelectionControl();
            CreatePrintGroupSelectionPopup();
        }

        private void InitializeBuildConfigurationPreview()
        {
            buildConfigurationPreviewControl = new BuildConfigurationPreviewControl();
            CreateBuildConfigurationPreviewPopup();
        }

        private void Refresh(Control control)
        {
            control.Refresh();
        }
    }
}
