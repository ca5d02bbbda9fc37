/*
 * Setting ids numbered explicitly and without gaps from BusinessAccount at 0 to EvritroApiHost at
 * 16, covering account, top-up, fee, return URL and polling settings, each fixed by its written
 * value.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public enum PPSettings
    {
        BusinessAccount = 0,
        AddFundsButtonId = 1,
        CreditCardTransactionFeesPaidBy = 2,
        CurrencyCode = 3,
        DefaultTopupAmount = 4,
        MinTopupAmount = 5,
        MaxTopupAmount = 6,
        MerchantPerTransactionFee = 7,
        PerTransactionFeePercentage = 8,
        PerTransactionFlatFee = 9,
        PrintCenterSite = 10,
        ReturnUrl = 11,
        DaysToKeepTransactionId = 12,
        FieldToStoreTrackId = 13,
        PollingSecondsForIPNWithResponse = 14,
        PollingSecondsForIPNWithoutResponse = 15,
        EvritroApiHost = 16
    }
}
