using System;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>What the user view reads back from the balance dialog.</summary>
    public partial class BalanceUpdate
    {
        /// <summary>The update the dialog was opened for.</summary>
        public BalanceUpdateType UpdateType { get; set; }

        /// <summary>The first purse's amount in cents (the unit the purses are stored in), e.g. a new offline limit.</summary>
        public double Value
        {
            get { return Math.Round(Purse(1) * 100.0); }
        }

        /// <summary>The console's texts, as the dialog reads them.</summary>
        private static class SnapIn
        {
            public static class Resources
            {
                /// <summary>The text under the key, formatted with the count.</summary>
                public static string GetPluralisedFormattedString(string key, int count)
                {
                    return StringResources.SR.GetString(key, count);
                }
            }
        }
    }
}
