using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class PerJobAttributeCosts
    {
        /// <summary>The method the costs belong to.</summary>
        private int jcmId;
        private string jcmName;

        /// <summary>The temporary id the costs were last written under, if any.</summary>
        private int? tempAttrCostsId;
        private int? perJobAttributeCostsId;

        private static class Debug
        {
            private static readonly HashSet<string> written = new HashSet<string>();

            /// <summary>Writes a debug line once, however often it is asked for.</summary>
            public static void WriteLineUnique(string message)
            {
                if (written.Add(message))
                    System.Diagnostics.Debug.WriteLine(message);
            }
        }
    }
}
