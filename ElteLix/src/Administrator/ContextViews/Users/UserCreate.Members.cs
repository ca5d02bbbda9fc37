using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>
    /// The new user's settings that the insert hands to the database. None is edited in this console, so the
    /// insert sends their defaults (the server-side privileges as null: the server applies the role's).
    /// </summary>
    public partial class UserCreate
    {
        // server-side privileges
        [Browsable(false)] public bool AllowSystemAuthentication { get; set; }
        [Browsable(false)] public bool Server { get; set; }
        [Browsable(false)] public bool Service { get; set; }
        [Browsable(false)] public bool Offload { get; set; }
        [Browsable(false)] public bool Shadow { get; set; }
        [Browsable(false)] public bool Virtual { get; set; }
        [Browsable(false)] public bool Web { get; set; }
        [Browsable(false)] public bool Moodle { get; set; }
        [Browsable(false)] public bool Share { get; set; }
        [Browsable(false)] public bool Administrator { get; set; }
        [Browsable(false)] public bool Helpdesk { get; set; }

        // user interface
        [Browsable(false)] public bool AllowPrint { get; set; }
        [Browsable(false)] public bool AllowPrintOverride { get; set; }
        [Browsable(false)] public bool AllowSetup { get; set; }
        [Browsable(false)] public bool AllowStream { get; set; }

        // quotas
        [Browsable(false)] public bool QuotaPeriodicUpdate { get; set; }
        [Browsable(false)] public double? QuotaPeriodicAllocation { get; set; }
        [Browsable(false)] public CurrencyType PeriodicAllocationCurrencyType { get; set; }
        [Browsable(false)] public bool QuotaPeriodicRollover { get; set; }
        [Browsable(false)] public bool QuotaControl { get; set; }
        [Browsable(false)] public bool QuotaControlUpdated { get; set; }
        [Browsable(false)] public double? QuotaControlAllocation { get; set; }
        [Browsable(false)] public CurrencyType QuotaControlAllocationCurrencyType { get; set; }
        [Browsable(false)] public bool QuotaControlRollover { get; set; }
        [Browsable(false)] public double? QuotaControlCollection { get; set; }
        [Browsable(false)] public CurrencyType QuotaControlCollectionCurrencyType { get; set; }
        [Browsable(false)] public bool DisableAccountLimits { get; set; }

        /// <summary>The web service server the user is registered with (0 for none).</summary>
        [Browsable(false)] public int Web_service_server { get; set; }
    }
}
