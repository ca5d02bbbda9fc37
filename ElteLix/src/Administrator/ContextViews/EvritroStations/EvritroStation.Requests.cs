/*
 * The XML requests a station sends about its relations (the printers it releases to, the relation lists an update
 * carries, its terminal type) and the answers to them, worked over the server's tables: the temporary rows an update
 * reads (TempRows), the device-to-station joins (mfd_to_station) and the stations' terminal types (StationTerminalType).
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>A request: its document is filled by the caller before it is invoked.</summary>
    public class XmlContextRoot
    {
        private readonly XmlDocument request = new XmlDocument();

        public XmlDocument XmlRequestDocument { get { return this.request; } }
    }

    /// <summary>The answer to a request, under its Response element.</summary>
    public class XmlResponseDocument : XmlDocument
    {
        public XmlResponseDocument()
        {
            this.AppendChild(this.CreateElement("Response"));
        }

        internal XmlElement Add(string name, params object[] attributes)
        {
            XmlElement element = this.CreateElement(name);
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                element.SetAttribute((string)attributes[i], Convert.ToString(attributes[i + 1]));
            this.DocumentElement.AppendChild(element);
            return element;
        }
    }

    internal static class XmlContextRequests
    {
        /// <summary>Answers the request from the server's tables.</summary>
        public static object Invoke(this PSComDBClient dbClient, XmlContextRoot context)
        {
            XmlElement request = context.XmlRequestDocument.DocumentElement;
            XmlElement item = request.FirstChild as XmlElement;
            string command = request.GetAttribute("Command");
            XmlResponseDocument response = new XmlResponseDocument();

            switch (request.GetAttribute("Type"))
            {
                case "ComDBDataRelationServer":
                    // Data_Parent_Id: the relation list (0 for a new one); Resource_Parent_Id: the related object
                    int tempId = int.Parse(item.GetAttribute("Data_Parent_Id"));
                    object related = item.GetAttribute("Resource_Parent_Id"), relationType = item.GetAttribute("DataRelation_Parent_Id");
                    if (command == "Insert")
                    {
                        if (tempId == 0)
                            tempId = Convert.ToInt32(dbClient.ExecuteScalar("SELECT ifnull(max(TempId), 0) + 1 FROM TempRows"));
                        dbClient.ExecuteNonQuery("INSERT INTO TempRows (TempId, TableName, RelationType, Item) VALUES (@p0, @p1, @p2, @p3)",
                                                 tempId, "DataRelation", relationType, related);
                    }
                    else
                    {
                        dbClient.ExecuteNonQuery("DELETE FROM TempRows WHERE TempId = @p0 AND TableName = @p1 AND Item = @p2", tempId, "DataRelation", related);
                    }
                    response.Add("Relationship", "Id", tempId);
                    break;

                case "RelatedPrinters":
                    // the devices joined to the station; the join keeps no device kind, so each answers as a printer
                    foreach (DataRow row in dbClient.GetDataTable("SELECT mfd_id FROM mfd_to_station WHERE station_id = @p0", int.Parse(request.GetAttribute("Id"))).Rows)
                        response.Add("RelatedPrinters", "Id", row[0], "PrinterType", EvritroStation.PrinterType.Printer);
                    break;

                case "ComDBStationTerminalType":
                    dbClient.ExecuteNonQuery("INSERT OR REPLACE INTO StationTerminalType (StationId, StationIdentifier, PSI) VALUES (@p0, @p1, @p2)",
                                             int.Parse(item.GetAttribute("PS")), item.GetAttribute("SI"), item.GetAttribute("PSI"));
                    break;

                default:
                    throw new NotSupportedException(request.GetAttribute("Type"));
            }

            return response;
        }
    }

    public partial class EvritroStation
    {
        /// <summary>The kinds of device a station's related printers answer as.</summary>
        public enum PrinterType { Printer, Copier, MFP_Copyist, MFP_Printroom }

        /// <summary>A related printer, read from its RelatedPrinters answer (Id) and the device list.</summary>
        public class Printer : ControlledDevice
        {
            public Printer(XmlNode node)
            {
                this.Id = int.Parse(node.Attributes["Id"].Value);
                ControlledDevice device = Cache.Populate(typeof(ControlledDevice)).OfType<ControlledDevice>().FirstOrDefault(d => d.Id == this.Id);
                this.Name = device == null ? null : device.Name;
            }
        }

        public class Printroom : Printer
        {
            public Printroom(XmlNode node) : base(node) { }
        }

        public class PrintroomMFP : Printroom
        {
            public PrintroomMFP(XmlNode node) : base(node) { }
        }

        public class Copier : Printer
        {
            public Copier(XmlNode node) : base(node) { }
        }

        public class CopyistMFP : Copier
        {
            public CopyistMFP(XmlNode node) : base(node) { }
        }

        /// <summary>Sends the station's request to the server.</summary>
        protected XmlResponseDocument Invoke<T>(T context) where T : XmlContextRoot
        {
            return (XmlResponseDocument)AdminGlobal.DBClient.Invoke(context);
        }
    }
}
