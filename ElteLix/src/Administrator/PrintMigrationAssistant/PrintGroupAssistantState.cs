using System.Linq;
using ElteLix.Administrator.ContextViews.PrintGroups;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>The state of the print migration assistant's print group page: the print group chosen or named.</summary>
    public class PrintGroupAssistantState
    {
        public PrintGroupAssistantState(ConfigurationAssistantDataObject configurationAssistantDataObject)
        {
            PrintGroup = configurationAssistantDataObject.PrintGroup;
        }

        public PrintGroup PrintGroup { get; private set; }
    }

    public partial class VerificationContext
    {
        /// <summary>True when the print group is named without errors and, unless only it counts, no queue has a failure.</summary>
        public bool CanContinue(PrintGroupAssistantState state, bool printGroupOnly = false)
        {
            return state.PrintGroup != null && !string.IsNullOrEmpty(state.PrintGroup.Name) && !state.PrintGroup.Errors.Any()
                && (printGroupOnly || ValidateAll());
        }
    }
}
