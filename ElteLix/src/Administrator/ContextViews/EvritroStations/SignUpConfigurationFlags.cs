/*
 * Bit flags for sign-up station options, each with a localized description; they combine with OR,
 * for example PrintReceipt|ChangeLocation is 2|4 = 6.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [Flags]
    public enum SignUpConfigurationFlags
    {
        [SRDescription("SignUpConfigurationFlags.MakeScheduledReservations.Description")]
        MakeScheduledReservations = 0x1,

        [SRDescription("SignUpConfigurationFlags.PrintReceipt.Description")]
        PrintReceipt = 0x2,

        [SRDescription("SignUpConfigurationFlags.ChangeLocation.Description")]
        ChangeLocation = 0x4,

        /// <summary>
        /// GuestLogonDisabled is hidden from browsing, unlike the other three flags.
        /// </summary>
        [Browsable(false), SRDescription("SignUpConfigurationFlags.GuestLogonDisabled.Description")]
        GuestLogonDisabled = 0x8
    }
}
