using ElteLix.Administrator.ContextViews.Branches;
using ElteLix.Administrator.ContextViews.ComputerGroups;
using ElteLix.Administrator.ContextViews.ComputerTypes;

namespace ElteLix.Administrator.ContextViews.Computers
{
    /// <summary>A new computer placed under the branch, group or type selected in the view.</summary>
    public partial class Computer
    {
        public Computer(Branch branch)
            : this()
        {
            this.Branch = branch;
        }

        public Computer(Branch branch, ComputerGroup computerGroup)
            : this(branch)
        {
            this.ComputerGroup = computerGroup;
        }

        public Computer(Branch branch, ComputerType computerType)
            : this(branch)
        {
            this.ComputerType = computerType;
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Computers
{
    /// <summary>A computer that can be placed in several branches at once by the create wizard.</summary>
    public interface IMultiBranch
    {
        bool MultiBranchSelected { get; set; }
    }
}
