/*
 * The console services the data objects reach through one bridge: the error log of the admin
 * server, the method tracer, the logged-in name and the management-zone administrators; and
 * SRLocaliser, the data objects' string resources (no resource file ships: a key is its own text).
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Diagnostics;
    using System.Security.Principal;
    using ElteLix.Administrator.ContextViews.Roles;

    internal class LegacyBridge
    {
        public static readonly LegacyBridge Instance = new LegacyBridge();

        public static readonly MethodTracer Tracer = new MethodTracer();

        private readonly ErrorLog adminServerError = new ErrorLog();

        public ErrorLog AdminServerError
        {
            get { return this.adminServerError; }
        }

        public string LoginName(IIdentity identity)
        {
            return identity == null ? null : identity.Name;
        }

        /// <summary>
        /// Whether the logged-in administrator administers the zone: a full administrator
        /// administers every zone.
        /// </summary>
        public bool IsMzAdminForMz(ManagementZone managementZone)
        {
            return LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
        }

        public class ErrorLog
        {
            private readonly ComponentTracerInfo componentTracer = new ComponentTracerInfo();

            public ComponentTracerInfo ComponentTracer
            {
                get { return this.componentTracer; }
            }

            public void Log(Exception exception)
            {
                Trace.TraceError(exception.ToString());
            }

            public void LogFormattedWarning(string format, params object[] args)
            {
                Trace.TraceWarning(format, args);
            }

            public void CatastrophicFailure(string message)
            {
                Trace.TraceError(message);
            }
        }

        public class ComponentTracerInfo
        {
            private readonly TraceSettings settings = new TraceSettings();

            public TraceSettings Settings
            {
                get { return this.settings; }
            }
        }

        public class TraceSettings
        {
            public TraceSettings()
            {
                this.Level = ElteLix.Shared.Tracer.EventLevel.Informational;
            }

            public ElteLix.Shared.Tracer.EventLevel Level { get; set; }
        }

        public class MethodTracer
        {
            public void BeginMethod(string message)
            {
                Trace.WriteLine(message);
            }

            public void Warn(string message, string category)
            {
                Trace.TraceWarning(category + ": " + message);
            }

            public void Debug(string message, string category)
            {
                Trace.WriteLine(message, category);
            }
        }
    }

    internal class SRLocaliser
    {
        public static readonly SRLocaliser Instance = new SRLocaliser();

        private readonly ResourceStrings srmr = new ResourceStrings();

        public ResourceStrings SRmr
        {
            get { return this.srmr; }
        }

        public class ResourceStrings
        {
            public string GetString(string name)
            {
                return name;
            }
        }
    }
}

namespace ElteLix.Shared.Tracer
{
    public enum EventLevel
    {
        Informational,
        Debug,
    }
}
