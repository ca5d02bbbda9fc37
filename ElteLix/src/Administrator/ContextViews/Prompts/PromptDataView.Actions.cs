using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    partial class PromptDataView
    {
        /// <summary>The actions of the view's action pane.</summary>
        private Collection<ContextViewMenuItem> ViewActionsList
        {
            get { return ActionsPaneCollection; }
        }

        /// <summary>What an action works on.</summary>
        private enum MMCActionDataObjectCondition
        {
            SelectedNode
        }

        /// <summary>
        /// An action that calls its methods (each taking the database client) on the objects the view has selected,
        /// then reloads the view when it lists one of the types the action changes.
        /// </summary>
        private class DataObjectViewAction : ContextViewMenuItem
        {
            private readonly PromptDataView view;

            public DataObjectViewAction(PromptDataView view)
            {
                this.view = view;
                Methods = new List<MethodInfo>();
                RefreshedDataObjectTypes = new List<Type>();
                AddAction(Run);
            }

            public MMCActionDataObjectCondition AppliesTo { get; set; }

            /// <summary>The text of the action (its DisplayName).</summary>
            public string ToolTipText
            {
                get { return DisplayName; }
                set { DisplayName = value; }
            }

            public string StatusBarText { get; set; }

            public List<MethodInfo> Methods { get; private set; }

            public List<Type> RefreshedDataObjectTypes { get; private set; }

            private void Run(object sender, EventArgs e)
            {
                List<DataObject> selected = view.SelectedObjects.ToList();
                AdminGlobal.dbConnectionManager.RunAction(dbClient =>
                {
                    foreach (DataObject dataObject in selected)
                        foreach (MethodInfo method in Methods.Where(m => m.DeclaringType.IsInstanceOfType(dataObject)))
                            method.Invoke(dataObject, new object[] { dbClient });
                });
                if (RefreshedDataObjectTypes.Contains(typeof(Prompt)))
                    view.RefreshRecordsNoThrow();
            }
        }
    }
}
