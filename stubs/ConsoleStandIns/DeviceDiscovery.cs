// Stand-in for the device discovery of the console the print migration assistant came from (device and server caches,
// the add-device wizard): it offers this console's controlled devices and servers instead (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Computers;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    /// <summary>The devices the assistant offers: those of the console's controlled devices, for the product's control type.</summary>
    public static class DeviceCache
    {
        public static IEnumerable<Device> GetDeviceList(DeviceControlType productType, bool repopulate)
        {
            return BindingListCache.Cache.Populate<ControlledDevice>(repopulate).Select(Device.Of).Where(d => d.DeviceControl == productType).ToList();
        }
    }

    /// <summary>The print servers a device of the product can be assigned to: the servers the console shows.</summary>
    public static class ServerCache
    {
        public static IEnumerable<Server> GetServerList(DeviceControlType productType, bool repopulate)
        {
            return ServerHelper.ServerList();
        }
    }

    /// <summary>A device that prints through its Windows printer object alone (no release station of the product).</summary>
    public class TraditionalDevice : Device
    {
    }

    /// <summary>The server the console is logged on to, and the lists it holds.</summary>
    public class ServerHost
    {
        public static readonly ServerHost Current = new ServerHost();

        /// <summary>The list of the type the server holds: its terminal types (XmlTerminalType).</summary>
        public IEnumerable<T> Populate<T>()
        {
            return TerminalTypeDataSource.GetFilteredTerminalTypes(null).Cast<T>();
        }
    }

    /// <summary>Where a view shows an added object's wizard.</summary>
    public enum ContextViewSites
    {
        Popup
    }

    public static class CommonExceptionHandler
    {
        public static void ShowException(Exception exception)
        {
            Tracer.ShowExceptionMessage(System.Windows.Forms.Application.ProductName, exception.Message, exception);
        }
    }
}

namespace ElteLix.Administrator.ViewManagement
{
    using ElteLix.Administrator.ContextViews;

    /// <summary>The window a view's dialogs are owned by.</summary>
    public class ViewRegistry
    {
        public ViewRegistry(IWin32Window viewHandle)
        {
            ViewHandle = viewHandle;
        }

        public IWin32Window ViewHandle { get; private set; }
    }

    public static class ViewManager
    {
        /// <summary>Shows the wizard that adds an object, as a dialog of the view; an insert form's OK stores its object as the console's Insert does.</summary>
        public static DialogResult ShowAddWizard<T>(PrintMigrationAssistant.ContextViewSites site, IWin32Window viewHandle) where T : Form, new()
        {
            using (var wizard = new T())
            {
                DialogResult result = wizard.ShowDialog(viewHandle);
                var insertForm = wizard as InsertPropertyGrid;
                if (result == DialogResult.OK && insertForm != null)
                    DataObjectGrid.dataObjectAction(null, DatabaseAction.Create, AdminGlobal.DBClient, null, insertForm.CreateDataObject);
                return result;
            }
        }
    }
}

namespace ElteLix.Administrator.Wizards.TraditionalDevice
{
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Devices;
    using ElteLix.Administrator.ContextViews.UITypeEditors;

    /// <summary>Adds a print device: the insert dialog of a controlled device.</summary>
    public class DeviceWizard : InsertPropertyGrid
    {
        public DeviceWizard()
            : base(typeof(ControlledDeviceCreate), new DataObject[0])
        {
            // no print groups, release stations or job attributes until some are picked, as the devices view's Insert starts a device
            var device = (ControlledDevice)CreateDataObject;
            device.PrintGroups = new System.Collections.Generic.List<IListBoxItem>();
            device.ReleaseStations = new System.Collections.Generic.List<IListBoxItem>();
            device.JobAttributes = new System.Collections.Generic.List<IListBoxItem>();
        }
    }
}
