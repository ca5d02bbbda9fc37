namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>Where a database action of a server runs: on that server alone.</summary>
    public enum PSComScope
    {
        PSDC_SRV_ONLY
    }

    /// <summary>The server's services.</summary>
    public static class PSComService
    {
        /// <summary>The kinds of log a service keeps (the activities panel selects one by its value).</summary>
        public enum ELogType
        {
        }
    }

    /// <summary>The server's licence as a securable resource: its reference type in the security resources.</summary>
    public class PSComSecurable
    {
        public string ReferenceType
        {
            get { return "Context:License Limits"; }
        }
    }

    /// <summary>The keys of the messages of common errors.</summary>
    public static class CommonException
    {
        public const string InvalidOperation = "InvalidOperation";
    }
}
