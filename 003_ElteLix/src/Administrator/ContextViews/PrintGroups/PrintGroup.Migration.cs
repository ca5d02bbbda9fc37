using System.Collections.Generic;
using System.ComponentModel;
using ElteLix.Administrator.ConfigurationAssistant;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>A print group as the print migration assistant lists it: an asset, enabled unless the system owns it.</summary>
    public partial class PrintGroup
    {
        private List<string> errors = new List<string>();

        [Browsable(false)]
        public string Asset
        {
            get { return Name; }
            set { Name = value; }
        }

        [Browsable(false)]
        public AssetState State
        {
            get { return (_printGroupFlags & PrintGroupFlags.System) == 0 ? AssetState.Enabled : AssetState.Disabled; }
        }

        /// <summary>The messages of the last Validate.</summary>
        [Browsable(false)]
        public List<string> Errors
        {
            get { return errors; }
        }

        /// <summary>Checks that the print group has a name.</summary>
        public void Validate()
        {
            errors = string.IsNullOrEmpty(Name) ? new List<string> { MandatoryMessage("Name") } : new List<string>();
        }
    }
}
