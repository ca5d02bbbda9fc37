/*
 * Grid view over ComputerGroup objects. It enables delete only when every selected object is a
 * group, and it counts records either across the whole table or within the operator's branch
 * selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Branches;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    partial class ComputerGroupDataView : DataObjectView
    {
        public ComputerGroupDataView() : base(typeof(ComputerGroup))
        {

            
        }

        void InitializeComponent()
        {
            this.DataPropertyName = "COMPUTERGROUP";

            
        }

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            // An empty selection gives false, because TrueForAll alone is true for an empty list.
            return selectedObjects.TrueForAll(dataObject => dataObject is ComputerGroup == true) && selectedObjects.Count() > 0;
        }

        public override int TotalRecordCount()
        {
            return DataDirector.Current.ComputerGroupTable.TotalRecordCount(DataDirector.Current.ComputerGroupTable.TableName,
                db =>
                {
                    // Counts every group row, with no branch restriction.
                    return db.ExecuteScalarQuery<int>(String.Format(@"select count([ID])  from [DBO].[COMPUTERGROUPS]"));

                });

        }

        public override int FilteredRecordCount()
        {
            return DataDirector.Current.ComputerGroupTable.FilteredRecordCount(DataDirector.Current.ComputerGroupTable.TableName,
                 db =>
                 {

                     // Counts only the groups whose ID comes back from GET_SUB_COMPUTER_GROUPS for
                     // the operator's selected branch id.
                     return db.ExecuteScalarQuery<int>(String.Format(@"SELECT count(*)  FROM COMPUTERGROUPS WHERE ID IN
                                    (SELECT ID FROM (SELECT * FROM GET_SUB_COMPUTER_GROUPS({0})) A)", DataDirector.Current.OperatorBranchSelectionId));

                 });


        }
    }
}
