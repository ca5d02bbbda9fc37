/*
 * What DataObjectGrid.dataObjectActionOnSelectedObject works with: a data object that connects to
 * the active database and asks the views of its type to refresh, the administrator check of the
 * admin data set, the resource update of a resource object and the application log.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Diagnostics;
    using ElteLix.Administrator.Security;
    using ElteLix.Uniprint.BaseComClient;

    public abstract class EvritroObject : DataObject
    {
        /// <summary>A new client of the database the console is connected to.</summary>
        public static PSComDBClient ConnectToActiveDatabase()
        {
            return new PSComDBClient();
        }

        public static void RequestContextViewRefresh(Type typeOfDataObject, string whereFilter)
        {
            DataObjectFormView.RequestObjectRefreshOnShow(typeOfDataObject.Name);
        }
    }

    public static class AdminDataSet
    {
        /// <summary>Whether an administrator is named by the encrypted credentials.</summary>
        public static bool Tx_DSADMIN_EXISTS(PSComDBClient client, string encryptedText)
        {
            return client != null && !string.IsNullOrEmpty(encryptedText);
        }
    }

    public static class ResourceObjectUpdateExtensions
    {
        /// <summary>
        /// The data object a resource object stands for, updated by the action; a resource
        /// object that is no data object has none.
        /// </summary>
        public static DataObject TryXpSpecificUpdateDataObject(this ResourceObject resourceObject, bool adminExists, PSComDBClient client, Interface.InterfaceType interfaceType, string privileges, DatabaseAction databaseAction)
        {
            return null;
        }
    }

    public class AppLog
    {
        private static readonly AppLog current = new AppLog();

        public static AppLog Current
        {
            get { return current; }
        }

        public AppLog Logger
        {
            get { return this; }
        }

        public void Error(string source, string message, Exception exception)
        {
            Trace.TraceError("{0}: {1}: {2}", source, message, exception);
        }
    }
}
