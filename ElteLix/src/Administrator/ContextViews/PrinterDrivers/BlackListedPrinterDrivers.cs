/*
 * Holds the driver-name patterns read from the BlackListedDrivers table and answers whether a
 * driver name matches any of them. The single instance is built on first access to Instance. Its
 * constructor runs PopulateBlackListedDrivers through the connection manager, so the table is read
 * once and later changes to it are not seen. A database failure goes to the exception handler. The
 * list then keeps whatever rows were added before the failure, possibly none, and with none no
 * name is blacklisted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Com;
using System.Text.RegularExpressions;

namespace ElteLix.Administrator.ContextViews.PrinterDrivers
{
    public class BlackListedPrinterDrivers
    {
        static BlackListedPrinterDrivers instance;

        private BlackListedPrinterDrivers()
        {
            this.Expressions = new List<Regex>();
            try
            {
                AdminGlobal.dbConnectionManager.RunAction(PopulateBlackListedDrivers);
            }
            catch (PSComException ex)
            {
                PSComDBClient.ExceptionHandler(ex);
            }
            catch (Exception ex)
            {
                PSComDBClient.ExceptionHandler(ex);
            }
        }

        public static BlackListedPrinterDrivers Instance
        {
            get
            {
                // The first read creates the instance and so triggers the database query; every
                // later read returns that same object.
                return instance ?? (instance = new BlackListedPrinterDrivers());
            }
        }

        public bool IsBlackListedDriver(string driverName)
        {
            // Patterns are tried in table order and the first match ends the loop, while an empty
            // list gives false. IsMatch is not anchored and ignores case, so the pattern "HP"
            // matches "hp LaserJet" and any other name containing it. A null driverName makes
            // IsMatch throw.
            foreach (Regex o in this.Expressions)
            {
                if (true == o.IsMatch(driverName))
                {
                    return true;
                }
            }

            return false;
        }

        #region Private

        protected List<Regex> Expressions { get; set; }

        private void PopulateBlackListedDrivers(PSComDBClient dbClient)
        {          
            dbClient.SQLBuilderSelect(PSComDBClient.Table.BlackListedDrivers);
            DataSet dataSet = PrinterDriver.GetData(dbClient);
            DataTable dataTable  = dataSet.Tables[0];

            foreach (DataRow dataRow in dataTable.EnumerateDataRows())
            {
                string driverName = dataRow.Fetch<string>("DriverName");
                // Each row's text is used as a regular expression, not a literal. Text that is not
                // a valid pattern makes the Regex constructor throw, which ends the loop in the
                // constructor's catch and leaves later rows unread.
                Expressions.Add(new Regex(driverName, RegexOptions.Compiled | RegexOptions.IgnoreCase));
            }
        }
        #endregion

    }
}
