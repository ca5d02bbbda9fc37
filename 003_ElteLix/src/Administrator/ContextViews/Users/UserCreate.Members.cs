using System;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// The new user's settings that the insert hands to the database. None is edited in this console, so the
    /// insert sends their defaults (the server-side privileges as null: the server applies the role's).
    /// </summary>
    public partial class UserCreate
    {
        // server-side privileges
        public bool AllowSystemAuthentication { get; set; }
        public bool Server { get; set; }
        public bool Service { get; set; }
        public bool Offload { get; set; }
        public bool Shadow { get; set; }
        public bool Virtual { get; set; }
        public bool Web { get; set; }
        public bool Moodle { get; set; }
        public bool Share { get; set; }
        public bool Administrator { get; set; }
        public bool Helpdesk { get; set; }

        // user interface
        public bool AllowPrint { get; set; }
        public bool AllowPrintOverride { get; set; }
        public bool AllowSetup { get; set; }
        public bool AllowStream { get; set; }

        // quotas
        public bool QuotaPeriodicUpdate { get; set; }
        public double? QuotaPeriodicAllocation { get; set; }
        public CurrencyType PeriodicAllocationCurrencyType { get; set; }
        public bool QuotaPeriodicRollover { get; set; }
        public bool QuotaControl { get; set; }
        public bool QuotaControlUpdated { get; set; }
        public double? QuotaControlAllocation { get; set; }
        public CurrencyType QuotaControlAllocationCurrencyType { get; set; }
        public bool QuotaControlRollover { get; set; }
        public double? QuotaControlCollection { get; set; }
        public CurrencyType QuotaControlCollectionCurrencyType { get; set; }
        public bool DisableAccountLimits { get; set; }

        /// <summary>The web service server the user is registered with (0 for none).</summary>
        public int Web_service_server { get; set; }
    }
}
