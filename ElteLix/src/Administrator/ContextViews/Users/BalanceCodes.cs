namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>What a balance update does to the selected users.</summary>
    public enum BalanceUpdateType
    {
        CreditBalance,
        DebitBalance,
        SetBalance,
        SetOfflineLimit
    }

    /// <summary>Why the server refused a balance transaction.</summary>
    public enum TransactionReasonCode
    {
        None,
        LimitExceeded,
        LimitExceededFromDefault,
        OverDraftExceeded,
        DestinationPurseIdIsInvalid,
        InvalidUnitSetting
    }

    /// <summary>The result of archiving a user's transactions.</summary>
    public enum TransactionArchiveCode
    {
        OperationSuccess,
        OperationCanceled
    }

    /// <summary>Which transactions an archive takes.</summary>
    public enum TransactionSelectionCode
    {
        AllTransactions
    }
}
