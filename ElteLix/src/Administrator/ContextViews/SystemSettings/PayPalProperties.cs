
/*
 * Maps the PayPal category's rows in the settings table onto typed properties of one shared
 * object. DefineSettingNames ties each PPSettings key to its stored name, and the base constructor
 * loads the category through that map. Each property converts between the stored text and its own
 * type: amounts and fees go through StringDecimal/DecimalString, counts and polling intervals
 * through StringInt/IntString, and the rest stay raw strings. Setting a property writes the
 * converted text back only if it differs from the cached value.
 */
namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public class PayPalProperties : TablePropertyBase<PPSettings>
    {
        protected static PayPalProperties _instance = null;

        protected PayPalProperties() : base(PropertyCategory.PAYPAL)
        { }

        /// <summary>
        /// Runs from the base constructor before data is loaded, and rows whose name isn't listed
        /// here are skipped. A property whose key is absent logs an error and reads as empty text,
        /// or 0 for numeric properties. Each key may be added only once, because Dictionary.Add
        /// throws on a repeated key and that would fail construction.
        /// </summary>
        protected override void DefineSettingNames()
        {
            settingNames.Add(PPSettings.BusinessAccount, PropertyName.PAYPAL_BUSINESSACCOUNT);
            settingNames.Add(PPSettings.AddFundsButtonId, PropertyName.PAYPAL_ADDFUNDSBUTTONID);
            settingNames.Add(PPSettings.CreditCardTransactionFeesPaidBy, PropertyName.PAYPAL_CREDITCARDTRANSACTIONFEESPAIDBY);
            settingNames.Add(PPSettings.CurrencyCode, PropertyName.PAYPAL_CURRENCYCODE);
            settingNames.Add(PPSettings.DefaultTopupAmount, PropertyName.PAYPAL_DEFAULTTOPUPAMOUNT);
            settingNames.Add(PPSettings.MinTopupAmount, PropertyName.PAYPAL_MINTOPUPAMOUNT);
            settingNames.Add(PPSettings.MaxTopupAmount, PropertyName.PAYPAL_MAXTOPUPAMOUNT);
            settingNames.Add(PPSettings.MerchantPerTransactionFee, PropertyName.PAYPAL_MERCHANTPERTRANSACTIONFEE);
            settingNames.Add(PPSettings.PerTransactionFeePercentage, PropertyName.PAYPAL_PERTRANSACTIONFEEPERCENTAGE);
            settingNames.Add(PPSettings.PerTransactionFlatFee, PropertyName.PAYPAL_PERTRANSACTIONFLATFEE);
            settingNames.Add(PPSettings.PrintCenterSite, PropertyName.PAYPAL_PRINTCENTERSITE);
            settingNames.Add(PPSettings.ReturnUrl, PropertyName.PAYPAL_RETURNURL);
            settingNames.Add(PPSettings.DaysToKeepTransactionId, PropertyName.PAYPAL_DAYSTOKEEPTRANSACTIONID);
            settingNames.Add(PPSettings.FieldToStoreTrackId, PropertyName.PAYPAL_FIELDTOSTORETRACKID);
            settingNames.Add(PPSettings.PollingSecondsForIPNWithResponse, PropertyName.PAYPAL_POLLINGSECONDSFORIPNWITHRESPONSE);
            settingNames.Add(PPSettings.PollingSecondsForIPNWithoutResponse, PropertyName.PAYPAL_POLLINGSECONDSFORIPNWITHOUTRESPONSE);
            settingNames.Add(PPSettings.EvritroApiHost, PropertyName.PAYPAL_PHAROSAPIHOST);
        }

        /// <summary>
        /// Lazily created on first access and then reused.
        /// </summary>
        public static PayPalProperties Instance => _instance ?? (_instance = new PayPalProperties());

        public string BusinessAccount
        {
            // Plain string settings return the cached text unchanged; a missing one reads as the
            // empty string after an error is logged.
            get { return this[PPSettings.BusinessAccount]; }
            set { this[PPSettings.BusinessAccount] = value; }
        }

        public string AddFundsButtonId
        {
            get { return this[PPSettings.AddFundsButtonId]; }
            set { this[PPSettings.AddFundsButtonId] = value; }
        }

        public string CreditCardTransactionFeesPaidBy
        {
            get { return this[PPSettings.CreditCardTransactionFeesPaidBy]; }
            set { this[PPSettings.CreditCardTransactionFeesPaidBy] = value; }
        }

        public string CurrencyCode
        {
            get { return this[PPSettings.CurrencyCode]; }
            set { this[PPSettings.CurrencyCode] = value; }
        }

        public decimal DefaultTopupAmount
        {
            // Unparsable or missing text reads as 0. For example, "12.50" gives 12.50m under a
            // culture that uses '.' as its decimal separator, and the setter writes the value back
            // with the same current-culture formatting.
            get { return StringDecimal(this[PPSettings.DefaultTopupAmount]); }
            set { this[PPSettings.DefaultTopupAmount] = DecimalString(value); }
        }

        public decimal MinTopupAmount
        {
            get { return StringDecimal(this[PPSettings.MinTopupAmount]); }
            set { this[PPSettings.MinTopupAmount] = DecimalString(value); }
        }

        public decimal MaxTopupAmount
        {
            get { return StringDecimal(this[PPSettings.MaxTopupAmount]); }
            set { this[PPSettings.MaxTopupAmount] = DecimalString(value); }
        }

        public decimal MerchantPerTransactionFee
        {
            get { return StringDecimal(this[PPSettings.MerchantPerTransactionFee]); }
            set { this[PPSettings.MerchantPerTransactionFee] = DecimalString(value); }
        }

        /// <summary>
        /// Kept as raw text rather than a decimal, so any numeric conversion is left to the caller.
        /// </summary>
        public string PerTransactionFeePercentage
        {
            get { return this[PPSettings.PerTransactionFeePercentage]; }
            set { this[PPSettings.PerTransactionFeePercentage] = value; }
        }

        public decimal PerTransactionFlatFee
        {
            get { return StringDecimal(this[PPSettings.PerTransactionFlatFee]); }
            set { this[PPSettings.PerTransactionFlatFee] = DecimalString(value); }
        }

        public string PrintCenterSite
        {
            get { return this[PPSettings.PrintCenterSite]; }
            set { this[PPSettings.PrintCenterSite] = value; }
        }

        public string ReturnUrl
        {
            get { return this[PPSettings.ReturnUrl]; }
            set { this[PPSettings.ReturnUrl] = value; }
        }

        public uint DaysToKeepTransactionId
        {
            // The text is parsed as a 64-bit integer and then narrowed to uint, so "30" gives 30
            // and unparsable text gives 0.
            get { return StringInt(this[PPSettings.DaysToKeepTransactionId]); }
            set { this[PPSettings.DaysToKeepTransactionId] = IntString(value); }
        }

        public string FieldToStoreTrackId
        {
            get { return this[PPSettings.FieldToStoreTrackId]; }
            set { this[PPSettings.FieldToStoreTrackId] = value; }
        }

        public uint PollingSecondsForIPNWithResponse
        {
            get { return StringInt(this[PPSettings.PollingSecondsForIPNWithResponse]); }
            set { this[PPSettings.PollingSecondsForIPNWithResponse] = IntString(value); }
        }

        /// <summary>
        /// Uses the same integer conversion as the interval above, but under its own setting name,
        /// so the two intervals are stored independently.
        /// </summary>
        public uint PollingSecondsForIPNWithoutResponse
        {
            get { return StringInt(this[PPSettings.PollingSecondsForIPNWithoutResponse]); }
            set { this[PPSettings.PollingSecondsForIPNWithoutResponse] = IntString(value); }
        }

        public string EvritroApiHost
        {
            get { return this[PPSettings.EvritroApiHost]; }
            set { this[PPSettings.EvritroApiHost] = value; }
        }
    }
}
