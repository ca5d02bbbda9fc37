/*
 * Adds the insert path for a new computer group. The constructors set the defaults a new group
 * starts with and can take the branch from the first selected object. Create stages prompts and
 * permissions the same way Update does, calls INSFULLCOMPUTERGROUP, and stores the id the
 * procedure returns.
 */
using System;
using ElteLix.Administrator.ContextViews.GeneralSQLStatements;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.ContextViews.Holidays;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    [AdministratorHelpTopic(84010)]
    [SRDisplayName("ComputerGroup.Insert.DisplayName")]
    public class ComputerGroupCreate : ComputerGroup, IDatabaseCreateAction
    {
        /// <summary>
        /// Relies on the base constructor, which runs with no row and so also sets ShowExpressInfo
        /// to true.
        /// </summary>
        public ComputerGroupCreate()
        {
        }

        /// <summary>
        /// The implicit base call has already set these defaults; they are assigned again here. A
        /// selected Branch becomes the branch, and a selected ComputerGroup passes on its branch.
        /// An empty selection, or a first object of any other type, leaves the branch null.
        /// </summary>
        public ComputerGroupCreate(IEnumerable<DataObject> selectedObjects) 
        {
            AllowStandAlone = true;
            CanExtend = true;
            ReservationType = ReservationTypeFlags.All;
            ExpressReservation = true;
            ShowExpressInfo = true;
                
            ShowLibrarianLogon = false;

            if (selectedObjects.Count() > 0)
            {
                DataObject selected = selectedObjects.First();

                if (selected is Branch)
                {
                    Branch = selected as Branch;
                }
                else if (selected is ComputerGroup)
                {
                    Branch = (selected as ComputerGroup).Branch;
                }

            }
            
        }
 
        
        public void Create(PSComDBClient dbClient)
        {
            int? returnValue;

            int? limitTempID = dbClient.PromptTempInsert("T_LIMITPROMPT",
                                                         Limits.WhereApplied(Id).Select(x => x.Id));
            int? additionTempID = dbClient.PromptTempInsert("T_ADDINFOPROMPT",
                                                            AdditionalInformations.WhereApplied(Id).Select(x => x.Id));
            int? branchTempID = dbClient.PermissionTempInsert((UserGroupPermissions ?? new List<UITypeEditors.IListBoxItem>()).Select(x => x.Id), null,
                                                              GeneralSQLStatement.RelComputerGroupToUserGroup);

            DataObjectPropertyDescriptorCollection properties = DataObjectPropertyDescriptorCollection.Create(this);

            List<SqlParameter> parameters = new List<SqlParameter>();
            // Output parameter through which the procedure hands back the new group's id.
            parameters.Add(new SqlParameter("@OUTPUT_ID", System.Data.SqlDbType.Int) { Direction = System.Data.ParameterDirection.Output });
            parameters.Add(new SqlParameter("@COMPUTERGROUP", Name));
            parameters.Add(new SqlParameter("@BRANCH", Branch != null ? Branch.BranchValue : null));
            parameters.Add(new SqlParameter("@ACCESSTIME", AccessTime != null ? AccessTime.Id : (int?)null));
            parameters.Add(new SqlParameter("@HOLIDAYGROUP", Holiday != null ? Holiday.Id : (int?)null));
            parameters.Add(new SqlParameter("@ALLOWSTANDALONE", AllowStandAlone));
            parameters.Add(new SqlParameter("@CANEXTEND", CanExtend));
            parameters.Add(new SqlParameter("@DESCRIPTION", String.IsNullOrEmpty(Description) ? null : Description));
            parameters.Add(new SqlParameter("@STARTUPNOTICE", StartupNotice == null ? (int?)null : StartupNotice.Id ));
            parameters.Add(new SqlParameter("@REBOOTONLOGOFF", RebootOnLogoff));
            parameters.Add(new SqlParameter("@RESERVATIONTYPE", (int)ReservationType));
            parameters.Add(new SqlParameter("@EXPRESSRESERVATION", ExpressReservation));
            parameters.Add(new SqlParameter("@SHOWEXPRESSINFO", ShowExpressInfo));
            parameters.Add(new SqlParameter("@SHOWLIBRARIANLOGON", ShowLibrarianLogon));
            parameters.Add(new SqlParameter("@POWEROFF", PowerOff != null ? PowerOff.Minutes : null));
            parameters.Add(new SqlParameter("@LIMITPROMPT_TEMP_ID", limitTempID));
            parameters.Add(new SqlParameter("@ADDINFOPROMPT_TEMP_ID", additionTempID));
            parameters.Add(new SqlParameter("@BRANCH_TEMP_ID", branchTempID));
            
            dbClient.ExecuteStoredProcedure("INSFULLCOMPUTERGROUP", parameters, out returnValue);

            // The new id is read through the client by parameter name, not from the SqlParameter
            // object added above.
            Id = dbClient.GetOutPutParameterValue<Int32>("@OUTPUT_ID"); 
            
        }

        /// <summary>
        /// Uses "ComputerGroup" as the resource root, the same prefix as the resource keys on this
        /// class and its base.
        /// </summary>
        public override string SRRootName
        {
            get
            {
                return "ComputerGroup";
            }
        }

        
    }
}
