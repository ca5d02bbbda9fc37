using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Utilities;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Computers
{
    /// <summary>Implementation of Computer creation.
    /// </summary>
    [SRDisplayName("Computer.Insert.DisplayName")]
    [AdministratorHelpTopic(85010)]
    public class ComputerCreate : Computer, IDatabaseCreateAction
    {
        /// <summary>Creates and initializes a new instance of the <see cref="ComputerCreate"/> class.
        /// </summary>
        public ComputerCreate()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ComputerCreate"/> class.
        /// </summary>
        /// <param name="selectedObjects">The selected instances - this is used to pre-populate properties that are similar,
        /// this in turn makes it easier for the user to create new instances of the object.</param>
        public ComputerCreate(IEnumerable<DataObject> selectedObjects)
        {
            "Name".TrackChange(true);
            "DisplayName".TrackChange(true);
            "Active".TrackChange(true);
            "Description".TrackChange(true);

            if (selectedObjects.Count() > 1)
            {
                DataObject dataObject = selectedObjects.First();
                switch (dataObject.GetType().Name)
                {
                    case "Branch":
                        Branch = dataObject as Branch;
                        break;
                    case "Computer":
                        ComputerGroup = (dataObject as Computer).ComputerGroup;
                        break;
                }
                SelectBranchGroupType(Branch);
            }
            else
            {
                "ComputerGroup".PropertyValue(true);
                "ComputerType".PropertyValue(true);
            }
        }

        /// <summary>
        /// Select the branch, group type and type lists based on the selected branch.
        /// </summary>
        /// <param name="branch">The branch.</param>
        protected void SelectBranchGroupType(Branch branch)
        {
            ComputerTypes.ComputerType highestLevelBranchType = new Func<ComputerTypes.ComputerType>(delegate()
            {
                DataRow row = branch.DataRow;
                return ComputerTypes.ComputerType.ComputerTypeByNameQuiet(row[BranchType.BranchTypes.DataHelper.StringFieldName].ToString());
            })();

            this.ComputerGroup = ComputerGroups.ComputerGroup.Groups.Where(cg => cg.Branch == branch).FirstOrDefault();
            this.ComputerType = ComputerTypes.ComputerType.ComputerTypes.Cast<ComputerTypes.ComputerType>().Where(ct => ct == highestLevelBranchType).FirstOrDefault();
            if (this.ComputerType == null)
            {
                this.ComputerType = ComputerTypes.ComputerType.ComputerGeneric;
            }
        }

        /// <summary>Perform the (database) create action.
        /// </summary>
        /// <param name="dbClient">The database client.</param>
        public void Create(PSComDBClient dbClient)
        {
            int computerGroupId = ComputerGroup.Id;

            DataTable result = dbClient.ComputerCreate(Branch.Id, computerGroupId, Name, DisplayName, Description, ComputerType.Id, Active, OsType, VersionNumber, null);
            if (result.Rows.Count > 0)
            {
                DataRow row = result.Rows[0];

                Id = int.Parse(row["Id"].ToString());

                Refresh(dbClient);
            }
        }

        #region Properties
        /// <summary>Called when one of the properties changes.
        /// </summary>
        /// <param name="sender">The object that has changed.</param>
        /// <param name="e">Information about the property change.</param>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
        }

        /// <summary>Get the information message about the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property for which to get information.</param>
        /// <param name="reason">The explanation for the information.</param>
        /// <returns>The information message.</returns>
        public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            if (propertyName == "Name" && reason == InformationReason.LastUsed)
            {
                return new InformationMessage(SR.GetString("Computer.Name.Example"));
            }
            return base.GetInformationMessage(propertyName, reason);
        }
        #endregion Properties

        #region ISRRootName Members
        /// <summary>Gets the name of the SR root.
        /// </summary>
        public override string SRRootName
        {
            get { return "Computer"; }
        }
        #endregion ISRRootName Members
    }
}
