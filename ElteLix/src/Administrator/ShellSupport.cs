using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    /// <summary>Starts and notifies the server's service through the machine's service manager.</summary>
    public static class ServiceManager
    {
        public const string ServiceName = "PSServer";

        /// <summary>The custom service commands (128-255) of the notifications the console sends.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, int> notificationCommands =
            new System.Collections.Generic.Dictionary<string, int> { { "RemoveServer", 128 } };

        /// <summary>Starts the server's service when the service manager knows it and it is stopped.</summary>
        public static void StartService(object server)
        {
            Control(Convert.ToString(server), controller => {
                if (controller.Status == ServiceControllerStatus.Stopped)
                    controller.Start();
            });
        }

        /// <summary>Sends a notification to the server's service as its custom command.</summary>
        public static void NotifyServer(string notification)
        {
            int command;
            if (notificationCommands.TryGetValue(notification, out command))
                Control(".", controller => controller.ExecuteCommand(command));
        }

        private static void Control(string machine, Action<ServiceController> action)
        {
            try {
                using (ServiceController controller = new ServiceController(ServiceName, string.IsNullOrEmpty(machine) ? "." : machine))
                    action(controller);
            } catch (Exception e) {
                // no service manager here, or no such service: the server runs on its own
                ErrorLogging.Log("ServiceManager => " + e.Message);
            }
        }
    }

    /// <summary>The console's own settings.</summary>
    public sealed class AdministratorSettings : ApplicationSettingsBase
    {
        private static readonly AdministratorSettings defaultInstance = (AdministratorSettings)Synchronized(new AdministratorSettings());

        /// <summary>The states of a record being edited.</summary>
        public enum RecordState
        {
            NewItem,
            ChangeItem,
            DeleteItem
        }

        public static AdministratorSettings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool BrowserRefreshOnScriptError
        {
            get { return (bool)this["BrowserRefreshOnScriptError"]; }
            set { this["BrowserRefreshOnScriptError"] = value; }
        }
    }

    /// <summary>A user control that carries actions for a target control.</summary>
    public class BaseUserControl : UserControl
    {
        private readonly ActionsPaneItemCollection actionsPaneItems = new ActionsPaneItemCollection();

        public ActionsPaneItemCollection ActionsPaneItems
        {
            get { return actionsPaneItems; }
        }

        public Control TargetControl { get; set; }

        /// <summary>The verb run when the target's record changes state.</summary>
        public virtual object OnTargetChanged(AdministratorSettings.RecordState state)
        {
            return state;
        }
    }

    /// <summary>The user interface's culture.</summary>
    public static class CultureInfoManager
    {
        /// <summary>The culture the console's own graphics are made for.</summary>
        public const string IDPrime = "en-US";

        public static string CurrentUICultureName
        {
            get { return CultureInfo.CurrentUICulture.Name; }
        }
    }

    /// <summary>The console's colour scheme.</summary>
    public static class AppScheme
    {
        public static Color OddPageBackgroundColor
        {
            get { return SystemColors.Info; }
        }
    }

    /// <summary>A view that belongs to a node of the scope tree.</summary>
    public interface ITreeHierarchy
    {
        ScopeNode ScopeNode { get; }
    }

    /// <summary>The servers' configuration as the console holds it.</summary>
    public static class SvrCfg
    {
        /// <summary>Reloads the servers and their services after log-on and refreshes the view's node.</summary>
        public static void ReloadServices(ITreeHierarchy tree)
        {
            AdminSnapIn snapIn = AdminGlobal.adminSnapIn;
            snapIn.ServerList.Clear();
            AdminGlobal.dbConnectionManager.RunAction(client => {
                foreach (DataRow row in ElteLix.Administrator.ContextViews.Servers.Server.Populate(client).Rows)
                    snapIn.ServerList.Add(new ElteLix.Administrator.ContextViews.Servers.Server(row));
            });
            if (tree != null && tree.ScopeNode != null)
                ContextViewRefresh.OnRefresh(tree.ScopeNode, AsyncStatus.Update);
        }
    }
}

namespace ElteLix.Administrator
{
    /// <summary>Shows the messages of a form view.</summary>
    public class FormViewManager
    {
        public void ShowMessage(string title, string message)
        {
            AdminGlobal.ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>The root node's context menu: hands the business-logic actions on to a node's menu.</summary>
    public class AdminContextMenu
    {
        public void AddBusinessLogicToMenuItems(AdminScopeNode root, ScopeNode node)
        {
            root.AddChangeControlAction(node.ActionsPaneItems);
        }
    }
}
