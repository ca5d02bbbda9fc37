using System;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>A balance transaction the server refused, with the reason the user view reports.</summary>
    public class TransactionFailedException : Exception
    {
        public TransactionFailedException(TransactionReasonCode code, string message) : base(message)
        {
            this.Code = code;
        }

        public TransactionReasonCode Code { get; private set; }
    }
}
