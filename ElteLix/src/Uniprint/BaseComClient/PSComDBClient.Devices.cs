namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// The states of a device that the server's connectivity check reports.
    /// </summary>
    public static class IFDRConfigurationClient5
    {
        public enum PrinterStatus
        {
            Ready,
            Busy,
            Offline,
            Error,
            NoConnection
        }
    }

    /// <summary>
    /// A server object: its id, its parent's, the name of its type and who last changed it.
    /// </summary>
    public class AdminObject
    {
        public int ObjectID { get; set; }

        public int? ParentID { get; set; }

        public string DescriptiveType { get; set; }

        public string UpdatedBy { get; set; }
    }

    /// <summary>
    /// The server's work on devices and its spooler, and the server objects.
    /// </summary>
    public partial class PSComDBClient
    {
        /// <summary>
        /// Runs the action on a client of the registry's connection, closed afterwards.
        /// </summary>
        public static void Execute(Action<PSComDBClient> action, string application = null)
        {
            using (PSComDBClient client = new PSComDBClient(application ?? typeof(PSComDBClient).Name))
                client.Execute(action);
        }

        /// <summary>
        /// Has the server try the device's address and port: its status and the address it reached.
        /// </summary>
        public IFDRConfigurationClient5.PrinterStatus DeviceGetIPStatus(int deviceId, string address, int port, int protocol,
                                                                        out string chosenAddress, out XElement stationState)
        {
            ArrayList answer = GetEquatedArguments(Conversation("@DEVICE_GET_IP_STATUS&device_id=" + deviceId + "&address=" + address +
                                                                "&port=" + port + "&protocol=" + protocol, 0));
            var status = (IFDRConfigurationClient5.PrinterStatus)Convert.ToInt32(answer[0]);
            chosenAddress = (string)answer[1];
            stationState = new XElement("StationState", new XAttribute("Id", deviceId), new XAttribute("Status", status),
                                        new XAttribute("Address", chosenAddress));
            return status;
        }

        /// <summary>
        /// Has the server read the device's make and model: {make, model}, empty where it could not.
        /// </summary>
        public string[] DeviceGetMakeModel(int deviceId, string address)
        {
            ArrayList answer = GetEquatedArguments(Conversation("@DEVICE_GET_MAKE_MODEL&device_id=" + deviceId + "&address=" + address, 0));
            return new[] { (string)answer[0], (string)answer[1] };
        }

        /// <summary>
        /// Writes the print job's spool data, as the print server holds it, to the file.
        /// </summary>
        public void SpoolDataToFile(string fileName, string printer, int jobId, string user)
        {
            ArrayList answer = GetEquatedArguments(Conversation("@GET_SPOOL_DATA&printer=" + printer + "&job_id=" + jobId + "&user=" + user, 0));
            System.IO.File.WriteAllBytes(fileName, Convert.FromBase64String((string)answer[0]));
        }

        private bool SpoolerCall(string request)
        {
            ArrayList answer = GetEquatedArguments(Conversation(request, 0));
            return answer != null && answer.Count > 0 && Convert.ToInt32(answer[0]) != 0;
        }

        /// <summary>
        /// Takes the printer off its port.
        /// </summary>
        public bool SpoolerDetachDevice(string printerName)
        {
            return SpoolerCall("@SPOOLER_DETACH_DEVICE&printer_name=" + printerName);
        }

        /// <summary>
        /// Puts the printer of the device on the port of the monitor.
        /// </summary>
        public bool SpoolerAttachDevice(int deviceId, string printerName, string monitorName, string portName)
        {
            return SpoolerCall("@SPOOLER_ATTACH_DEVICE&device_id=" + deviceId + "&printer_name=" + printerName +
                               "&monitor_name=" + monitorName + "&port_name=" + portName);
        }

        /// <summary>
        /// Sets the printer's basic properties; those left null stay as they are.
        /// </summary>
        public bool SpoolerSetPrinterLevel1(string printerName, string newPrinterName, string shareName, string driverName, string portName,
                                            string serverName, string location, string separatorFile, string comment, string parameters)
        {
            string[] names = { "new_printer_name", "share_name", "driver_name", "port_name", "server_name", "location", "separator_file", "comment", "parameters" };
            string[] values = { newPrinterName, shareName, driverName, portName, serverName, location, separatorFile, comment, parameters };
            string request = "@SPOOLER_SET_PRINTER_LEVEL1&printer_name=" + printerName;
            for (int i = 0; i < names.Length; i++)
                if (values[i] != null)
                    request += "&" + names[i] + "=" + values[i];
            return SpoolerCall(request);
        }

        private static List<AdminObject> AdminObjects(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => new AdminObject
            {
                ObjectID = Convert.ToInt32(row["ObjectID"]),
                ParentID = row["ParentID"] is DBNull ? (int?)null : Convert.ToInt32(row["ParentID"]),
                DescriptiveType = Convert.ToString(row["DescriptiveType"]),
                UpdatedBy = row["UpdatedBy"] is DBNull ? null : Convert.ToString(row["UpdatedBy"])
            }).ToList();
        }

        /// <summary>
        /// The server objects of the ids.
        /// </summary>
        public List<AdminObject> AdminGetObjects(List<int> objectIds)
        {
            return AdminObjects(Procedure("AdminGetObjects", objectIds));
        }

        /// <summary>
        /// The objects below the server object (a print server's queues).
        /// </summary>
        public List<AdminObject> GetAllChildren(int objectId)
        {
            return AdminObjects(Procedure("GetAllChildren", objectId));
        }
    }
}

namespace PSCommon
{
    using System;
    using System.Globalization;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// The print server's own state.
    /// </summary>
    public static class EvritroController
    {
        /// <summary>
        /// The server's time in UTC, asked through the client (null: a client of the registry's connection).
        /// </summary>
        public static DateTime GetServerGMTTime(PSComDBClient dbClient)
        {
            if (dbClient == null)
                using (var client = new PSComDBClient())
                    return GetServerGMTTime(client);
            string time = (string)dbClient.GetEquatedArguments(dbClient.Conversation("@GET_SERVER_GMT_TIME", 0))[0];
            return DateTime.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
