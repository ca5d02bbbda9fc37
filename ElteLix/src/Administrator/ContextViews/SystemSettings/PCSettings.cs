/*
 * Setting ids numbered explicitly and without gaps from ExternalName at 0 to PrintCenterHost at
 * 17; because each value is written out, a new member needs the next free number rather than a
 * position.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public enum PCSettings
    {
        ExternalName = 0,
        ChargingModel = 1,
        PromptConfirmationDialog = 2,
        AllowAddFunds = 3,
        DisplayPrintButton = 4,
        FinishingOptionsDuplex = 5,
        FinishingOptionsMono = 6,
        FinishingOptionsDefaultPageSize = 7,
        FinishingOptionsPagesPerSide = 8,
        FinishingOptionsCopies = 9,
        MaximumAllowedUpload = 10,
        WebUpload = 11,
        FinishingOptionsUpdate = 12,
        GuestAccounts = 13,
        URI = 14,
        ClientLinks = 15,
        GuestAccountDurationDays = 16,
        PrintCenterHost = 17
    }
}
