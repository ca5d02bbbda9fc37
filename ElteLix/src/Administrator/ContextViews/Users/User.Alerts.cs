/*
 * What a user's creation and duplicate check report: the alert that a user was created (written to
 * the console's log under the alert's level and type) and the users that already hold a logon name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrintJobs;

namespace ElteLix.Administrator.ContextViews.Users
{
    internal enum AlertLevel
    {
        Low,
        Medium,
        High
    }

    internal enum AlertType
    {
        Information,
        Warning,
        Error
    }

    internal enum AlertTargetType
    {
        User,
        Group
    }

    /// <summary>The alerts an administrator can have raised about the assets.</summary>
    internal static class AssetAlertProperties
    {
        public const string EnabledUserAlarm = "EnabledUserAlarm";
    }

    internal static class AlertSubscription
    {
        /// <summary>Reports that the entity was created: the alert goes to the console's log.</summary>
        public static void EntityCreate(string alert, AlertLevel level, AlertType type, AlertTargetType target, string name)
        {
            EventLogService.Write(EventLogFileCategory.ADMINISTRATOR, EventLogLevel.NORMAL,
                string.Format("{0}: {1} {2} created ({3}, {4})", alert, target, name, level, type));
        }
    }

    /// <summary>A user whose logon name another user already holds.</summary>
    internal class PSDuplicateDataObjectException : DuplicateDataObjectException
    {
        public PSDuplicateDataObjectException(ElteLix.Administrator.Module.Alerts.DuplicateUserAlert alert)
            : base(alert.Message)
        {
        }
    }
}

namespace ElteLix.Administrator.Module.Alerts
{
    using ElteLix.Administrator.ContextViews;
    using ElteLix.Administrator.ContextViews.Users;

    internal static class Alert
    {
        public static DuplicateUserAlert UserAlert(string logonId)
        {
            return new DuplicateUserAlert(logonId);
        }
    }

    /// <summary>The users that hold a logon name.</summary>
    internal class DuplicateUserAlert
    {
        private readonly string logonId;

        public DuplicateUserAlert(string logonId)
        {
            this.logonId = logonId;
        }

        public string Message
        {
            get { return string.Format("The logon name '{0}' is already in use.", this.logonId); }
        }

        /// <summary>The ids of at most limit users with the logon name.</summary>
        public IEnumerable<int> Duplicates(int limit)
        {
            return BindingListCache.Cache.Populate<User>().Where(u => string.Equals(u.LogonId, this.logonId, StringComparison.OrdinalIgnoreCase))
                .Select(u => u.Id).Take(limit).ToList();
        }
    }
}
