/*
 * Flag values for password rules, so Mandatory and Strong can be combined.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings {
    using System;

    [Flags]
    public enum PasswordPolicy {
        None = 0,
        Mandatory = 1,
        Strong = 2
    }
}
