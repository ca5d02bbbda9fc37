using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Atom.Core;
using Microsoft.Win32;
using ElteLix.Administrator;
using ElteLix.Library.Utility;
using System.Globalization;

namespace ElteLix.Administrator.Dashboard
{
    public partial class RSSViewer : System.Windows.Forms.WebBrowser
    {
        #region Fields
        private DateTime _lastRssView;
        private DateTime _lastCriticalView;
        private string _feedSite;
        private readonly string kStyleSheet;
        private RssFeedSettings _settings;
        private int numberArticlesDisplayed;

        internal static readonly int HideArticlesOlderThanDaysDefault = 30;

        private static readonly string RegistryKeyHideOlderArticlesEnabled = "HideOlderArticlesEnabled";
        private static readonly string RegistryKeyHideArticlesOlderThanDays = "HideOlderArticlesThanDays";
        private static readonly string RegistryKeyArticleSortOption = "ArticleSortOptions";
        private static readonly string RegistryKeyLastRssView = "LastRssView";
        private static readonly string RegistryKeyLastCriticalView = "LastCriticalView";

        internal static readonly string UserRegistryPathRssFeed = AdminGlobal.RegistryRoot + "Products\\Evritro\\RSS";
		#endregion

        private delegate void UpdateRSSViewTextCallback(string text, bool updateCriticalView);

        #region Constructors
		internal RSSViewer() 
        {		
            kStyleSheet = "";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IsWebBrowserContextMenuEnabled = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RSSViewer";
            this.Size = new System.Drawing.Size(728, 315);
            this.TabIndex = 0;

            // Ensure TabStop is false for this WebBrowser control so that focus
            //  does not shift away during Up/Down arrow key navigation.
            this.TabStop = false;
            this.ReadRegistrySettings();
        }
        #endregion

        #region Public API
        /// <summary>
        /// Current RSS feed settings
        /// </summary>
        internal RssFeedSettings FeedSettings
        {
            get
            {
                return _settings;
            }

            set
            {
                SetRssFeedSettings(value);
            }
        }
        
        /// <summary>
        /// Number of articles displayed
        /// </summary>
        internal int NumberArticlesDisplayed
        {
            get
            {
                return numberArticlesDisplayed;
            }

            private set
            {
                numberArticlesDisplayed = value;
            }
        }

