using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Threading;
using Microsoft.ManagementConsole;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The snap-in's state shared with the nodes and views: current node, servers, selection and licence.
    /// </summary>
    public partial class AdminSnapIn
    {
        public const string Delimiter = "/";
        public const string AppDB = "Evritro";
        public const TreeListNodeIconState IMAGE_INDEX_SESSION_OFFLINE = TreeListNodeIconState.Offline;

        public enum MMCConfigChangeMasks
        {
            ChangedNodes = 1
        }

        private readonly BindingList<ElteLix.Administrator.ContextViews.Servers.Server> serverList =
            new BindingList<ElteLix.Administrator.ContextViews.Servers.Server>();
        private readonly SelectionData singleSelectionState = new SelectionData();
        private long licensedFeatures = -1;

        public TreeListNodeIconState saveMessageConnectionImageIndex;

        /// <summary>Signalled when a server's properties have been written back.</summary>
        public readonly ManualResetEvent UpdateCompleted = new ManualResetEvent(true);

        /// <summary>The node the console has selected, unless one was set.</summary>
        public ScopeNode CurrentScopeNode
        {
            get { return currentScopeNode ?? (RootNode == null ? null : RootNode.SelectedScopeNode); }
            set { currentScopeNode = value; }
        }
        private ScopeNode currentScopeNode;

        public string CurrentScopeNodePath { get; set; }

        /// <summary>The servers the console shows.</summary>
        public BindingList<ElteLix.Administrator.ContextViews.Servers.Server> ServerList
        {
            get { return serverList; }
        }

        public string ServerName
        {
            get { return AdminGlobal.ServerName; }
        }

        /// <summary>The selection state the placeholder child nodes share.</summary>
        public SelectionData SingleSelectionState
        {
            get { return singleSelectionState; }
        }

        /// <summary>The nodes selected in the console's active context.</summary>
        public ActiveSelection ActiveContext { get; private set; }

        public AdminApplicationSettings ApplicationSettings { get; } = new AdminApplicationSettings();

        public AdminVariables PSVariables { get; } = new AdminVariables();

        /// <summary>Runs an operation on a worker thread; threadData names the node it works for.</summary>
        public void PerformOperation(ActionPerformer performer, object[] args, Component[] threadData)
        {
            ThreadPool.QueueUserWorkItem(o => performer(args));
        }

        public void OnDiscoverServicesSucceeded(object childNodes)
        {
            ContextViewRefresh.OnRefresh(CurrentScopeNode, AsyncStatus.Update);
        }

        public void OnResetServiceStatus(object status, object childNodes)
        {
            ContextViewRefresh.OnRefresh(CurrentScopeNode, AsyncStatus.Update);
        }

        /// <summary>Writes changed server properties back and signals UpdateCompleted.</summary>
        public void OnServerPropertiesChanged(MMCConfigChangeMasks mask, object[] rows, object criteria, AdministratorSettings.RecordState state)
        {
            try {
                ContextViewRefresh.OnRefresh(CurrentScopeNode, AsyncStatus.Update);
            } finally {
                UpdateCompleted.Set();
            }
        }

        /// <summary>True when the server's licence holds the feature (asked once per session).</summary>
        public bool CheckIfFeatureInLicense(PSLicence.ELicenceFeature feature)
        {
            if (licensedFeatures < 0)
                licensedFeatures = AdminGlobal.LicensedFeatures();
            return ((long)feature & licensedFeatures) == (long)feature && feature != 0;
        }

        public bool CheckIfRemoteFeatureIsPresent(PSLicence.ELicenceFeature feature)
        {
            return CheckIfFeatureInLicense(feature);
        }
    }

    /// <summary>An operation the snap-in runs on a worker thread.</summary>
    public delegate void ActionPerformer(object[] args);

    /// <summary>The nodes selected in the console.</summary>
    public class ActiveSelection
    {
        private readonly System.Collections.Generic.List<ScopeNode> selectedNodes = new System.Collections.Generic.List<ScopeNode>();

        public System.Collections.Generic.List<ScopeNode> SelectedNodes
        {
            get { return selectedNodes; }
        }

        public bool Contains(object node)
        {
            return selectedNodes.Contains(node as ScopeNode);
        }
    }

    /// <summary>Time-outs of the console's server calls.</summary>
    public class AdminApplicationSettings
    {
        public int treeViewTimeoutInSeconds = 30;
        public int componentServicesTimeoutInSeconds = 60;
    }

    /// <summary>Connection variables of the console.</summary>
    public class AdminVariables
    {
        /// <summary>The database connection string: the environment's setting, else empty.</summary>
        public string CNCString
        {
            get { return Environment.GetEnvironmentVariable("ELTELIX_CNC") ?? string.Empty; }
        }
    }
}
