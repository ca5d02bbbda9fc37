using System;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Banks
{
    /// <summary>
    /// Bit-field enumeration indicating how card users will be identified when presenting at the station.
    /// </summary>
    [Flags]
    public enum AuthenticationModeType
    {
        /// <summary>
        /// Bit-field value indicating that no identifying details are needed.
        /// </summary>
        None = 0x0,
        
        /// <summary>
        /// Bit-field value indicating that the card may be identified using a card swipe.
        /// </summary>
        CardSwipe = 0x1,

        /// <summary>
        /// Bit-field value indicating that the card may be identified by entering a login ID (possibly) with a password.
        /// </summary>
        LogonIdandPassword = 0x2,
        
        /// <summary>
        /// Bit-field value indicating that if a card is unknown, it will be automatically allocated for the logged-on user.
        /// </summary>
        AutomaticCardRegistration = 0x4,

        MaskLogonEntry = 0x80,
    }
}
