using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ServersViewContext
{
    /// <summary>The server-wide switches of the servers view.</summary>
    public partial class ServerServicesControl
    {
        private static bool showOptionalTests;

        /// <summary>Raised when the optional (EDI) tests are shown or hidden.</summary>
        public static event EventHandler ShowOptionalTestsChanged;

        /// <summary>Raised when the list switches between all servers and servers only.</summary>
        public static event EventHandler ShowUpdaterServersChanged;

        /// <summary>Whether the servers view shows the optional EDI tests.</summary>
        public static bool ShowOptionalTests
        {
            get { return showOptionalTests; }
            set {
                showOptionalTests = value;
                EventHandler handler = ShowOptionalTestsChanged;
                if (handler != null)
                    handler(null, EventArgs.Empty);
            }
        }

        public static void OnShowUpdaterServersChanged()
        {
            EventHandler handler = ShowUpdaterServersChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }

    /// <summary>The names of the stored procedures and parameters the servers view calls.</summary>
    internal static class DbNames
    {
        public const string RemoveServerProcedure = "PSRemoveServer";
        public const string SetServerBankProcedure = "PSSetServerBank";
        public const string RemoveServerNotification = "RemoveServer";
        public const string ServerIdParameter = "@dwServerID";
        public const string PasswordParameter = "@szPassword";
        public const string SaltParameter = "@szSalt";
        public const string EncryptedParameter = "@vbEncrypted";
        public const string ResultParameter = "@nResult";
        public const string MessageParameter = "@szMessage";
    }

    /// <summary>The names of database keys the servers view writes.</summary>
    internal static class DBKeys
    {
        public const string KEY_BANK_ID = "@dwBankID";
    }

    /// <summary>An actions-pane entry that carries one action of the view.</summary>
    internal class EvritroActionItem : ActionGroup
    {
        public EvritroActionItem(Microsoft.ManagementConsole.Action action)
            : base(action.DisplayName, action.Description)
        {
            Items.Add(action);
        }
    }

    /// <summary>The sections of the console a name is validated in.</summary>
    internal static class AdministratorPath
    {
        public enum Section
        {
            Server,
            Service
        }
    }

    /// <summary>What to validate: a new name of an object in a section.</summary>
    internal class ValidationDataArgs
    {
        public ValidationDataArgs(int id, string name, AdministratorPath.Section section)
        {
            Id = id;
            Name = name;
            Section = section;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public AdministratorPath.Section Section { get; private set; }
    }

    /// <summary>A validation request: the client to ask, the control asking and what to validate.</summary>
    internal class ValidationData
    {
        public ValidationData(PSComDBClient dbClient, Control control, ValidationDataArgs args)
        {
            DbClient = dbClient;
            Control = control;
            Args = args;
        }

        public PSComDBClient DbClient { get; private set; }

        public Control Control { get; private set; }

        public ValidationDataArgs Args { get; private set; }
    }

    /// <summary>A name that is not valid.</summary>
    internal class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }

    /// <summary>Checks of names and the resources the servers view secures.</summary>
    internal static class TypeHelper
    {
        private const int MaximumNameLength = 64;

        /// <summary>A name must be given, fit its column and differ from the other servers' names.</summary>
        public static void ValidateName(ValidationData data)
        {
            string name = (data.Args.Name ?? string.Empty).Trim();
            if (name.Length == 0)
                throw new ValidationException(Strings.ThisRecord + ": " + StringResources.SR.GetString("Validation.NameRequired"));
            if (name.Length > MaximumNameLength)
                throw new ValidationException(StringResources.SR.GetString("Validation.NameTooLong", MaximumNameLength));
            if (data.Args.Section == AdministratorPath.Section.Server &&
                ServerHelper.ServerList().Any(s => s.Id != data.Args.Id && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ValidationException(StringResources.SR.GetString("Validation.NameInUse", name));
        }

        /// <summary>The resources of the servers' services.</summary>
        public static IEnumerable<ResourceObject> GetResourceObjects()
        {
            return ServerHelper.ServerList().Select(s => new ResourceObject("Context:Servers", s.Name));
        }
    }

    /// <summary>The result of one EDI check.</summary>
    internal class EdiCheckItemStatus
    {
        public enum Status
        {
            NotChecked,
            Passed,
            Failed
        }

        public EdiCheckItemStatus(Status status, string statusText)
        {
            CheckStatus = status;
            StatusText = statusText;
        }

        public Status CheckStatus { get; private set; }

        public string StatusText { get; private set; }

        public Image StatusImage
        {
            get {
                return CheckStatus == Status.Failed ? SystemIcons.Error.ToBitmap()
                    : CheckStatus == Status.Passed ? SystemIcons.Information.ToBitmap() : null;
            }
        }
    }

    /// <summary>
    /// The EDI web service of a server and its checks: the web site answers, the site is reached over
    /// SSL only, its certificate is valid, and its test page answers.
    /// </summary>
    internal class EdiService
    {
        public EdiService(Uri serviceUrl)
        {
            ServiceUrl = serviceUrl;
            WebSiteStatus = SslEncryptionStatus = EvritroCertificateStatus = EdiTestStatus =
                new EdiCheckItemStatus(EdiCheckItemStatus.Status.NotChecked, string.Empty);
        }

        public event EventHandler OnStatusChanged;

        public Uri ServiceUrl { get; private set; }

        public bool IsLoaded { get; private set; }

        public EdiCheckItemStatus WebSiteStatus { get; private set; }

        public EdiCheckItemStatus SslEncryptionStatus { get; private set; }

        public EdiCheckItemStatus EvritroCertificateStatus { get; private set; }

        public EdiCheckItemStatus EdiTestStatus { get; private set; }

        /// <summary>Runs the checks and tells the listeners.</summary>
        public void UpdateStatus()
        {
            bool certificateValid = true;
            WebSiteStatus = Check(ServiceUrl, (o, certificate, chain, errors) => {
                certificateValid = errors == SslPolicyErrors.None;
                return true;
            });
            SslEncryptionStatus = ServiceUrl.Scheme == Uri.UriSchemeHttps
                ? new EdiCheckItemStatus(EdiCheckItemStatus.Status.Passed, ServiceUrl.Scheme)
                : new EdiCheckItemStatus(EdiCheckItemStatus.Status.Failed, ServiceUrl.Scheme);
            EvritroCertificateStatus = new EdiCheckItemStatus(
                certificateValid ? EdiCheckItemStatus.Status.Passed : EdiCheckItemStatus.Status.Failed, string.Empty);
            EdiTestStatus = Check(new Uri(ServiceUrl, "test"), null);
            IsLoaded = true;
            EventHandler handler = OnStatusChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static EdiCheckItemStatus Check(Uri url, RemoteCertificateValidationCallback validation)
        {
            try {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = 10000;
                if (validation != null)
                    request.ServerCertificateValidationCallback = validation;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    return new EdiCheckItemStatus(EdiCheckItemStatus.Status.Passed, ((int)response.StatusCode) + " " + response.StatusDescription);
            } catch (WebException e) {
                return new EdiCheckItemStatus(EdiCheckItemStatus.Status.Failed, e.Message);
            }
        }
    }
}

namespace ElteLix.Administrator
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using ElteLix.Administrator.ContextViews.Servers;

    /// <summary>Filling and reading the server combo boxes.</summary>
    public static class ServerHelper
    {
        /// <summary>The servers the console shows.</summary>
        public static IEnumerable<Server> ServerList()
        {
            return AdminGlobal.adminSnapIn.ServerList;
        }

        /// <summary>Prepares a read-only combo box of servers with a prompt as its first entry.</summary>
        public static void InitializeServerComboBox(System.Windows.Forms.ComboBox comboBox, string prompt)
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Items.Clear();
            comboBox.Items.Add(prompt);
            comboBox.SelectedIndex = 0;
        }

        public static void LoadAvailableServers(System.Windows.Forms.ComboBox comboBox, IEnumerable<Server> servers)
        {
            foreach (Server server in servers)
                comboBox.Items.Add(server);
        }
    }

    /// <summary>The roles a server plays.</summary>
    public enum ServerType
    {
        Unknown,
        MainServer,
        Slave,
        CACHE,
        MainCACHE,
        Device,
        Queue,
        IDLE
    }

    /// <summary>The servers context as a securable resource; also the refresh callback of one server's panel.</summary>
    public class ServerResourceObject : ResourceObject
    {
        public ServerResourceObject()
            : base("Context:Servers", string.Empty)
        {
        }

        /// <summary>The server whose panel a refresh with this callback argument updates.</summary>
        public int ServerId { get; set; }
    }
}
