/*
 * The services the data objects ask of the console: argument checks, and the text form in which a value
 * goes to a named-parameter procedure ("null" for no value).
 */
namespace ElteLix.Administrator.Library
{
    using System;
    using System.Globalization;

    public class GlobalClientApplicationServicesProvider
    {
        private static readonly GlobalClientApplicationServicesProvider instance = new GlobalClientApplicationServicesProvider();

        private readonly ClientDataManager dataManager = new ClientDataManager();

        public static GlobalClientApplicationServicesProvider Get()
        {
            return instance;
        }

        public ClientDataManager DataManager
        {
            get { return this.dataManager; }
        }

        public void ValidateParameter(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public class ClientDataManager
        {
            public string GetClientValue(object value)
            {
                if (value == null)
                {
                    return "null";
                }
                if (value is bool)
                {
                    return (bool)value ? "1" : "0";
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
