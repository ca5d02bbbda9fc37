/*
 * Caches one category of name/value settings from the settings table and exposes them through an
 * enum-keyed indexer. A derived class fills settingNames in DefineSettingNames, and the
 * constructor then calls ReloadData to read the category's rows into the cache. Indexer writes
 * update the cache, save to the database and raise PropertyChanged named after the enum key, so
 * bound controls see the property of that name. Static converters translate the stored text to
 * bool, uint, decimal and host values.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Com;
using ElteLix.Library;
using ElteLix.Uniprint.BaseComClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public abstract class TablePropertyBase<T> : INotifyPropertyChanged where T : struct // T must be an enum type but there's no way to specify that
    {
        #region Data-bindable properties

        /// <summary>
        /// True maps to the 'default' resource text and false to 'custom'. YesNoBool returns false
        /// only for 'custom' (case-insensitive), so empty or unrecognised text reads as true.
        /// </summary>
        protected static Func<bool, string> YesNoString = b => b ? PSSkinCurrentResources.CONFIG_DEFAULT : PSSkinCurrentResources.CONFIG_CUSTOM;
        protected static Func<string, bool> YesNoBool = s => String.Compare(s, PSSkinCurrentResources.CONFIG_CUSTOM, true) == 0 ? false : true;

        protected static Func<bool, string> AllowDenyString = b => b ? PSSkinCurrentResources.IDS_ALLOW : PSSkinCurrentResources.IDS_DENY;
        protected static Func<string, bool> AllowDenyBool = s => String.Compare(s, PSSkinCurrentResources.IDS_ALLOW, true) == 0 ? true : false;

        protected static Func<uint, string> IntString = i => i.ToString();
        /// <summary>
        /// TryParse leaves num at 0 on failure. The cast narrows to uint and can only throw in a
        /// checked context, where the catch turns the failure into 0.
        /// </summary>
        protected static Func<string, uint> StringInt = s =>
        {
            try
            {
                long num;
                Int64.TryParse(s, out num);
                return (uint)num;
            }
            catch (Exception)
            {
                return 0;
            }
        };

        protected static Func<uint, string> MBString = i =>
        {
            // Widening to ulong first keeps the product exact, since the largest uint times
            // 1,048,576 still fits; for example, 5 becomes "5242880".
            ulong x = (ulong)i * 1024 * 1024;
            return x.ToString();
        };
        protected static Func<string, uint> MBInt = s =>
        {
            long num;
            Int64.TryParse(s, out num);
            return (uint)(num / 1024 / 1024);
        };

        protected static Func<decimal, string> DecimalString = d => d.ToString();
        protected static Func<string, decimal> StringDecimal = s =>
        {
            decimal result;
            decimal.TryParse(s, out result);
            return result;
        };

        protected static Func<string, string> StringPercent = s => PSSkinCurrentResources.IDS_SENVIRONMENT_CALENDAR_DAYPREFIX + s;
        protected static Func<string, string> PercentString = p => p.Replace(PSSkinCurrentResources.IDS_SENVIRONMENT_CALENDAR_DAYPREFIX, "").Trim();

        protected static Func<string, string> UrlHostname = u =>
        {
            try
            {
                // new Uri needs an absolute URL. Relative or malformed text raises
                // UriFormatException, which is logged and turned into a placeholder.
                Uri url = new Uri(u);
                return url.Host;
            }
            catch (UriFormatException e)
            {
                Tracer.Error("Invalid URL {0} encountered when processing PrintCenter server name.", u);
                Tracer.Exception(e);
                return "<Invalid URL>";
            }
        };

        #endregion

        #region Data-bindable properties storage and loading

        /// <summary>
        /// The cache is keyed by stored setting name, not by enum key; the indexer and ReloadData
        /// translate between the two through settingNames.
        /// </summary>
        private Dictionary<string, string> settings = new Dictionary<string, string>();
        protected Dictionary<T, string> settingNames = new Dictionary<T, string>(); // derived class should populate and set this
        protected abstract void DefineSettingNames();

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private string Category;

        public TablePropertyBase(string category)
        {
            Category = category;
            // DefineSettingNames must run before ReloadData, because ReloadData keeps only rows
            // whose name appears in settingNames. A PSComException during loading is logged and
            // leaves the cache empty or partial, but the object is still built.
            DefineSettingNames();
            try
            {
                ReloadData();
            }
            catch (PSComException e)
            {
                Tracer.Exception(e);
            }
        }

        public string this[T key]
        {
            // get the setting value
            get
            {
                if (settingNames.ContainsKey(key))
                {
                    string settingName = settingNames[key];
                    if (settings.ContainsKey(settingName))
                        return settings[settingName];
                }
                // Reached when the key is unmapped or its row was not loaded. Callers get the
                // empty string, which the converters read as 0, false or true depending on the
                // converter.
                Tracer.Error("Unexpected internal error: settings[\"{0}\"] command was not found.", key);
                return "";
            }
            // set the setting value
            protected set
            {
                if (!settingNames.ContainsKey(key))
                {
                    Tracer.Error("Unexpected internal error: settingName[\"{0}\"] command was not found.", key);
                    return;
                }
                var settingName = settingNames[key];
                // Skipping unchanged values avoids a database write and a PropertyChanged event.
                // The cache is updated before the save, so a failing save leaves the cache holding
                // the new value.
                if (!settings.ContainsKey(settingName) || settings[settingName] != value)
                {
                    settings[settingName] = value;
                    AdminGlobal.dbConnectionManager.RunAsInvariant(dbClient =>
                    {
                        var table = dbClient.PCSETTINGS.Set(Category, settingName, value);
                    });
                    OnPropertyChanged(key.ToString());
                }
            }
        }

        public string ExplicitNullSetting(T key)
        {
            if (settingNames.ContainsKey(key))
            {
                string settingName = settingNames[key];
                if (settings.ContainsKey(settingName))
                    return settings[settingName];
            }
            // Unlike the indexer, an unmapped or unloaded setting yields null without logging,
            // which lets callers tell an absent setting from an empty one.
            return null; // not an error
        }

        public void ReloadData()
        {
            AdminGlobal.dbConnectionManager.RunAsInvariant(dbClient =>
            {
                DataTable dataTable = dbClient.PCSETTINGS.Get(Category, null).ToTable();
                foreach (DataRow r in dataTable.Rows)
                {
                    string value = r["PSC_VALUE"] as string;
                    var settingName = r["PSC_NAME"] as string;

                    // If several keys map to the same name, only the first one found is updated.
                    // Rows missing from the table leave any earlier cached values in place.
                    var keys = settingNames.Where(kv => kv.Value == settingName).Select(kv => kv.Key).ToList();
                    if (keys.Count > 0)
                    {
                        if (value == null)
                            value = "";
                        string settingName_1 = settingNames[keys[0]];
                        settings[settingName_1] = value;
                        OnPropertyChanged(keys[0].ToString());
                    }
                }
            });
        }

        #endregion
    }
}
