/*
 * Presents ComputerType objects through the DataObjectView base. Delete is offered only when no
 * selected ComputerType has ApplePrint set to ApplePrintEnum.IP. Both record counts skip loaded or
 * filtered entries whose runtime type is not exactly ComputerType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    partial class ComputerTypeDataView : DataObjectView
    {
        public ComputerTypeDataView()
            : base(typeof(ComputerType))
        {
        }

        void InitializeComponent()
        {
        }

        public override bool CanEnableDeleteAction(List<DataObject> selectedObjects)
        {
            // Disable delete action for ApplePrint on IP
            foreach (DataObject item in selectedObjects)
            {
                // The exact type comparison lets subclasses and other DataObjects through without
                // inspection, so only plain ComputerType items can block deletion.
                if (item.GetType() == typeof(ComputerType))
                {
                    ComputerType selectedComputerType = item as ComputerType;
                    if (selectedComputerType.ApplePrint == ComputerType.ApplePrintEnum.IP)
                    {
                        return false;
                    }
                }
            }

            // An empty selection also reaches this line, so it enables delete.
            return true;
        }

        public override int TotalRecordCount()
        {
            // The root "all computers" isn't a database object - don't count it
            return this.LoadedDataObjects.Where(dataObject => dataObject.GetType() == typeof(ComputerType)).Count();
        }

        public override int FilteredRecordCount()
        {
            // The same exact-type rule as TotalRecordCount, applied to the filtered list; e.g. one
            // root entry plus three computer types gives 3.
            int branchCount = 0;

            this.FilteredDataObjects.ForEach(dataObject =>
            {
                if (dataObject.GetType() == typeof(ComputerType))
                {
                    ++branchCount;
                }
            });

            return branchCount;
        }

        protected override void UpdateDetailView(List<DataObject> selectedObjects)
        {
        }
    }
}
