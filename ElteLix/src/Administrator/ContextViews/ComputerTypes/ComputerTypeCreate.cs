/*
 * Adds record creation to ComputerType, which names this subclass as its creation type. The
 * selection constructor can seed the branch from what is currently selected. Create inserts the
 * record through the create procedure, stores the returned id, writes the user-group and
 * alternative-type lists keyed by that id, reloads the row and then calls
 * UserListGroupDataView.AddPermissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.StringResources;
using SR = ElteLix.Administrator.Properties.Resources;
using ElteLix.Uniprint.BaseComClient;
using System.Data;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.Environments;
using ElteLix.Administrator.ContextViews.Computers;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Users;
using GCAasp = ElteLix.Administrator.Library.GlobalClientApplicationServicesProvider;
using Environment = ElteLix.Administrator.ContextViews.Environments.Environment;
using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    [AdministratorHelpTopic(86010), SRDisplayName("ComputerType.Insert.DisplayName")]
    public class ComputerTypeCreate : ComputerType, IDatabaseCreateAction
    {
        public ComputerTypeCreate()
            : base()
        {
        }

        /// <summary>
        /// Runs the parameterless base constructor implicitly, so the base ranges apply, then
        /// allows a null environment and lets environment and branch be auto-selected. Only the
        /// first selected object counts: a Branch is used directly, a ComputerType lends its own
        /// branch, and anything else leaves Branch unset. selectedObjects must not be null.
        /// </summary>
        public ComputerTypeCreate(IEnumerable<DataObject> selectedObjects)
        {
            this.GetPropertyDescriptor("Environment").SetAllowNull(true);
            this.GetPropertyDescriptor("Environment").SetCanAutoSelect(true);
            this.GetPropertyDescriptor("Branch").SetCanAutoSelect(true);

            if (selectedObjects.Count() > 0)
            {
                DataObject selected = selectedObjects.First();
                if (selected is Branch)
                {
                    this.Branch = selected as Branch;
                }
                else
                    if (selected is ComputerType)
                    {
                        this.Branch = ((ComputerType)selected).Branch;
                    }
            }
        }

        #region IDatabaseCreateAction Members

        public void Create(PSComDBClient dbClient)
        {
            GCAasp.Get().ValidateParameter("dbClient", dbClient);
            // Uses the same positional name/value pairing as Update but without the id, 12 entries
            // each. Unlike Update, a branch with Id 0 is sent as 0 rather than null.
            DataTable result = dbClient.InsertForUniPrint(DB_StoredProc_Create, false,
                new string[] { 
               DB_Param_ComputerTypeName,
               DB_Param_BranchID,
               DB_Param_Description,
               DB_Param_EnvironmentID,
               DB_Param_MaximumNormalReservationDuration,
               DB_Param_MinimumNormalReservationDuration,
               DB_Param_MaximumStandbyReservationDuration,
               DB_Param_MinimumStandbyReservationDuration,
               DB_Param_RequiresCustomStartupFile,
               DB_Param_AllowUsersMask,
               DB_Param_AlternativeComputerTypeIDList,
               DB_Param_SecurityWindowButtons},
                new string[] { 
                    GCAasp.Get().DataManager.GetClientValue(Name),
                    (this.Branch == null)? "null":Branch.Id.ToString(),
                    GCAasp.Get().DataManager.GetClientValue(Description),
                    (this.Environment == null)? "null":Environment.Id.ToString(),
                    GCAasp.Get().DataManager.GetClientValue(MaximumNormalReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MinimumNormalReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MaximumStandbyReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(MinimumStandbyReservationDuration),
                    GCAasp.Get().DataManager.GetClientValue(RequiresCustomStartupFile),
                    GCAasp.Get().DataManager.GetClientValue(((int)SecurityWindowButtons).ToString()),
                    GCAasp.Get().DataManager.GetClientValue(DBAlternativeComputerTypeIDs),
                    GCAasp.Get().DataManager.GetClientValue((int)SecurityWindowButtons)
                });

            // The new id is read from the temp-id column of the first result row. It must be set
            // before the list inserts and Refresh, which all key on Id.
            Id = Convert.ToInt32(result.Rows[0][DB_Param_TempID]);
            Nullable<int> temp_id = this.PermissionTempInsert(dbClient,UserGroupPermissions, 
                                                            Id, (int)RelationshipTypes.GroupUser);

            this.AlternativeTypesTempInsert(dbClient, AlternativeComputerTypes, temp_id);

            this.Refresh(dbClient);
            // Called last, once the new type and both of its lists have been stored and reloaded.
            UserListGroupDataView.AddPermissions();
        }

        #endregion

        public override string SRRootName
        {
            get { return SRUniprint.ComputerTypeCreate; }
        }
    }
}
