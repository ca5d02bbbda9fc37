/*
 * Maps numeric help ids to help file pages with an id query appended. The first read of HelpTopics
 * builds the single instance, whose constructor registers a list of HelpTopic ranges and then
 * sorts them by upper bound. Each range names a page and spans from its own lower constant up to
 * just below the next lower constant registered before it. Both GetHelpTopic overloads go through
 * MakeHelpTopic. With no id, MakeHelpTopic returns the topic string it was given. With an id, it
 * returns the page of the first range that holds the id, then "?id=" and the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator
{
    public class AdministratorHelpTopics
    {
        /// <summary>The help of the job cost methods: the cost configuration topic.</summary>
        public const int JobCostMethods = AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_COST_CENTER_CONFIGURATION_TOPIC_ID;

        /// <summary>The help of a new release station: the secure release topic.</summary>
        public const int CreateReleaseStation = AdministratorHelpTopicIds.SECURERELEASE_PAGE_TOPIC_ID;

        /// <summary>
        /// Holds the instance built by the first read of HelpTopics, and stays null until that
        /// read; every later read returns the same object.
        /// </summary>
        protected static AdministratorHelpTopics administratorHelpTopics;

        /// <summary>
        /// One registered range: Topic is the page path, and MakeHelpTopic matches ids from
        /// LowerTopicId inclusive up to UpperTopicId exclusive.
        /// </summary>
        private class HelpTopic
        {
            public HelpTopic(string topic, int lowerTopicId, int upperTopicId)
            {
                this.Topic = topic;
                this.LowerTopicId = lowerTopicId;
                this.UpperTopicId = upperTopicId;
            }

            /// <summary>
            /// Sets the same three properties as the constructor above, with the topic given last;
            /// the argument order is the only difference.
            /// </summary>
            public HelpTopic(int lowerTopicId, int upperTopicId, string topic)
            {
                this.Topic = topic;
                this.LowerTopicId = lowerTopicId;
                this.UpperTopicId = upperTopicId;
            }


            public string Topic { get; set; }

            public int LowerTopicId { get; set; }

            public int UpperTopicId { get; set; }

            
        }

        /// <summary>
        /// Filled once by RegisterHelpTopics and sorted at its end; MakeHelpTopic searches it in
        /// that sorted order.
        /// </summary>
        private List<HelpTopic> registeredHelpTopics;
        
        /// <summary>
        /// AdministratorHelpTopics constructor.
        /// </summary>
        private AdministratorHelpTopics()
        {
            // The list has to exist before RegisterHelpTopics adds to it, since every Add goes
            // through this property.
            this.RegisteredHelpTopics = new List<HelpTopic>();
            RegisterHelpTopics();

        }

        /// <summary>
        /// AdministratorHelpTopic Singleton.
        /// </summary>
        /// <returns>Returns AdministratorHelpTopic</returns>
        public static AdministratorHelpTopics HelpTopics
        {
            get
            {
                // The null test means the list is built and sorted only once, when HelpTopics is
                // first read; nothing here ever resets the field.
                if (administratorHelpTopics == null)
                {
                    administratorHelpTopics = new AdministratorHelpTopics();
                }

                return administratorHelpTopics;
            }
        }

        private List<HelpTopic> RegisteredHelpTopics
        {
            get { return registeredHelpTopics; }
            set { registeredHelpTopics = value; }
        }

        private void RegisterHelpTopics()
        {
            // All Help Topics are registered in DESCENDING order from the id specified.
            // i.e. The first entry in the types array will fall inside the lower topic Id to the 
            // higher Id topic of the next type in the array.
            // Out of bounds topic Ids will not be supported.

            this.RegisteredHelpTopics.Add(new HelpTopic("mmc/mmc_default_interface.htm", AdministratorHelpTopicIds.PORTAL_PAGE_TOPIC_ID, int.MaxValue));
            // Each entry after the first takes its own constant as the lower bound and the
            // previous entry's lower constant minus one as its upper bound, so the bounds step
            // down from int.MaxValue in the order the entries are added.
            this.RegisteredHelpTopics.Add(new HelpTopic("active_directory/ad_active_directory_overview.htm", AdministratorHelpTopicIds.ACTIVE_DIRECTORY_CONFIGURATION_WIZARD_WELCOME_PAGE_TOPIC_ID,
                AdministratorHelpTopicIds.PORTAL_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("queue_management/queue_mgt_overview.htm", AdministratorHelpTopicIds.PRINT_TEST_DIALOG_TOPIC_ID,
                AdministratorHelpTopicIds.ACTIVE_DIRECTORY_CONFIGURATION_WIZARD_WELCOME_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/server_management_overview.htm", AdministratorHelpTopicIds.ADD_SERVER_FORM_TOPIC_ID,
                AdministratorHelpTopicIds.PRINT_TEST_DIALOG_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("print_monitoring/print_monitoring_overview.htm", AdministratorHelpTopicIds.DEFAULT_FILTER_BUILDER_DIALOG_TOPIC_ID,
                AdministratorHelpTopicIds.ADD_SERVER_FORM_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("administrator_tasks/add_update_queues.htm", AdministratorHelpTopicIds.COMMON_SERVER_PORTAL_PAGE_APPLICATION_SETTINGS_SET_NEXT_QUEUE_NUMBER_DEFAULT_MENU_ITEM_ID,
                AdministratorHelpTopicIds.DEFAULT_FILTER_BUILDER_DIALOG_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/property_page_topics/server_portal_pages.htm", AdministratorHelpTopicIds.ADD_DEVICE_FORM_TOPIC_ID,
                AdministratorHelpTopicIds.COMMON_SERVER_PORTAL_PAGE_APPLICATION_SETTINGS_SET_NEXT_QUEUE_NUMBER_DEFAULT_MENU_ITEM_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("device_mgmt/device_management_overview.htm", AdministratorHelpTopicIds.DEVICE_ENTRY_PAGE_COMMAND_FILE_CONFIGURE_RULES_TOPIC_ID,
                AdministratorHelpTopicIds.ADD_DEVICE_FORM_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/property_page_topics/host_portal_pages.htm", AdministratorHelpTopicIds.HOST_ENTRY_PAGE_COMMAND_QOS_TEST_DEVICE_TOPIC_ID,
                AdministratorHelpTopicIds.DEVICE_ENTRY_PAGE_COMMAND_FILE_CONFIGURE_RULES_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/common_server_property_pages/queue_maintenace_properties.htm", AdministratorHelpTopicIds.QUEUE_MAINTENANCE_RESTORE_TYPE_TOPIC_ID,
                AdministratorHelpTopicIds.HOST_ENTRY_PAGE_COMMAND_QOS_TEST_DEVICE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/common_server_property_pages/general_time_properties.htm", AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_GENERAL_TIME_PROPERTIES_TOPIC_ID,
                AdministratorHelpTopicIds.QUEUE_MAINTENANCE_RESTORE_TYPE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/common_server_property_pages/new_doc_processing.htm", AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_NEW_DOCUMENT_PROCESSING_TOPIC_ID,
                AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_GENERAL_TIME_PROPERTIES_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/common_server_property_pages/cost_center_config.htm", AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_COST_CENTER_CONFIGURATION_TOPIC_ID,
                AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_NEW_DOCUMENT_PROCESSING_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("server_management/common_server_property_pages/client_authentication.htm", AdministratorHelpTopicIds.CLIENT_AUTHENTICATION_PROPERTY_PAGE_TOPIC_ID,
                AdministratorHelpTopicIds.COMMON_SERVER_PROPERTY_PAGE_COST_CENTER_CONFIGURATION_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("install_servers/install_native_pdls.htm", AdministratorHelpTopicIds.INSTALL_NATIVE_PDLS_TOPIC_ID,
                AdministratorHelpTopicIds.CLIENT_AUTHENTICATION_PROPERTY_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("user_mgmt/user_mgmt_overview.htm", AdministratorHelpTopicIds.USER_MERGING_UTILITY_TOPIC_ID,
                AdministratorHelpTopicIds.INSTALL_NATIVE_PDLS_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("administrator_tasks/common_tasks/user_account_settings.htm", AdministratorHelpTopicIds.USER_ACCOUNT_SETTINGS_PROPERTY_PAGE_TOPIC_ID,
                AdministratorHelpTopicIds.USER_MERGING_UTILITY_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("job_submission/secure_release_overview.htm", AdministratorHelpTopicIds.SECURERELEASE_PAGE_TOPIC_ID,
                AdministratorHelpTopicIds.USER_ACCOUNT_SETTINGS_PROPERTY_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("gateways/gateways_overview.htm", AdministratorHelpTopicIds.GATEWAYS_PAGE_TOPIC_ID,
                AdministratorHelpTopicIds.SECURERELEASE_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("gateways/view_gateway_details.htm", AdministratorHelpTopicIds.LOGON_FORM_TOPIC_ID,
                AdministratorHelpTopicIds.GATEWAYS_PAGE_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("gateways/login_remote_admin.htm", AdministratorHelpTopicIds.LDAPCONFIGURATION_TOPIC_ID,
                AdministratorHelpTopicIds.LOGON_FORM_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("overview/common_technical_topics/continue_sending_job.htm#__Ref44052367", AdministratorHelpTopicIds.EXTERNAL_WEB_ADDRESS_TOPIC_ID,
                AdministratorHelpTopicIds.LDAPCONFIGURATION_TOPIC_ID-1));
            this.RegisteredHelpTopics.Add(new HelpTopic("Activities/SystemStatusLegend.html", AdministratorHelpTopicIds.ACTIVITY_CONTROLCENTRE_TOPIC_ID,
                AdministratorHelpTopicIds.EXTERNAL_WEB_ADDRESS_TOPIC_ID-1));
            // The bottom range has an empty topic and starts at 0, so an id at or above 0 and
            // below ACTIVITY_CONTROLCENTRE_TOPIC_ID yields only the query part. For example, id 0
            // gives "?id=0" when that constant is above zero.
            this.RegisteredHelpTopics.Add(new HelpTopic(string.Empty, 0, AdministratorHelpTopicIds.ACTIVITY_CONTROLCENTRE_TOPIC_ID));
            // Sorting by upper bound, highest first, makes Find scan from the top range down
            // whatever the Add order was; if two ranges overlap, the one with the higher upper
            // bound is returned. List.Sort is not stable, so entries with equal upper bounds keep
            // no set order.
            this.RegisteredHelpTopics.Sort((lhs, rhs) => { return rhs.UpperTopicId.CompareTo(lhs.UpperTopicId); });

        }

        /// <summary>
        /// Generates a fully qualified help file URL using the appended topic + ID number.
        /// </summary>
        /// <param name="helpTopic"></param>
        /// <param name="id"></param>
        /// <returns>HelpFile String</returns>
        private string MakeHelpTopic(string helpTopic, int? id)
        {
            // When no id is given, the helpTopic argument is the whole result; GetHelpTopic(int?)
            // passes string.Empty, so a null id yields an empty string.
            if (id == null)
            {
                return helpTopic;
            }

            int Id = (int)id;
            // The first range with LowerTopicId <= id < UpperTopicId supplies the page, and the
            // helpTopic argument is not used on this path. For example, a range with bounds 100
            // and 200 matches ids 100 through 199, and id 150 gives that page plus "?id=150",
            // while id 200 is left to a range above it.
            return this.RegisteredHelpTopics.Find(ht => { return ht.LowerTopicId <= Id && ht.UpperTopicId > Id; }).Topic + "?id=" + Convert.ToString(Id);           
        }

        /// <summary>
        /// Matches the specified id to get a help topic associated to it.
        /// If the option supplied exists as an ID in the help topics then it'll produce
        /// a fully qualified help file URL.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>string</returns>
        public string GetHelpTopic(int? id)
        {
            // Passing an empty topic means the result is empty for a null id and otherwise comes
            // entirely from the registered ranges.
            return this.MakeHelpTopic(string.Empty, id);
        }

        /// <summary>
        /// Gets a fully qualified help file URL from the supplied Attribute, where an Id
        /// or HelpTopic should have been already set.
        /// </summary>
        /// <param name="helpTopicAttribute"></param>
        /// <returns></returns>
        public string GetHelpTopic(AdministratorHelpTopicAttribute helpTopicAttribute)
        {
            // A missing attribute gives an empty string at once, without searching the ranges.
            if (helpTopicAttribute == null) 
            {
                return string.Empty;
            }

            // Both branches pass the attribute's Id, so the attribute's own HelpTopic reaches the
            // result only when Id is null; once an Id is set, the page always comes from the
            // registered ranges.
            if (string.IsNullOrEmpty(helpTopicAttribute.HelpTopic))
            {
                return MakeHelpTopic(string.Empty, helpTopicAttribute.Id);
            }

            return this.MakeHelpTopic(helpTopicAttribute.HelpTopic, helpTopicAttribute.Id);
        }

    }
}
