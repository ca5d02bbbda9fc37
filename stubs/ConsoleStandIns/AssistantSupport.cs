// Stand-in for the shell of the console the print migration assistant came from (its status bar, views, SQL Server
// instance, error log and message boxes): the assistant reaches this console and its PSCom server instead (see README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    /// <summary>Runs a piece of the assistant's work on the thread that owns the control.</summary>
    internal static class Runner
    {
        public static void Run(Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        public static T Run<T>(Control control, Func<T> function)
        {
            return control.InvokeRequired ? (T)control.Invoke(function) : function();
        }
    }

    /// <summary>The assistant's readable texts: a key the console's strings do not hold stands for itself.</summary>
    internal static class Localizer
    {
        public static string GetString(string key)
        {
            return Localization.GetString(key);
        }
    }

    /// <summary>The keys of the assistant's texts.</summary>
    internal static class TranslationStringsAssistants
    {
        public const string PrintGroupSelectInformationSentence = "PrintGroupSelectInformationSentence";
        public const string PrintGroupSelectPrintDriverFieldColumn = "PrintGroupSelectPrintDriverFieldColumn";
        public const string PrintGroupSelectPrintGroupLabel = "PrintGroupSelectPrintGroupLabel";
        public const string PrintGroupSelectPrintIsSecureReleaseColumn = "PrintGroupSelectPrintIsSecureReleaseColumn";
        public const string PrintGroupSelectPrintQueueNameFieldColumn = "PrintGroupSelectPrintQueueNameFieldColumn";
        public const string PrintGroupSelectPrintQueuesRequired = "PrintGroupSelectPrintQueuesRequired";
        public const string PropertySheetConfigurationInfoErrorMessage = "PropertySheetConfigurationInfoErrorMessage";
        public const string PropertySheetConfigurationInfoWarningMessage = "PropertySheetConfigurationInfoWarningMessage";
    }

    /// <summary>The keys of the texts about devices added by the assistant.</summary>
    internal static class TranslationStringsAddNewDevices
    {
        public const string StringsNoPrintDriver = "StringsNoPrintDriver";
    }

    /// <summary>Objects the assistant made or found, by lower-case name, so that new names stay unique.</summary>
    internal class NameCache : Dictionary<string, object>
    {
        private readonly Func<IEnumerable<KeyValuePair<string, object>>> source;

        public NameCache()
        {
        }

        /// <summary>A cache that starts again from the named objects the console holds (read anew from its server).</summary>
        public NameCache(Func<IEnumerable<KeyValuePair<string, object>>> source)
        {
            this.source = source;
        }

        /// <summary>The console's objects of the type, by the name the function gives (those without one left out).</summary>
        public static NameCache Of<T>(Func<T, string> name)
        {
            return new NameCache(() => ElteLix.Administrator.ContextViews.BindingListCache.Cache.Populate<T>(true)
                .Where(o => name(o) != null).Select(o => new KeyValuePair<string, object>(name(o), o)));
        }

        public void Set(string name, object value)
        {
            this[name.ToLower()] = value;
        }

        /// <summary>Forgets every object the assistant made or found and starts again from the console's; the reason says who asked.</summary>
        public void Clear(string reason)
        {
            Clear();
            if (source != null)
                foreach (KeyValuePair<string, object> named in source())
                    Set(named.Key, named.Value);
        }
    }

    /// <summary>The assistant's trace log.</summary>
    internal static class Log
    {
        public static void Error(object source, object message)
        {
            Trace.WriteLine(string.Format("{0}: {1}", source, message));
        }
    }

    /// <summary>The colours of the assistant's forms and buttons.</summary>
    internal static class ExtraColors
    {
        public static Color ControlBackground { get { return SystemColors.Control; } }
        public static Color FormBackground { get { return SystemColors.Window; } }
    }

    /// <summary>The parts of the console that report to its status bar.</summary>
    public enum AdministratorSuite
    {
        PrintMigrationAssistant
    }

    /// <summary>The console shell as the assistant sees it.</summary>
    internal static class Administrator
    {
        /// <summary>Reports what the part is doing: the console has no status bar here, so to the trace log.</summary>
        public static void SendStatusMessage(AdministratorSuite suite, string message)
        {
            Trace.WriteLine(string.Format("{0}: {1}", suite, message));
        }

        /// <summary>The console's main form: the assistant's popups take its right-hand side while they are open.</summary>
        internal static class MainForm
        {
            public static void AddRightControls()
            {
            }

            public static void ReleaseRightControls()
            {
            }
        }

        internal static class Configuration
        {
            /// <summary>Whether the console runs in design (developer) mode: this one has none.</summary>
            public static bool DesignMode
            {
                get { return false; }
            }
        }
    }

    /// <summary>The assistant's fixed names.</summary>
    internal static class Constant
    {
        public const string MessageBoxCaption = "Print Migration Assistant";
        public const string FILES_VIEW_NAME = "Files";

        /// <summary>How many of the configuration steps are offered: all with a server role, else all but the preview.</summary>
        public const int CONFIGURATION_PAGES_SERVER_PRINT = 5;
        public const int CONFIGURATION_PAGES_PRINT = 4;
    }

    internal static class AssetManagementUtils
    {
        internal static class Constants
        {
            public const string MSG_BOX_CAPTION_MIGRATION_ASSISTANT = Constant.MessageBoxCaption;
        }
    }

    /// <summary>The console's navigation: the selection of its result view, which the assistant clears and restores.</summary>
    public class MMCMainView
    {
        private readonly ListView listView = new ListView();

        public MMCMainView()
        {
            listView.Items.Add(string.Empty);
        }

        public ListViewItem SelectedListViewItem
        {
            get { return listView.Items[0]; }
        }

        public void ClearTreeNavigator()
        {
            listView.Tag = null;
        }

        public void SelectedListViewItemChanged(object navigation)
        {
            listView.Tag = navigation;
        }
    }

    /// <summary>The console's root as the assistant sees it: its views by name and its main view.</summary>
    internal static class EvritroRoot
    {
        public static readonly MMCMainView MainView = new MMCMainView();

        /// <summary>The view of the name; the console has no files view, so none.</summary>
        public static object SelectView(string viewName)
        {
            return null;
        }
    }

    /// <summary>The console's windows.</summary>
    internal static class Instance
    {
        public static IWin32Window MainWindow
        {
            get { return Form.ActiveForm; }
        }
    }

    /// <summary>The file service view and the version of its server.</summary>
    internal static class File
    {
        public class Service
        {
            public class Version
            {
                public enum Flags
                {
                    Server = 1
                }

                private readonly Flags flags;

                private Version(Flags flags)
                {
                    this.flags = flags;
                }

                /// <summary>The version of the service's server: a service seen in the console runs on a server.</summary>
                public static Version DetectVersion(Service service, object context)
                {
                    return new Version(service == null ? 0 : Flags.Server);
                }

                public bool GetFlag(Flags flag)
                {
                    return (flags & flag) == flag;
                }
            }
        }
    }

    /// <summary>A page of the assistant with the server it names.</summary>
    public class PrintPage : Control
    {
        public PrintPage()
        {
            ServerName = new TextBox();
        }

        public TextBox ServerName { get; private set; }
    }

    /// <summary>A question with Yes and No.</summary>
    public class ConfirmationBox
    {
        public enum iconType
        {
            Information,
            Warning,
            Error
        }

        private readonly string text;

        public ConfirmationBox(string text)
        {
            this.text = text;
        }

        public iconType Icon { get; set; }

        public DialogResult ShowForm()
        {
            return MessageBox.Show(text, Constant.MessageBoxCaption, MessageBoxButtons.YesNo,
                Icon == iconType.Error ? MessageBoxIcon.Error : Icon == iconType.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }
    }

    /// <summary>The question the assistant asks when its configuration has errors.</summary>
    public class PrintMigrationErrorsBox : ConfirmationBox
    {
        public PrintMigrationErrorsBox(string text)
            : base(text)
        {
        }
    }

    internal static class DialogWindows
    {
        /// <summary>
        /// Shows the form, or the popup in a form of its own until its OK or Cancel, over the window; from work behind a
        /// wait dialog, on the console's UI thread (under Mono a window shown on a second thread can wait for ever on
        /// the X events that thread's loop takes).
        /// </summary>
        public static DialogResult ShowDialogWindow(this Control control, IWin32Window owner)
        {
            System.Threading.SynchronizationContext ui = AdminGlobal.SynchronizationContext;
            if (!(ui is WindowsFormsSynchronizationContext) || ui == System.Threading.SynchronizationContext.Current)
                return Show(control, owner);
            DialogResult result = DialogResult.None;
            ui.Send(state => result = Show(control, owner), null);
            return result;
        }

        private static DialogResult Show(Control control, IWin32Window owner)
        {
            Form form = control as Form;
            if (form != null)
            {
                foreach (Control content in form.Controls)
                    form.ClientSize = new Size(Math.Max(form.ClientSize.Width, content.MinimumSize.Width), Math.Max(form.ClientSize.Height, content.MinimumSize.Height));
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
            AssistantPopupControl popup = (AssistantPopupControl)control;
            using (Form window = new Form { Text = Constant.MessageBoxCaption, ClientSize = popup.Size, StartPosition = FormStartPosition.CenterParent })
            {
                window.Controls.Add(popup);
                popup.Dock = DockStyle.Fill;
                popup.OnDialogResult += (sender, e) => { window.DialogResult = popup.DialogResult; window.Close(); };
                return owner == null ? window.ShowDialog() : window.ShowDialog(owner);
            }
        }
    }

    /// <summary>The database the assistant works on: the console's, through the PSCom server.</summary>
    internal class DatabaseInstance
    {
        public DatabaseInstance()
        {
            EdmDb = new EdmDatabase();
            ErrorLog = new ErrorLog();
        }

        /// <summary>The name the assistant's database clients go by.</summary>
        public string DatabaseName
        {
            get { return typeof(MigrationAssistant).Name; }
        }

        public EdmDatabase EdmDb { get; private set; }

        public ErrorLog ErrorLog { get; private set; }
    }

    internal class EdmDatabase
    {
        public EdmDatabase()
        {
            DatabaseConnection = new DatabaseConnection();
        }

        public DatabaseConnection DatabaseConnection { get; private set; }

        /// <summary>The console's servers (all of them run its software, whatever their type).</summary>
        public List<Server> GetServers(string softwareCode, ServerType serverType)
        {
            return ServerHelper.ServerList().ToList();
        }
    }

    /// <summary>No SQL Server connection is made here: the clients talk to the PSCom server.</summary>
    internal class DatabaseConnection
    {
        public object SqlConnection
        {
            get { return null; }
        }
    }

    /// <summary>The log the assistant's results go to.</summary>
    internal class ErrorLog
    {
        public void Append(int code, DateTime time, string source, string text)
        {
            Trace.WriteLine(string.Format("{0:u} {1} ({2}): {3}", time, source, code, text));
        }
    }

    /// <summary>The queue servers the assistant may configure.</summary>
    internal static class QueueServerObject
    {
        public const string COMPATIBLE_SERVER_SOFTWARE_CODE = "PSCOM";
    }
}
