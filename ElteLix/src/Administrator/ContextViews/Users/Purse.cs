using System.ComponentModel;
using System.Data;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// A purse as the server holds it: its id and the purse group it belongs to (columns Id and PGID). The database
    /// client's Purse_Fetch reads these; the user view asks the purse's group which balance operations it allows.
    /// </summary>
    public class Purse : DataObject
    {
        public Purse()
        {
        }

        public Purse(DataRow dataRow) : base(dataRow)
        {
        }

        [Browsable(false)]
        public int Id { get; set; }

        [Browsable(false)]
        public int PGID { get; set; }
    }

    /// <summary>A purse group (columns Id, Name and Type): what kind of money its purses hold.</summary>
    public class PurseGroup : DataObject
    {
        public PurseGroup()
        {
        }

        public PurseGroup(DataRow dataRow) : base(dataRow)
        {
        }

        [Browsable(false)]
        public int Id { get; set; }

        public string Name { get; set; }

        public PurseGroupType Type { get; set; }
    }

    /// <summary>A printing purse cannot be credited; an external one (held elsewhere) cannot be debited or set.</summary>
    public enum PurseGroupType
    {
        Standard,
        Printing,
        External
    }
}
