/*
 * What the charging model and category saves call and the console lacked: an EDI station's stored
 * third-party charging setting (the station's AP_SQLEDI_XMLPROPERTIES admin property, not the EDI XML
 * configuration property of EvritroStations), the record of data changes that other consoles read
 * back, the readable message texts (what the resources hold, else the key), and the privilege names
 * the cost centre's permission checks use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>Whether an EDI station charges third parties, and with which charging model.</summary>
    public enum SelectionOption
    {
        Exclude = 0,
        IncludeWhenNoChargingModel = 1,
    }

    /// <summary>An EDI station's third-party charging setting as its admin property holds it.</summary>
    public class SqlEdiXmlProperty
    {
        public const int PropertyLength = sizeof(int);
        public SelectionOption ThirdPartyCharging;
        public string ChargingModel;
    }

    /// <summary>
    /// Records on the server which types of data object a console changed, so that other consoles
    /// read those objects again.
    /// </summary>
    public class ObjectSerializer
    {
        public static readonly ObjectSerializer Instance = new ObjectSerializer();
        public static readonly List<DataRow> SerializedDataObjectList = new List<DataRow>();

        public void SerializeDataChanges(string typeName, int clientId)
        {
            PSComDBClient.FromClientID(clientId).Execute("DataChangeSerialize", typeName);
        }

        public IEnumerable<DataRow> GetSerializedDataObjects(int clientId, string adminObjectType, int property)
        {
            return PSComDBClient.FromClientID(clientId).ExecuteDataTable("DataChangeObjects", adminObjectType, property).Rows.Cast<DataRow>().ToList();
        }
    }

    public static class PSSR
    {
        public static string GetString(string name, params object[] args)
        {
            return string.Format(ElteLix.Administrator.Resources.GetString(name), args);
        }
    }

    /// <summary>The privilege names of the cost centre's permission checks.</summary>
    public static class ResourcePrivilegeConstants
    {
        public const string Create = "Create";
        public const string Write = "Write";
    }
}
