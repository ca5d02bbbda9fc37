using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Branches;

namespace ElteLix.Administrator.ContextViews.Computers
{
    partial class ComputerDataView
    {
        /// <summary>The branches the view shows (the displayed branch, else all).</summary>
        private List<Branch> Branches
        {
            get { return Branch.Branches.Cast<Branch>().Where(b => Branch.DisplayingBranch(b)).ToList(); }
        }
    }
}
