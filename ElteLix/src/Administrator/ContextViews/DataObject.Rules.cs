using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews
{
    public abstract partial class DataObject
    {
        private readonly HashSet<string> disabledEntryRules = new HashSet<string>();
        private readonly Dictionary<string, bool> dependentData = new Dictionary<string, bool>();

        /// <summary>Switches off the entry rules of the property (an empty name: of every property).</summary>
        protected void DisableEntryRules(string propertyName)
        {
            this.disabledEntryRules.Add(propertyName ?? string.Empty);
        }

        /// <summary>Whether the entry rules of the property are switched off.</summary>
        public bool EntryRulesDisabled(string propertyName)
        {
            return this.disabledEntryRules.Contains(string.Empty) || this.disabledEntryRules.Contains(propertyName);
        }

        /// <summary>Sets whether the property's data depends on (is refreshed with) the others.</summary>
        protected void SetDependentData(string propertyName, bool dependent)
        {
            this.dependentData[propertyName] = dependent;
        }
    }
}
