/*
 * The members the print-job views call on the job search panel: whether the search can run, the
 * search as one string (kept in the registry) and back, the print-group drop-down and the list of
 * print groups it offers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrintGroups;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>The print-group list's texts.</summary>
    static class PrintGroupsContextView
    {
        /// <summary>The item that stands for every print group (the views compare the drop-down's text with it).</summary>
        public const string AnyLabel = "All print groups";
    }

    public partial class PrintJobInputPanel
    {
        /// <summary>The print-group drop-down: its text and its items.</summary>
        public class DropDown
        {
            readonly DevExpress.XtraEditors.CheckedComboBoxEdit edit;

            public DropDown(DevExpress.XtraEditors.CheckedComboBoxEdit edit)
            {
                this.edit = edit;
            }

            public string Text
            {
                get { return edit.Text; }
            }

            public DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection Items
            {
                get { return edit.Properties.Items; }
            }
        }

        public DropDown PrintGroupDropDown
        {
            get { return new DropDown(checkedComboBoxEditPG); }
        }

        /// <summary>All print groups, as the console has loaded them; the drop-down offers them.</summary>
        public BindingList<PrintGroup> PrintGroups
        {
            get
            {
                BindingList<PrintGroup> printGroups = BindingListCache.Cache.Populate<PrintGroup>();
                if (printGroupList == null)
                    PrintGroupList = printGroups;
                return printGroups;
            }
        }

        public bool IsValidInput()
        {
            return CanFindJob;
        }

        /// <summary>The search as "user=…;groups=a,b;time=index".</summary>
        public string GetFilterString()
        {
            return "user=" + UserName + ";groups=" + string.Join(",", SelectedPrintGroupList.Select(pg => pg.Name)) + ";time=" + DateTimeFilterIndex;
        }

        /// <summary>Sets the controls from a search written by GetFilterString.</summary>
        public void SetFilterControlString(string filter)
        {
            foreach (string part in (filter ?? string.Empty).Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                    continue;
                string name = part.Substring(0, equals), value = part.Substring(equals + 1);
                if (name == "user")
                    UserName = value;
                else if (name == "groups" && PrintGroupList != null)
                    SelectedPrintGroupList = PrintGroupList.Where(pg => value.Split(',').Contains(pg.Name)).ToList();
                else if (name == "time")
                {
                    int index;
                    if (int.TryParse(value, out index))
                        DateTimeFilterIndex = index;
                }
            }
        }
    }
}
