namespace PSComSO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The server's procedure and table-function names, by their ids.
    /// </summary>
    public static class Constants
    {
        public enum PSQLSPID
        {
            DBSP_CATEGORY_CREATE,
            DBSP_CATEGORY_UPDATE,
            DBSP_CATEGORY_DELETE,
            DBSP_CHARGINGMODEL_CREATE,
            DBSP_CHARGINGMODEL_UPDATE,
            DBSP_CHARGINGMODEL_DELETE,
            DBSP_COSTCENTERNODE_UPDATECHARGEMODEL
        }

        public enum PSQLFTABLEID
        {
            DBFT_ADMIN_CATEGORY_GET,
            DBFT_ADMIN_CMMODEL_GET
        }

        public enum PSQLPROP
        {
            IDPROP
        }

        public enum AdminConstants
        {
            AP_SQLEDI_XMLPROPERTIES
        }

        /// <summary>
        /// The server knows a console class by its name.
        /// </summary>
        public sealed class TypeNames
        {
            public string this[Type type]
            {
                get { return type.Name; }
            }
        }

        public static readonly TypeNames ClassType = new TypeNames();

        public static readonly TypeNames AdminObjectType = ClassType;

        public static readonly IDictionary<PSQLSPID, string> PSQLSP =
            Enum.GetValues(typeof(PSQLSPID)).Cast<PSQLSPID>().ToDictionary(id => id, id => id.ToString());

        public static readonly IDictionary<PSQLFTABLEID, string> PSQLFTABLE =
            Enum.GetValues(typeof(PSQLFTABLEID)).Cast<PSQLFTABLEID>().ToDictionary(id => id, id => id.ToString());
    }
}

namespace PSComSO.Security.Admin
{
    using System;
    using System.Data;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// The server-object calls, made on the database client of the id (PSComDBClient.ClientID).
    /// </summary>
    public static partial class AdministratorNet
    {
        private static DataTable Call(int clientId, string procedure, params object[] args)
        {
            return PSComDBClient.FromClientID(clientId).GetDataTable(procedure, args);
        }

        /// <summary>
        /// A new temporary table for the constraints of the context object between the two classes: its id.
        /// </summary>
        public static int DbGetMultiConstraintTempTable(int clientId, int contextObjectId, string availableClass, string selectedClass)
        {
            return Convert.ToInt32(Call(clientId, "DbGetMultiConstraintTempTable", contextObjectId, availableClass, selectedClass).Rows[0][0]);
        }

        /// <summary>
        /// Sets the charging model and rate of the category (cost-centre folder).
        /// </summary>
        public static void DbSetCatChargeRates(int clientId, int folderId, int chargingModelId, string rateName)
        {
            Call(clientId, "DbSetCatChargeRates", folderId, chargingModelId, rateName);
        }

        /// <summary>
        /// Reads the object's property into the value; one the object does not have leaves the value as it is.
        /// </summary>
        public static void AdminPropGetEx<T>(int clientId, int objectId, int propertyId, int length, ref T value)
        {
            DataTable table = Call(clientId, "AdminPropGet", objectId, propertyId);
            if (table.Rows.Count > 0 && !(table.Rows[0][0] is DBNull))
                value = (T)Convert.ChangeType(table.Rows[0][0], typeof(T));
        }

        public static void AdminPropSet<T>(int clientId, int objectId, int propertyId, ref T value)
        {
            Call(clientId, "AdminPropSet", objectId, propertyId, value);
        }
    }
}

namespace PSComSO.Foras
{
    /// <summary>
    /// The status a server object row has.
    /// </summary>
    public enum ObjectStatus
    {
        OS_DELETED = 0,
        OS_EXIST = 1
    }
}
