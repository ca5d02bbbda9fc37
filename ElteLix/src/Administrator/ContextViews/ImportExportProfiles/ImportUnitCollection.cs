/*
 * Ordered list of a profile's import units with lookup by unit kind. Every insert records the
 * collection on the unit. The Unit indexer returns the first match or null, and
 * EnsureOneDefaultUnit uses it to add a default unit only when one is missing.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using ElteLix.Administrator.StringResources;
    using ElteLix.Administrator.ToolLauncher;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class ImportUnitCollection : Collection<ImportUnit>
    {
        public ImportUnitCollection()
        {
        }

        public override string ToString()
        {
            // Exactly one unit shows that unit's text; any other count, including zero, shows the
            // generic collection label.
            if (base.Count == 1)
            {
                return base[0].ToString();
            }
            return ("(" + SR.GetString("ImportProfile.Unit.Collection") + ")");
        }

        /// <summary>A unit added knows the collection it is in.</summary>
        protected override void InsertItem(int index, ImportUnit item)
        {
            // Collection<T> routes both Add and Insert through here, so every unit added either
            // way gets the back-reference.
            base.InsertItem(index, item);
            item.Collection = this;
        }

        /// <summary>Whether every one of the units is among these.</summary>
        public bool Contains(ImportUnitCollection units)
        {
            // Compares with the base list's default equality; an empty argument gives true.
            return units.All(u => base.Contains(u));
        }

        /// <summary>Adds the default unit when none of the units is the default one.</summary>
        public void EnsureOneDefaultUnit()
        {
            if (this[Unit.Default] == null)
            {
                base.Add(new ImportUnit(Unit.Default));
            }
        }

        /// <summary>
        /// Returns the first unit whose Unit equals the given one, or null when none does; a later
        /// duplicate is never returned.
        /// </summary>
        public ImportUnit this[Unit unit]
        {
            get
            {
                foreach (ImportUnit importUnit in this.Where<ImportUnit>(delegate (ImportUnit u) {
                    return u.Unit == unit;
                }))
                {
                    return importUnit;
                }
                return null;
            }
        }
    }
}
