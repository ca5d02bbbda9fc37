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

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    using ElteLix.Administrator.ContextViews.JobCostMethods;
    using ElteLix.Uniprint.BaseComClient;

    public partial class PrintGroup
    {
        private PSComDBClient migrationClient;

        /// <summary>A new print group of the name, with the defaults of a new group, that the print migration assistant saves through the client.</summary>
        public static PrintGroup CreateByName(PSComDBClient dbClient, string name, string description)
        {
            return new PrintGroup { Name = name, Description = description, JobCostMethod = JobCostMethod.None, BannerTemplate = new TemplateText(null), migrationClient = dbClient };
        }

        /// <summary>Adds the print group's row as the console's own create does (a new group has no printers or queues yet).</summary>
        public void Save()
        {
            System.Data.DataTable result = (migrationClient ?? AdminGlobal.DBClient).Create(ProcedureEnum.proc_PrintGroup, new object[] {
                Name, Description, (int)PrintOption, PurgeTime, JobCostMethod.Id, null, null, (int)PrintGroupFlags, (int)BannerType, BannerPath, BannerTemplate.Data });
            Id = System.Convert.ToInt32(result.Rows[0]["PrintGroupID"]);
        }
    }
}
