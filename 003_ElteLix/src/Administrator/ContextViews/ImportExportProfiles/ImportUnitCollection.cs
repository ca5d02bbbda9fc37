namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using ElteLix.Administrator.StringResources;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class ImportUnitCollection : Collection<ImportUnit>
    {
        public ImportUnitCollection()
        {
        }

        public override string ToString()
        {
            if (base.Count == 1)
            {
                return base[0].ToString();
            }
            return ("(" + SR.GetString("ImportProfile.Unit.Collection") + ")");
        }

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
