using System;
using System.Collections.Generic;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>Reports the progress of a data-model update to whoever follows it.</summary>
    public class CurrentCallback
    {
        /// <summary>The data object type being updated.</summary>
        public string Current { get; set; }
    }

    /// <summary>
    /// Data-model updates that data objects make to their rows while a table is loaded
    /// (<see cref="PopulateResult.ModifiedDuringLoad"/>): whether the table must be read again, and their log.
    /// </summary>
    public static class PSComDataMigration
    {
        /// <summary>True when rows were changed during the load, so the table is read again.</summary>
        public static bool CheckDatabaseUpdate(PSComDBClient dbClient, List<Type> modifiedDuringLoad)
        {
            return modifiedDuringLoad.Count > 0;
        }

        /// <summary>Logs each updated type; versionNumber holds one entry per type, its order in the update.</summary>
        public static void LogUpdate(PSComDBClient dbClient, List<Type> modifiedDuringLoad, CurrentCallback callback, Action<string> progress, Func<Type, string> name, out double[] versionNumber)
        {
            versionNumber = new double[modifiedDuringLoad.Count];
            for (int i = 0; i < modifiedDuringLoad.Count; i++)
            {
                callback.Current = name(modifiedDuringLoad[i]);
                progress(callback.Current);
                ErrorLogging.Log("Data model updated: " + callback.Current);
                versionNumber[i] = i + 1;
            }
        }
    }
}
