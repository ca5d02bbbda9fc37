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

        public static readonly IDictionary<PSQLSPID, string> PSQLSP =
            Enum.GetValues(typeof(PSQLSPID)).Cast<PSQLSPID>().ToDictionary(id => id, id => id.ToString());

        public static readonly IDictionary<PSQLFTABLEID, string> PSQLFTABLE =
            Enum.GetValues(typeof(PSQLFTABLEID)).Cast<PSQLFTABLEID>().ToDictionary(id => id, id => id.ToString());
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