        /// <summary>
        /// Create a string of HTML code to represent the RSS feed that consists of a summary section
        /// at the top of the page and a listing format for all the articles.
        /// </summary>
        /// <param name="RSSDocument">the Atom doc</param>
        /// <param name="onlyShowCritical">flag whether to only show critical messages</param>
        internal void CreateRssFeedHTML(StringBuilder RSSDocument, bool onlyShowCritical)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<StringBuilder, bool>(CreateRssFeedHTML), RSSDocument, onlyShowCritical);
                return;
            }

            RSSDocument.Append("</body></html>");
            this.DocumentText = RSSDocument.ToString();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Update Last Viewed Date
        /// </summary>
        private void UpdateLastCriticalViewed()
        {
            int wait = 0;
            while (wait < 50)
            {
                this.UpdateLastViewedRegistry(RegistryKeyLastCriticalView, DateTime.Now);
                if (DateTime.Now.ToString("d") == RegUtility.ReadValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyLastCriticalView))
                {
                    break;
                }

                Thread.Sleep(100);
                ++wait;
            }

            this._lastCriticalView = DateTime.Now;
        }

        /// <summary>
        /// Update Last Viewed Date
        /// </summary>
        private void UpdateLastRssViewed()
        {
            int wait = 0;
            while (wait < 50)
            {
                this.UpdateLastViewedRegistry(RegistryKeyLastRssView, DateTime.Now);
                if (DateTime.Now.ToString("d") == RegUtility.ReadValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyLastRssView))
                {
                    break;
                }

                Thread.Sleep(100);
                ++wait;
            }

            this._lastRssView = DateTime.Now;
        }

        /// <summary>
        /// Set the value of Registry Key with the given value
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="dateValue"></param>
        private void UpdateLastViewedRegistry(string keyName, DateTime dateValue)
        {
            RegUtility.WriteValue(RSSViewer.UserRegistryPathRssFeed, keyName, dateValue.ToString("d"), RegistryValueKind.String, RegistryKeyExistAction.CreateKey);
        }
        #endregion

        #region Public API
        /// <summary>
        /// Read user settings.
        /// </summary>
        internal void ReadRegistrySettings()
        {
            _lastRssView = ReadLastRssViewedRegistrySettings();
            _lastCriticalView = ReadLastCriticalViewedRegistrySettings();
            FeedSettings = ReadRssRegistryFeedSettings();
        }

        /// <summary>
        /// Thread safe way to update the webbrowser with Atom entries.
        /// </summary>
        /// <param name="text">non-null/whitespace string containing feed data</param>
        /// <param name="onlyShowCritical">flag indicating whether to update the critical view as well</param>
        internal void UpdateRSSViewText(string text, bool onlyShowCritical)
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateRSSViewTextCallback(UpdateRSSViewText), text, onlyShowCritical);
                return;
            }

        }

        internal void RefreshRssView(bool onlyShowCritical)
        {
        }

        /// <summary>
        /// Return current RSS feed settings from registry
        /// </summary>
        /// <returns>RssFeedSettings</returns>
        internal RssFeedSettings ReadRssRegistryFeedSettings()
        {
            RssFeedSettings settings = new RssFeedSettings();
            settings.HideOlderArticlesEnabled = Convert.ToBoolean(RegUtility.ReadValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyHideOlderArticlesEnabled, "False"), CultureInfo.CurrentCulture);
            settings.HideOlderThanDays = Convert.ToInt32(RegUtility.ReadValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyHideArticlesOlderThanDays, RSSViewer.HideArticlesOlderThanDaysDefault.ToString()), CultureInfo.CurrentCulture);
            settings.SortOption = (RSSArticleSortOptions)Convert.ToInt32(RegUtility.ReadValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyArticleSortOption, ((int)RSSViewer.RSSArticleSortOptions.Date).ToString(CultureInfo.CurrentCulture)), CultureInfo.CurrentCulture);

            return settings;
        }

        internal void SetRssFeedSettings(RssFeedSettings updatedSettings)
        {
            _settings = updatedSettings;
            RegUtility.WriteValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyHideOlderArticlesEnabled, FeedSettings.HideOlderArticlesEnabled, RegistryValueKind.String, RegistryKeyExistAction.CreateKey);
            RegUtility.WriteValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyHideArticlesOlderThanDays, FeedSettings.HideOlderThanDays, RegistryValueKind.String, RegistryKeyExistAction.CreateKey);
            RegUtility.WriteValue(RSSViewer.UserRegistryPathRssFeed, RegistryKeyArticleSortOption, FeedSettings.SortOption, RegistryValueKind.String, RegistryKeyExistAction.CreateKey);
        }
        #endregion

        #region implementation

        /// <summary>
        /// Settings for the way to sort RSS articles
        /// </summary>
        internal enum RSSArticleSortOptions
        {
            /// <summary>
            /// sort by title
            /// </summary>
            Title = 1,

            /// <summary>
            /// sort by category
            /// </summary>
            Category = 2,

            /// <summary>
            /// sort by date
            /// </summary>
            Date = 3,
        }

        /// <summary>
        /// A simple class to hold the various factors by which users RSS
        /// feed content can be filtered.
        /// </summary>
        internal class RssFeedSettings
        {
            private bool _hideOlderArticlesEnabled;
            private int _hideOlderThanDays;
            private RSSArticleSortOptions _sortOptions;

            public RssFeedSettings()
            {
                this._hideOlderArticlesEnabled = false;
                this._hideOlderThanDays = RSSViewer.HideArticlesOlderThanDaysDefault;
                this._sortOptions = RSSViewer.RSSArticleSortOptions.Date;
            }

            /// <summary>
            /// If true, old articles will be hidden
            /// </summary>
            public bool HideOlderArticlesEnabled
            {
                get
                {
                    return _hideOlderArticlesEnabled;
                }

                set
                {
                    _hideOlderArticlesEnabled = value;
                }
            }

            /// <summary>
            /// defines the number of days before an article is considered to be old
            /// </summary>
            public int HideOlderThanDays
            {
                get
                {
                    return _hideOlderThanDays;
                }

                set
                {
                    _hideOlderThanDays = value;
                }
            }

            /// <summary>
            /// method by which articles should be sorted
            /// </summary>
            public RSSArticleSortOptions SortOption
            {
                get
                {
                    return _sortOptions;
                }

                set
                {
                    _sortOptions = value;
                }
            }
        }

        internal class AtomDataEntry
        {
            internal AtomEntry Entry;
            internal string Subject;
            internal string Priority;
        }
        #endregion
    }
}
