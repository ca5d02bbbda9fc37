using System.ComponentModel;
using System.Data;
using ElteLix.Uniprint.BaseComClient;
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

        /// <summary>Writes the bank's settings to the row that BankExecuteSelect made or stamped (procedure BankStore).</summary>
        protected void Store(PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("BankStore", CommandType.StoredProcedure, "@Id", Id, "@Name", Name,
                "@SourceOfIdentification", SourceOfIdentification == null ? string.Empty : SourceOfIdentification.Name,
                "@SourceOfPayment", SourceOfPayment == null ? string.Empty : SourceOfPayment.Name, "@CanTransferFunds", CanTransferFunds,
                "@Plugins", DataObjectHelpers.IsTrue(Plugins) ? 1 : 0, "@LogonIdAndPassword", LogonIdAndPassword, "@TryBlankPassword", TryBlankPassword,
                "@PasswordRequired", PasswordRequired, "@GuestCardTypes", GuestCardTypes == null ? "<data />" : GuestCardTypeDefinitionsToXml(),
                "@MaskLogonEntry", MaskLogonEntry, "@AutomaticCardRegistration", AutomaticCardRegistration, "@CardSwipe", CardSwipe);
        }
    }
}
