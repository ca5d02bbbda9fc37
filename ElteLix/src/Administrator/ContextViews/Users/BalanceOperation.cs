/*
 * Kinds of balance change, with fixed numeric values from zero through three.
 */
namespace ElteLix.Administrator.ContextViews.Users {
    public enum BalanceOperation {
        Credit = 0,
        Debit = 1,
        Set = 2,
        BatchSetOfflineLimit = 3,
    }
}
