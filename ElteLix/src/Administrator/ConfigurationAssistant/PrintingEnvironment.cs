/*
 * Printing setup choices whose display text comes from resource keys.
 */
namespace ElteLix.Administrator.ConfigurationAssistant
{
    using ElteLix.Administrator.StringResources;
    using System.ComponentModel;

    public enum PrintingEnvironment
    {
        [SRDescription("ConfigurationAssistant.PrintEnvironmentType.DirectPrinting")]
        DirectPrinting = 2,
        /// <summary>
        /// NotDefined is zero, the default of an unset value, and has an empty Description.
        /// </summary>
        [Description("")]
        NotDefined = 0,
        [SRDescription("ConfigurationAssistant.PrintEnvironmentType.SecureReleaseHere")]
        SecureReleaseHere = 1,

        // The print migration assistant's environments.
        IntegratedMultiFunctionPeripheral = 3,
        Windows = 4,
        TrackPrinting = 5,
        ExternalPeripheral = 6,
        ExternalLegacyPeripheral = 7,
        ManagedPeripheral = 8
    }
}
