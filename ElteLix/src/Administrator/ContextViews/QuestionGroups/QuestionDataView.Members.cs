/*
 * The members the question view calls that its base views do not hold: the create dialog it hands
 * to the insert, the toolbar and task-pad groups, the scope of its node, the licence of the
 * popups feature, the search text and its database runner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    partial class QuestionDataView
    {
        /// <summary>The scopes a node can give the view (its Tag).</summary>
        enum Scope { AllTasks, AddHardware, Server, Client, ClientConfiguration, ClickCharge, ServerConfiguration, Explorer, Refresh, Help }

        /// <summary>The command of the configuration file the view edits.</summary>
        enum ConfigurationFileCommand { CLQuestion }

        /// <summary>The node's properties the view reads: its scope.</summary>
        class NodeProperties
        {
            public object Tag { get; set; }
        }

        /// <summary>A group of the task pad, with its actions.</summary>
        class TaskPadGroup
        {
            public readonly List<ContextViewMenuItem> SubItems = new List<ContextViewMenuItem>();
        }

        /// <summary>Asks the licence service for the popups feature.</summary>
        class Licence
        {
            public bool CanCreateQuestions(bool clientConfiguration)
            {
                return AdminGlobal.IsFeatureLicenced(PSLicence.ELicenceFeature.kBFPopups, false);
            }
        }

        ContextDialogBoxControl dialogBox;
        readonly List<ContextViewMenuItem> toolbarActionsList = new List<ContextViewMenuItem>();
        readonly TaskPadGroup[] taskpadItemGroups = { new TaskPadGroup(), new TaskPadGroup(), new TaskPadGroup(), new TaskPadGroup() };
        readonly Licence OperatingLicense = new Licence();

        ConfigurationFileCommand ConfigCommand { get; set; }

        string QTitle { get; set; }

        string SearchText { get; set; } = string.Empty;

        /// <summary>The questions' node configures the server: its scope is ServerConfiguration once the view is shown.</summary>
        NodeProperties ScopeNodeProperties
        {
            get { return new NodeProperties { Tag = FromView == null ? (object)null : Scope.ServerConfiguration }; }
        }

        /// <summary>The objects the grid lists.</summary>
        IList DataObjects
        {
            get { return (IList)Grid.List ?? new ArrayList(); }
        }

        Type CreateDataObjectType
        {
            get { return typeof(QuestionCreate); }
        }

        /// <summary>Inserts the object of the create dialog.</summary>
        void OnCreateItem(object sender, EventArgs e)
        {
            InsertRecord(dialogBox.DataObject, e);
        }

        void ExecuteServerDBAction(Action<PSComDBClient> action)
        {
            using (PSComDBClient dbClient = new PSComDBClient())
            {
                action(dbClient);
            }
        }
    }
}
