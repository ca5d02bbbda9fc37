/*
 * The form as the move of queued jobs opens it: a list of print-group labels to choose from; the
 * chosen label and the release station are read after OK.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    partial class PrintJobActionForm
    {
        /// <summary>A print group offered by its label (the grid's device column shows the Name).</summary>
        private sealed class PrintGroupChoice
        {
            public PrintGroupChoice(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }

        public PrintJobActionForm(IEnumerable<string> printGroups, bool enablePrinterSelection) : this()
        {
            this.PrintJobActionFormType = PrintJobActionFormType.ChangePrintGroup;
            this.jobPasswordGroup.Visible = false;
            this.chargeUserGroup.Visible = false;
            this.destinationGroup.Visible = true;
            this.gridControl1.DataSource = printGroups.Select(name => new PrintGroupChoice(name)).ToList();
            this.UpdateButtons(this, System.EventArgs.Empty);
        }

        /// <summary>The label of the print group chosen in the list.</summary>
        public string SelectedPrintGroup
        {
            get
            {
                PrintGroupChoice choice = this.gridView1.GetRow(this.gridView1.FocusedRowHandle) as PrintGroupChoice;
                return choice == null ? null : choice.Name;
            }
        }

        /// <summary>The release station the jobs go to; the form offers none, so it stays unset.</summary>
        public string ReleaseStation { get; set; }
    }
}
