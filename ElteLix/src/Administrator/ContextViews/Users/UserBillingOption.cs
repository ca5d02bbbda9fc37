/*
 * Two billing options, each carrying an SRDescription resource key for its description text.
 */
namespace ElteLix.Administrator.ContextViews.Users {
    using ElteLix.Administrator.StringResources;

    public  enum UserBillingOption {
        [SRDescription("UserBillingOption.Advance.Description")]
        Advance,
        [SRDescription("UserBillingOption.Arrears.Description")]
        Arrears,
    }
}
