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
    public partial class PrintGroup
    {
        private ElteLix.Uniprint.BaseComClient.PSComDBClient migrationClient;

        /// <summary>A new print group of the name that the print migration assistant saves through the client.</summary>
        public static PrintGroup CreateByName(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient, string name, string description)
        {
            return new PrintGroup { Name = name, Description = description, migrationClient = dbClient };
        }

        /// <summary>Adds the print group's row when it has none yet, else writes its name, description and print option.</summary>
        public void Save()
        {
            ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient = migrationClient ?? AdminGlobal.DBClient;
            if (Id == 0)
                Id = System.Convert.ToInt32(dbClient.ExecuteScalar("INSERT INTO PrintGroup (Name, Description, PrintOption) VALUES (@p0, @p1, @p2); SELECT last_insert_rowid();",
                    Name, Description ?? string.Empty, (int)PrintOption));
            else
                dbClient.ExecuteNonQuery("UPDATE PrintGroup SET Name = @p1, Description = @p2, PrintOption = @p3 WHERE PrintGroupID = @p0",
                    Id, Name, Description ?? string.Empty, (int)PrintOption);
        }
    }
}
