using System.ComponentModel;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Banks
{
    public partial class Bank
    {
        /// <summary>The name of the context banks are listed under (filters show it).</summary>
        public const string ContextCategoryName = DataObjects.DataBank.CONTEXT_NAME;

        /// <summary>The access a user needs to see the bank (stations offer only banks the administrator may read).</summary>
        [Browsable(false)]
        public ResourceAccessLevels RequiredResourceAccess { get; set; }

        /// <summary>The bank's id as the server's procedures name it.</summary>
        [Browsable(false)]
        public int BankId { get { return Id; } }
    }
}
