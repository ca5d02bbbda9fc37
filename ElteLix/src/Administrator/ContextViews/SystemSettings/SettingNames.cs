using System.Resources;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>The categories of the system-settings tables.</summary>
    public static class PropertyCategory
    {
        public const string AUTHENTICATION = "AUTHENTICATION";
        public const string LOCALISATION = "LOCALISATION";
        public const string PAYPAL = "PAYPAL";
        public const string PRINTCENTRE = "PRINTCENTRE";
        public const string UPRELEASE = "UPRELEASE";
    }

    /// <summary>The names of the settings the system-properties pages read and write.</summary>
    public static class PropertyName
    {
        public const string AUTHENTICATION_KEEPMELOGGEDIN = "AUTHENTICATION_KEEPMELOGGEDIN";
        public const string LOCALISATION_DATEFORMAT = "LOCALISATION_DATEFORMAT";
        public const string LOCALISATION_TIMEFORMAT = "LOCALISATION_TIMEFORMAT";
        public const string PAYPAL_ADDFUNDSBUTTONID = "PAYPAL_ADDFUNDSBUTTONID";
        public const string PAYPAL_BUSINESSACCOUNT = "PAYPAL_BUSINESSACCOUNT";
        public const string PAYPAL_CREDITCARDTRANSACTIONFEESPAIDBY = "PAYPAL_CREDITCARDTRANSACTIONFEESPAIDBY";
        public const string PAYPAL_CURRENCYCODE = "PAYPAL_CURRENCYCODE";
        public const string PAYPAL_DAYSTOKEEPTRANSACTIONID = "PAYPAL_DAYSTOKEEPTRANSACTIONID";
        public const string PAYPAL_DEFAULTTOPUPAMOUNT = "PAYPAL_DEFAULTTOPUPAMOUNT";
        public const string PAYPAL_FIELDTOSTORETRACKID = "PAYPAL_FIELDTOSTORETRACKID";
        public const string PAYPAL_MAXTOPUPAMOUNT = "PAYPAL_MAXTOPUPAMOUNT";
        public const string PAYPAL_MERCHANTPERTRANSACTIONFEE = "PAYPAL_MERCHANTPERTRANSACTIONFEE";
        public const string PAYPAL_MINTOPUPAMOUNT = "PAYPAL_MINTOPUPAMOUNT";
        public const string PAYPAL_PERTRANSACTIONFEEPERCENTAGE = "PAYPAL_PERTRANSACTIONFEEPERCENTAGE";
        public const string PAYPAL_PERTRANSACTIONFLATFEE = "PAYPAL_PERTRANSACTIONFLATFEE";
        public const string PAYPAL_PHAROSAPIHOST = "PAYPAL_PHAROSAPIHOST";
        public const string PAYPAL_POLLINGSECONDSFORIPNWITHOUTRESPONSE = "PAYPAL_POLLINGSECONDSFORIPNWITHOUTRESPONSE";
        public const string PAYPAL_POLLINGSECONDSFORIPNWITHRESPONSE = "PAYPAL_POLLINGSECONDSFORIPNWITHRESPONSE";
        public const string PAYPAL_PRINTCENTERSITE = "PAYPAL_PRINTCENTERSITE";
        public const string PAYPAL_RETURNURL = "PAYPAL_RETURNURL";
        public const string PRINTCENTER_ADDFUNDS = "PRINTCENTER_ADDFUNDS";
        public const string PRINTCENTER_CHARGINGMODEL = "PRINTCENTER_CHARGINGMODEL";
        public const string PRINTCENTER_DISPLAYPRINTBUTTON = "PRINTCENTER_DISPLAYPRINTBUTTON";
        public const string PRINTCENTER_EXTERNALNAME = "PRINTCENTER_EXTERNALNAME";
        public const string PRINTCENTER_FINISHINGOPTIONS_COPIES = "PRINTCENTER_FINISHINGOPTIONS_COPIES";
        public const string PRINTCENTER_FINISHINGOPTIONS_DEFAULTPAGESIZE = "PRINTCENTER_FINISHINGOPTIONS_DEFAULTPAGESIZE";
        public const string PRINTCENTER_FINISHINGOPTIONS_DUPLEX = "PRINTCENTER_FINISHINGOPTIONS_DUPLEX";
        public const string PRINTCENTER_FINISHINGOPTIONS_MONO = "PRINTCENTER_FINISHINGOPTIONS_MONO";
        public const string PRINTCENTER_FINISHINGOPTIONS_PAGESPERSIDE = "PRINTCENTER_FINISHINGOPTIONS_PAGESPERSIDE";
        public const string PRINTCENTER_FINISHINGOPTIONS_UPDATE = "PRINTCENTER_FINISHINGOPTIONS_UPDATE";
        public const string PRINTCENTER_GUESTACCOUNTDURATIONDAYS = "PRINTCENTER_GUESTACCOUNTDURATIONDAYS";
        public const string PRINTCENTER_GUESTACCOUNTS = "PRINTCENTER_GUESTACCOUNTS";
        public const string PRINTCENTER_MAXIMUMALLOWEDUPLOAD = "PRINTCENTER_MAXIMUMALLOWEDUPLOAD";
        public const string PRINTCENTER_PRINTCENTERHOST = "PRINTCENTER_PRINTCENTERHOST";
        public const string PRINTCENTER_PROMPTCONFIRMATIONDIALOG = "PRINTCENTER_PROMPTCONFIRMATIONDIALOG";
        public const string PRINTCENTER_URI = "PRINTCENTER_URI";
        public const string PRINTCENTER_WEBUPLOAD = "PRINTCENTER_WEBUPLOAD";
        public const string PRINTCENTRE_CLIENTLINKS = "PRINTCENTRE_CLIENTLINKS";
        public const string SR_FREEREPRINTTAG = "SR_FREEREPRINTTAG";
        public const string SR_ONPRINTFAILURE = "SR_ONPRINTFAILURE";
    }

    /// <summary>The texts the settings tables store for their yes/no and allow/deny values: typed
    /// accessors over a ResourceManager; a name the resources do not hold stands for itself.</summary>
    public static class PSSkinCurrentResources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.ContextViews.SystemSettings.PSSkinCurrentResources", typeof(PSSkinCurrentResources).Assembly);

        public static string CONFIG_DEFAULT { get { return ResourceLookup.Get(resourceManager, "CONFIG_DEFAULT"); } }
        public static string CONFIG_CUSTOM { get { return ResourceLookup.Get(resourceManager, "CONFIG_CUSTOM"); } }
        public static string IDS_ALLOW { get { return ResourceLookup.Get(resourceManager, "IDS_ALLOW"); } }
        public static string IDS_DENY { get { return ResourceLookup.Get(resourceManager, "IDS_DENY"); } }
        public static string IDS_SENVIRONMENT_CALENDAR_DAYPREFIX { get { return ResourceLookup.Get(resourceManager, "IDS_SENVIRONMENT_CALENDAR_DAYPREFIX"); } }
    }
}
