/*
 * Builds text commands for the print server and reads their replies. Each request is a string that
 * starts with an at-sign and a command name, followed by &key=value pairs built by plain
 * concatenation, and is sent through Conversation from the base class chain. A reply comes back as
 * one string. It is read either with GetEquatedArguments, for flags, costs and single values, or
 * by loading it into a new PSComTable with Add(response, 0). GetAccountParameterString appends
 * cost-centre lists, and some free-text fields pass through RemoveEquals first. Nested types
 * describe finishing options, the choice of queues and XML-shaped user records.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ElteLix.Com;

namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ElteLix.Shared.Library.Service;

    /// <summary>
    /// Holds a client so that HostId can ask the server for the host id when it is read.
    /// </summary>
    [ComVisible(true)]
    /// <summary>The print server's identity in the database.</summary>
    public class PSComApplicationFactory
    {
        private readonly PSComPClient client;

        public PSComApplicationFactory(PSComPClient client)
        {
            this.client = client;
        }

        /// <summary>The print server's id in the database's servers.</summary>
        public int HostId
        {
            // The first equated argument of the reply is converted with Convert.ToInt32, which
            // throws on text that is not a whole number.
            get { return Convert.ToInt32(client.GetEquatedArguments(client.Conversation("@GET_HOST_ID", 0))[0]); }
        }
    }

    /// <summary>A print server's reprint of jobs; the console adds AddJob (its arguments are console types).</summary>
    public class PSComReprint
    {
        /// <summary>
        /// Only stores the client. Code that works with this type reaches the server through
        /// Client.
        /// </summary>
        public PSComReprint(PSComPClient client)
        {
            Client = client;
        }

        public PSComPClient Client { get; private set; }
    }

    /// <summary>
    /// Implements IProxyExecute&lt;PSComPClient&gt; so that pool code can build it through the
    /// IConnectionDetails constructor and cast it back. No command method stores state in fields;
    /// each one sends at most one request per call, through the connection the base class holds.
    /// </summary>
    public class PSComPClient : PSComAccountsClient, IProxyExecute<PSComPClient>
    {
        #region Member Variables

        /// <summary>
        /// In JobCostCalculate4, each has-flag is sent next to its paired value, with bools written
        /// as 1 or 0. copies has no flag and is always sent.
        /// </summary>
        public struct FinishingOptions
        {
            public bool hasOptionDuplex;
            public bool duplex;
            public bool hasOptionMono;
            public bool mono;
            public bool hasOptionPagesPerSide;
            public int pagesPerSide;
            public bool hasOptionDefaultPageSize;
            public string defaultPageSize;
            public int copies;
        };

        /// <summary>
        /// Which number goes on the wire depends on the command. ListJobs sends 0, 1, 3 and 7 for
        /// kNone, kGlobalReleaseQueues, kLocalQueues and kAllQueues, while ListJobs2 sends 0, 1, 2
        /// and 3 for the same values.
        /// </summary>
        public enum IncludeQueueType
        {
            kNone,
            kGlobalReleaseQueues,
            kLocalQueues,
            kAllQueues
        };

        /// <summary>
        /// ALL_SPOOL_QUEUES and AllSpoolQueues hold identical text, as do the two printer-queue
        /// constants, so comparing against either name gives the same answer.
        /// </summary>
        public const string ALL_SPOOL_QUEUES = "#### ALL SPOOL QUEUES ####";
        public const string ALL_PRINTER_QUEUES = "#### ALL PRINTER QUEUES ####";

        public const string AllSpoolQueues = "#### ALL SPOOL QUEUES ####";
        public const string AllPrinterQueues = "#### ALL PRINTER QUEUES ####";

        #endregion Member Variables

        #region Constructors

        public PSComPClient(string appName)
            : base(appName)
        {
        }

        public PSComPClient(string appName, string serverAddress, int portNumber, int receiveTimeout)
            : base(appName, serverAddress, portNumber, receiveTimeout)
        {
        }

        public PSComPClient(IConnectionDetails connectionDetails)
            : base(connectionDetails)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns true only when the first equated argument converts to exactly 1. A null or empty
        /// argument list, or any other number, gives false. Text that is not numeric makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public bool CheckJobPassword(string queue, uint jobId, string tagPassword)
        {
            bool result = false;

            string request = "@CHECK_JOB_PASSWORD" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword;

            string response = Conversation(request, 0);

            ArrayList arguments = GetEquatedArguments(response);

            if (arguments != null && arguments.Count > 0)
            {
                if (Convert.ToInt32(arguments[0]) == 1)
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        public void CopyDebitInsert(double amount,
                                    uint prints,
                                    string copierName,
                                    uint copierId,
                                    string user,
                                    uint userId,
                                    string cardId,
                                    ArrayList costCenters,
                                    int billUser,
                                    string jobTime,
                                    string jobAttributes)
        {
            // amount is formatted with #0.00, so 3.456 becomes 3.46 and 0.5 becomes 0.50, using
            // the current culture's decimal separator. The cost-centre fields from
            // GetAccountParameterString are appended after every other field.
            string request = "@COPIER_DEBIT_INSERT" +
                             "&amount=" + amount.ToString("#0.00") +
                             "&prints=" + prints +
                             "&copier_name=" + copierName +
                             "&copier_id=" + copierId +
                             "&user_name=" + user +
                             "&user_id=" + userId +
                             "&card_id=" + cardId +
                             "&job_time=" + jobTime +
                             "&job_attributes=" + jobAttributes +
                             "&bill_user=" + billUser +
                             GetAccountParameterString(costCenters);

            // Uses the one-argument Conversation and does not read the reply.
            Conversation(request);
        }

        /// <summary>The print server's host name, as connected to.</summary>
        public string HostName
        {
            // Returns the serverAddress held by the base class unchanged, so it may be a name or
            // an address, whichever was used to connect.
            get { return serverAddress; }
        }

        /// <summary>The DNS domain of the print server's host name; empty for a plain name or an address.</summary>
        public string DomainName
        {
            get
            {
                System.Net.IPAddress address;
                // Worked example: for srv.b.c the first dot is at index 3, so b.c is returned. A
                // dotted IPv4 literal also contains a dot but parses as an IPAddress, so it gives
                // an empty string. A name with no dot gives an empty string before any parsing.
                int dot = serverAddress.IndexOf('.');
                return dot < 0 || System.Net.IPAddress.TryParse(serverAddress, out address) ? string.Empty : serverAddress.Substring(dot + 1);
            }
        }

        /// <summary>The print server as the database knows it.</summary>
        public PSComApplicationFactory ApplicationFactory
        {
            // A new factory is created on each read, and every one of them uses this same client.
            get { return new PSComApplicationFactory(this); }
        }

        /// <summary>The print server's work on the jobs the console releases or reprints (see the console's DAL).</summary>
        public PSComReprint ReprintJobViaPassword
        {
            // Like ApplicationFactory, this builds a new wrapper around this client on every read.
            get { return new PSComReprint(this); }
        }

        /// <summary>Releases the queued jobs to the printer.</summary>
        public void PrintPrintJobs(IEnumerable<int> jobIds, string printer)
        {
            // For job ids 4 and 9 and printer P the request is
            // "@PRINT_JOBS&printer=P&job_id=4&job_id=9". An empty sequence sends only the printer
            // field, and a null sequence makes the foreach throw.
            string request = "@PRINT_JOBS&printer=" + printer;
            foreach (int jobId in jobIds)
                request += "&job_id=" + jobId;
            Conversation(request);
        }

        /// <summary>Moves a queued job to another print group; a password, when given, is checked.</summary>
        public void MoveQueuedPrintJobTo(int jobId, string printGroup, string tagPassword)
        {
            // verify is 1 only when a non-empty password is given. The proctor sent is this
            // client's ApplicationName, and the int job id is cast to uint to match MoveJob.
            MoveJob((uint)jobId, printGroup, string.IsNullOrEmpty(tagPassword) ? 0 : 1, tagPassword, ApplicationName);
        }

        /// <summary>
        /// verify is sent as the int it arrives as, and the reply is ignored.
        /// </summary>
        public void DeleteJob(uint jobId, string tagPassword, int verify)
        {
            string request = "@DELETE_JOB" +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword +
                             "&verify=" + verify;

            Conversation(request);
        }

        /// <summary>
        /// Sends queue, job and proctor only; the five-argument overload adds charging and routing.
        /// </summary>
        public void ReprintJob(string queue, uint jobId, string proctor)
        {
            string request = "@REPRINT_JOB" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&proctor=" + proctor;

            Conversation(request);
        }

        /// <summary>Reprints the job with its routing; the user is charged for the new print only when asked.</summary>
        public void ReprintJob(string queue, uint jobId, string proctor, bool chargeUser, string routing)
        {
            // chargeUser becomes 1 or 0 in the charge_user field, and routing is appended as given
            // after it.
            Conversation("@REPRINT_JOB&queue=" + queue + "&job_id=" + jobId + "&proctor=" + proctor +
                         "&charge_user=" + (chargeUser ? 1 : 0) + "&routing=" + routing);
        }

        public void MoveJob(uint jobId,
                            string toPrintGroup,
                            int verify,
                            string tagPassword,
                            string proctor)
        {
            // Sends the password under the key job_password, whereas DeleteJob and
            // CheckJobPassword use password.
            string request = "@MOVE_JOB" +
                            "&job_id=" + jobId +
                            "&to_print_group=" + toPrintGroup +
                            "&verify=" + verify +
                            "&job_password=" + tagPassword +
                            "&proctor=" + proctor;

            Conversation(request);
        }

        public void SendTestPage(string printer, string printGroup, string user)
        {
            // Sends printer, print group and user as given and ignores the reply.
            string request = "@SEND_TEST_PAGE" +
                             "&printer=" + printer +
                             "&print_group=" + printGroup +
                             "&user=" + user;

            Conversation(request);
        }

        /// <summary>
        /// Each on-line method sends a bare command with no parameters and ignores the reply. The
        /// five methods differ only in the command name.
        /// </summary>
        public void OnLine()
        {
            string request = "@SPOOL_ON_LINE";

            Conversation(request);
        }

        public void PopUpOnLine()
        {
            string request = "@POPUP_PRINTER_ON_LINE";

            Conversation(request);
        }

        public void LpdOnLine()
        {
            string request = "@LPD_ON_LINE";

            Conversation(request);
        }

        public void SecureReleaseOnLine()
        {
            string request = "@SECURE_RELEASE_ON_LINE";

            Conversation(request);
        }
         
        public void PaypalProcessorOnLine()
        {
            string request = "@PAYPAL_PROCESSOR_ON_LINE";

            Conversation(request);
        }

        /// <summary>
        /// Always returns a new table, filled by Add(response, 0) whatever Add returns. The list
        /// methods further down instead return null when the response is null.
        /// </summary>
        public PSComTable FindUserCodes(string logOnId, 
                                        string category,
                                        string pattern,
                                        int    numberOfRecords,
                                        string previousCode)
        {
            PSComTable result = null;

            string request = "@FIND_USER_CODES" +
                             "&logon_id=" + logOnId +
                             "&category_name=" + category +
                             "&pattern=" + pattern +
                             "&number=" + numberOfRecords +
                             "&previous_code=" + previousCode;

            string response = Conversation(request, 1);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public void JobCostCalculate(int numberOfCopies,
                                     string logOnId,
                                     string jobCostMethod,
                                     string attributes,
                                     out double totalCost,
                                     out double baseJobCost,
                                     out double perJobCost,
                                     out double perPageCost)
        {
            totalCost = 0;
            baseJobCost = 0;
            perJobCost = 0;
            perPageCost = 0;

            string request = "@JOB_COST_CALCULATE" +
                             "&copies=" + numberOfCopies +
                             "&logon_id=" + logOnId +
                             "&job_cost_method=" + jobCostMethod +
                             "&attributes=" + attributes;

            string response = Conversation(request, 5);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 4)
            {
                totalCost = Convert.ToDouble(results[0]);
                baseJobCost = Convert.ToDouble(results[1]);
                perJobCost = Convert.ToDouble(results[2]);
                perPageCost = Convert.ToDouble(results[3]);
            }
        }

        /// <summary>
        /// Sends the same command name and reads the reply the same way as JobCostCalculate; the
        /// only addition is the cost-centre fields from costCentres.
        /// </summary>
        public void JobCostCalculate2(int numberOfCopies,
                                      string logOnId,
                                      string jobCostMethod,
                                      string attributes,
                                      out double totalCost,
                                      out double baseJobCost,
                                      out double perJobCost,
                                      out double perPageCost,
                                      ArrayList costCentres)
        {
            totalCost = 0;
            baseJobCost = 0;
            perJobCost = 0;
            perPageCost = 0;

            string request = "@JOB_COST_CALCULATE" +
                             "&copies=" + numberOfCopies +
                             "&logon_id=" + logOnId +
                             "&job_cost_method=" + jobCostMethod +
                             "&attributes=" + attributes +
                             GetAccountParameterString(costCentres);

            string response = Conversation(request, 5);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 4)
            {
                totalCost = Convert.ToDouble(results[0]);
                baseJobCost = Convert.ToDouble(results[1]);
                perJobCost = Convert.ToDouble(results[2]);
                perPageCost = Convert.ToDouble(results[3]);
            }
        }

        public void JobCostCalculate3(uint job_id,
                                      string LogonId,
                                      string Printer,
                                      bool ForceDuplex,
                                      bool ForceMono,
                                      int PagesPerSide,
                                      string DefaultPaperSize,
                                      int Copies,
                                      out double Cost,
                                      ArrayList costCenters)
        {
            Cost = 0;

            string request = "@JOB_COST_CALCULATE" +
                             "&job_id=" + job_id +
                             "&logon_id=" + LogonId +
                             "&printer=" + Printer +
                             "&force_duplex=" + (ForceDuplex ? 1 : 0) +
                             "&force_mono=" + (ForceMono ? 1 : 0) +
                             "&pages_per_side=" + PagesPerSide +
                             "&default_paper_size=" + DefaultPaperSize +
                             "&copies=" + Copies +
                             GetAccountParameterString(costCenters);

            string response = Conversation(request, 1);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                Cost = Convert.ToDouble(results[0]);
            }
        }

        /// <summary>
        /// Cost-centre fields come before the finishing-option fields, and the reply is always
        /// loaded into a new table.
        /// </summary>
        public PSComTable JobCostCalculate4(uint               job_id,
                                            string             LogonId,
                                            string             Printer,
                                            FinishingOptions[] finishingOptions,
                                            ArrayList          costCenters)
        {
            PSComTable result = null;

            string request = "@JOB_COST_CALCULATE_4" +
                             "&job_id=" + job_id +
                             "&logon_id=" + LogonId +
                             "&printer=" + Printer +
                             GetAccountParameterString(costCenters);

            if (finishingOptions != null)
            {
                int fi = 0;

                // With two options, the fields run from fo0_has_duplex to fo0_copies and then from
                // fo1_has_duplex to fo1_copies, nine fields per option. A null array sends none of
                // them.
                foreach (FinishingOptions o in finishingOptions)
                {
                    request += "&fo" + fi + "_has_duplex=" + (o.hasOptionDuplex ? 1 : 0);
                    request += "&fo" + fi + "_duplex=" + (o.duplex ? 1 : 0);
                    request += "&fo" + fi + "_has_mono=" + (o.hasOptionMono ? 1 : 0);
                    request += "&fo" + fi + "_mono=" + (o.mono ? 1 : 0);
                    request += "&fo" + fi + "_has_pages_per_side=" + (o.hasOptionPagesPerSide ? 1 : 0);
                    request += "&fo" + fi + "_pages_per_side=" + o.pagesPerSide;
                    request += "&fo" + fi + "_has_paper_size=" + (o.hasOptionDefaultPageSize ? 1 : 0);
                    // Only the page-size text passes through RemoveEquals; every other option
                    // field is a number or a 1 or 0.
                    request += "&fo" + fi + "_paper_size=" + RemoveEquals(o.defaultPageSize);
                    request += "&fo" + fi + "_copies=" + o.copies;
                    fi++;
                }
            }

            string response = Conversation(request, 7);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        /// <summary>
        /// duration is sent as call_duration and pages as pages. A new table is always returned.
        /// </summary>
        public PSComTable GetFaxJobCost(string terminalName,
                                        string userName,
                                        string code,
                                        int pages,
                                        string phoneNumber,
                                        string receiver,
                                        int duration)
        {
            PSComTable result = null;

            string request = "@GET_FAX_JOB_COST" +
                             "&terminal_name=" + terminalName +
                             "&user_name=" + userName +
                             "&code=" + code +
                             "&pages=" + pages +
                             "&phone_number=" + phoneNumber +
                             "&receiver=" + receiver +
                             "&call_duration=" + duration;

            string response = Conversation(request, 1);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public PSComTable GetJob(string queue, uint jobId, string user)
        {
            PSComTable result = null;

            // format_version=2.8 is sent here. GetJob2 does not send it and appends cost-centre
            // fields instead.
            string request = "@GET_JOB" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&user=" + user +
                             "&format_version=2.8";

            string response = Conversation(request, 2);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public PSComTable GetJob2(string queue, uint jobId, string user, ArrayList costCentres)
        {
            PSComTable result = null;

            string request = "@GET_JOB" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&user=" + user +
                             GetAccountParameterString(costCentres);

            string response = Conversation(request, 2);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        /// <summary>
        /// Returns null when Conversation returns null. Otherwise it returns a table whatever Add
        /// returns.
        /// </summary>
        public PSComTable SearchJobs(string searchTerm, int maxJobs, string queueType)
        {
            PSComTable result = null;
            string request = "@SEARCH_JOBS" +
                             "&search_term=" + searchTerm +
                             "&max_jobs=" + maxJobs +
                             "&queue_type=" + queueType;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        public PSComTable ListJobs(string evritroStation, string user, IncludeQueueType includeQueues)
        {
            PSComTable result = null;

            string iq = "0";

            // An enum value outside the four named ones matches no case, so iq keeps its initial
            // "0".
            switch (includeQueues)
            {
                case IncludeQueueType.kNone: iq = "0"; break;
                case IncludeQueueType.kGlobalReleaseQueues: iq = "1"; break;
                case IncludeQueueType.kLocalQueues: iq = "3"; break;
                case IncludeQueueType.kAllQueues: iq = "7"; break;
            }

            // The include_queues number is followed by format_version=2.8.
            string request = "@LIST_JOBS" +
                             "&evritro_station=" + evritroStation +
                             "&user=" + user +
                             "&include_queues=" + iq + "&format_version=2.8";

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Invokes Uniprint server's List Categories API method.
        /// </summary>
        /// <returns>The Categories stored in <see cref="PSComTable"/>.</returns>
        public PSComTable ListCategories(string model)
        {
            PSComTable result = null;
            string request = "@LIST_CATEGORIES&user_interface_model=" + model;
            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Sends the queue name with format_version=2.8 and returns null only when the response is
        /// null.
        /// </summary>
        public PSComTable ListJobsQueue(string queue)
        {
            PSComTable result = null;

            string request = "@LIST_JOBS_QUEUE" +
                             "&queue=" + queue +
                             "&format_version=2.8";

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// n is sent under the key last_answers.
        /// </summary>
        public PSComTable ListLastAnswers(string logOnId, string category, int n)
        {
            PSComTable result = null;

            string request = "@LIST_LAST_ANSWERS" +
                             "&logon_id=" + logOnId +
                             "&category_name=" + category +
                             "&last_answers=" + n;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// number and previousCode are sent as number and previous_code, and the result is null
        /// only when the response is null.
        /// </summary>
        public PSComTable ListRecentUserCodes(string logOnId,
                                              string category,
                                              int number,
                                              string previousCode)
        {
            PSComTable result = null;

            string request = "@LIST_RECENT_USER_CODES" +
                             "&logon_id=" + logOnId +
                             "&category_name=" + category +
                             "&number=" + number +
                             "&previous_code=" + previousCode;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the reply holds exactly one argument and it is not zero.
        /// MFDRelease, DeletePrinter, CreatePrinter, UpdatePrinter and SecureQueue read their
        /// replies the same way.
        /// </summary>
        public bool MFDReserve(string mfd)
        {
            bool result = false;

            string request = "@MFD_RESERVE" +
                             "&device=" + mfd;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        public bool MFDRelease(string mfd)
        {
            bool result = false;

            string request = "@MFD_RELEASE" +
                             "&device=" + mfd;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }


        public PSComTable MFDStatusList(ArrayList mfds)
        {
            PSComTable result = null;

            string request = "@MFD_STATUS_LIST";

            // The foreach casts each list element to string, so a non-string element throws
            // InvalidCastException. A null list sends only the bare command, and each device adds
            // its own device field.
            if (mfds != null)
            {
                foreach (string mfd in mfds) request += "&device=" + mfd;
            }

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// usePopupCostCenters is sent as the int it arrives as, and the cost-centre fields come
        /// last. A new table is always returned.
        /// </summary>
        public PSComTable PrintJobBegin(string queue,
                                        uint jobId,
                                        string tagPassword,
                                        string evritroStation,
                                        string user,
                                        string cardId,
                                        int usePopupCostCenters,
                                        ArrayList costCenters)
        {
            PSComTable result = null;

            string request = "@PRINT_JOB_BEGIN" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword +
                             "&evritro_station=" + evritroStation +
                             "&user=" + user +
                             "&card_id=" + cardId +
                             "&use_popup_cost_centers=" + usePopupCostCenters +
                             GetAccountParameterString(costCenters);

            string response = Conversation(request);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public PSComTable PrintJobBegin3(string queue,
                                         uint jobId,
                                         string tagPassword,
                                         string evritroStation,
                                         string user,
                                         string cardId,
                                         int usePopupCostCenters,
                                         ArrayList costCenters,
                                         string printer)
        {
            PSComTable result = null;

            // Adds the printer and format_version=2.8 to the PrintJobBegin fields under the _3
            // command name, with the cost-centre fields still last.
            string request = "@PRINT_JOB_BEGIN_3" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword +
                             "&evritro_station=" + evritroStation +
                             "&user=" + user +
                             "&card_id=" + cardId +
                             "&use_popup_cost_centers=" + usePopupCostCenters +
                             "&printer=" + printer +
                             "&format_version=2.8" +
                             GetAccountParameterString(costCenters);

            string response = Conversation(request);

            result = new PSComTable();
            if(result.Add(response, 0))
            {
            }

            return result;
        }

        /// <summary>
        /// Identical to the other PrintJobBegin3 except that verify is added as 1 or 0 before
        /// format_version.
        /// </summary>
        public PSComTable PrintJobBegin3(string queue,
                                         uint jobId,
                                         string tagPassword,
                                         string evritroStation,
                                         string user,
                                         string cardId,
                                         int usePopupCostCenters,
                                         ArrayList costCenters,
                                         string printer,
                                         bool verify)
        {
            PSComTable result = null;

            string request = "@PRINT_JOB_BEGIN_3" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword +
                             "&evritro_station=" + evritroStation +
                             "&user=" + user +
                             "&card_id=" + cardId +
                             "&use_popup_cost_centers=" + usePopupCostCenters +
                             "&printer=" + printer +
                             "&verify=" + (verify ? 1 : 0) +
                             "&format_version=2.8" +
                             GetAccountParameterString(costCenters);

            string response = Conversation(request);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public PSComTable PrintJobBegin4(string queue,
                                         uint jobId,
                                         string tagPassword,
                                         string evritroStation,
                                         string user,
                                         string cardId,
                                         int usePopupCostCenters,
                                         ArrayList costCenters,
                                         string printer,
                                         bool verify,
                                         bool chargeUser)
        {
            PSComTable result = null;

            // Matches the verify overload of PrintJobBegin3, adds charge_user as 1 or 0 and uses
            // the _4 command name.
            string request = "@PRINT_JOB_BEGIN_4" +
                             "&queue=" + queue +
                             "&job_id=" + jobId +
                             "&password=" + tagPassword +
                             "&evritro_station=" + evritroStation +
                             "&user=" + user +
                             "&card_id=" + cardId +
                             "&use_popup_cost_centers=" + usePopupCostCenters +
                             "&printer=" + printer +
                             "&verify=" + (verify ? 1 : 0) +
                             "&charge_user=" + (chargeUser ? 1 : 0) +
                             "&format_version=2.8" +
                             GetAccountParameterString(costCenters);

            string response = Conversation(request);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }


        /// <summary>
        /// Sends only the sequence token and ignores the reply.
        /// </summary>
        public void PrintJobCommit(uint sequenceToken)
        {
            string request = "@PRINT_JOB_COMMIT" +
                             "&sequence_token=" + sequenceToken;

            Conversation(request);
        }

        public void PrintJobCommit2(uint sequenceToken, bool ChargeUser)
        {
            // Adds charge_user as 1 or 0 under the _2 command name.
            string request = "@PRINT_JOB_COMMIT_2" +
                             "&sequence_token=" + sequenceToken +
                             "&charge_user=" + (ChargeUser ? 1 : 0);

            Conversation(request);
        }

        public PSComTable PrintJobPrintOp(ArrayList printers, ArrayList modifiers, string queue, uint jobId)
        {
            PSComTable result = null;

            string request = "@PRINT_JOB_PRINT_OP" +
                             "&queue=" + queue +
                             "&job_id=" + jobId;

            // Printers and modifiers each repeat their key once per element, in list order. For
            // printers A and B and modifier M the tail is "&printer=A&printer=B&modifier=M". Null
            // lists add nothing.
            if (printers != null)
            {
                foreach (string printer in printers) request += "&printer=" + printer;
            }

            if (modifiers != null)
            {
                foreach (string modifier in modifiers) request += "&modifier=" + modifier;
            }
            string response = Conversation(request, 1);

            result = new PSComTable();
            if (result.Add(response, 0))
            {
            }

            return result;
        }

        public void RecordPrintJob(string server,
                                   string printer,
                                   string user,
                                   string cardId,
                                   double cost,
                                   int billUser,
                                   int pages,
                                   int sheets,
                                   int copies,
                                   string jobAttributes,
                                   string jobName,
                                   string applicationName,
                                   string jobTime,
                                   ArrayList costCenters)
        {
            // server goes under evritro_station, and pages and sheets go as total_pages and
            // total_sheets. cost uses double's default ToString, whereas CopyDebitInsert uses a
            // fixed two decimals.
            string request = "@RECORD_PRINT_JOB" +
                             "&evritro_station=" + server +
                             "&printer=" + printer +
                             "&user=" + user +
                             "&card_id=" + cardId +
                             "&cost=" + cost +
                             "&bill_user=" + billUser +
                             "&total_pages=" + pages +
                             "&total_sheets=" + sheets +
                             "&copies=" + copies +
                             "&job_attributes=" + jobAttributes +
                             "&job_name=" + jobName +
                             "&app_name=" + applicationName +
                             "&job_time=" + jobTime +
                             GetAccountParameterString(costCenters);

            Conversation(request);
        }

        public PSComTable ListPrinterDrivers()
        {
            PSComTable result = null;

            string request = "@LIST_PRINTER_DRIVERS";

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Sends the printer name and returns null only when the response is null.
        /// </summary>
        public PSComTable GetPrinterInfo(string printerName)
        {
            PSComTable result = null;

            string request = "@GET_PRINTER" +
                             "&printer_name=" + printerName;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        public bool DeletePrinter(string printerName)
        {
            bool result = false;

            string request = "@DELETE_PRINTER" +
                             "&printer_name=" + printerName;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        public PSComTable RefreshPrinter(string printerName)
        {
            PSComTable result = null;

            string request = "@REFRESH_PRINTER" +
                             "&printer_name=" + printerName;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        public bool CreatePrinter(string deviceType,
                                  string printerName, 
                                  string driverName, 
                                  string portName, 
                                  string separatorFile, 
                                  string comment)
        {
            bool result = false;

            // device_type is appended last even though it is the first parameter.
            string request = "@CREATE_PRINTER" +
                             "&printer_name=" + printerName +
                             "&driver_name=" + driverName +
                             "&port_name=" + portName +
                             "&separator_file=" + separatorFile +
                             "&comment=" + comment +
                             "&device_type=" + deviceType;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        public bool UpdatePrinter(string deviceType,
                                  string currentPrinterName,
                                  string newPrinterName,
                                  string newDriverName,
                                  string newPortName,
                                  string newSeparatorFile,
                                  string newComment)
        {
            bool result = false;

            // The current name identifies the printer. All the new values and the device type are
            // sent together.
            string request = "@UPDATE_PRINTER" +
                             "&current_printer_name=" + currentPrinterName +
                             "&new_printer_name=" + newPrinterName +
                             "&new_driver_name=" + newDriverName +
                             "&new_port_name=" + newPortName +
                             "&new_separator_file=" + newSeparatorFile +
                             "&new_comment=" + newComment +
                             "&device_type=" + deviceType;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        /// <summary>
        /// shareName is sent in the request and, like oldComment, may be replaced from the reply.
        /// </summary>
        public bool ImportPrinter(string printerName,
                                  string comment,
                                  string newPrinterName,
                                  ref string shareName,
                                  ref string oldComment)
        {
            bool result = false;

            string request = "@IMPORT_PRINTER" +
                             "&printer_name=" + printerName +
                             "&comment=" + comment +
                             "&new_printer_name=" + newPrinterName +
                             "&share_name=" + shareName;

            string response = Conversation(request, 3);

            ArrayList results = GetEquatedArguments(response);

            // The arguments are read as success flag, share name and old comment. With any other
            // count, both ref values keep what the caller passed and false is returned.
            if (results != null && results.Count == 3)
            {
                oldComment = Convert.ToString(results[2]);
                shareName = Convert.ToString(results[1]);
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        public PSComTable PrinterList()
        {
            PSComTable result = null;

            string request = "@PRINTER_LIST";

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Sends the printer name and print group, and reads the reply as a single non-zero flag.
        /// </summary>
        public bool SecureQueue(string printerName, string printGroup)
        {
            bool result = false;

            string request = "@SECURE_QUEUE" +
                             "&printer_name=" + printerName +
                             "&print_group=" + printGroup;

            string response = Conversation(request, 0);

            ArrayList results = GetEquatedArguments(response);

            if (results != null && results.Count == 1)
            {
                result = Convert.ToInt32(results[0]) != 0;
            }

            return result;
        }

        public PSComTable GetQueuePlatformSupport(string queueName)
        {
            PSComTable result = null;

            string request = "@GET_QUEUE_PLATFORM_SUPPORT" +
                             "&queue_name=" + queueName;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        public PSComTable UserBalanceGetDirect(string user)
        {
            PSComTable result = null;

            string request = "@USER_BALANCE_GET_DIRECT" +
                             "&user_name=" + user;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// transactionType is sent as an int. Null is returned only when the response is null.
        /// </summary>
        public PSComTable UserBalanceGet(string user, string cardId, int transactionType)
        {
            PSComTable result = null;

            string request = "@USER_BALANCE_GET" +
                             "&user_name=" + user +
                             "&card_id=" + cardId +
                             "&transaction_type=" + transactionType;

            string response = Conversation(request);

            if (response != null)
            {
                result = new PSComTable();
                if (result.Add(response, 0))
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null unless the reply holds exactly one argument.
        /// </summary>
        public string GetCurrencyFormat()
        {
            string result = null;
            string request = "@GET_CURRENCY_FORMAT";
            string response = Conversation(request);

            ArrayList args = GetEquatedArguments(response);
            if (args != null && args.Count == 1)
            {
                result = Convert.ToString(args[0]);
            }

            return result;
        }

        public string GetUserByEmail(string email)
        {
            string result = null;

            string request = "@GET_USER_BY_EMAIL" +
                             "&email=" + email;

            string response = Conversation(request);

            ArrayList args = GetEquatedArguments(response);
            // Takes the first argument whenever at least one exists, while the identity methods
            // below need exactly one. The cast throws InvalidCastException if that element is not
            // a string.
            if(args != null && args.Count > 0)
            {
                result = (string) args[0];
            }

            return result;
        }

        public string ValidateIdentity(string user, string password)
        {
            string result = null;

            string request = "@VALIDATE_IDENTITY" +
                             "&user=" + user +
                             "&password=" + password;

            // Returns null when Conversation returns null or when the reply does not hold exactly
            // one argument.
            string response = Conversation(request, 1);

            if (response != null)
            {
                ArrayList args = GetEquatedArguments(response);

                if (args != null && args.Count == 1)
                {
                    result = (string)args[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the single reply argument as raw text, or null under the same rules as
        /// ValidateIdentity.
        /// </summary>
        public string GetUserDetails(string logonId)
        {
            string result = null;

            string request = "@GET_USER_DETAILS" +
                             "&logon_id=" + logonId;

            string response = Conversation(request, 1);

            if (response != null)
            {
                ArrayList args = GetEquatedArguments(response);
                if (args != null && args.Count == 1)
                {
                    result = (string)args[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Same pattern as GetUserDetails, with a different command name.
        /// </summary>
        public string GetUserIdentities(string logonId)
        {
            string result = null;

            string request = "@GET_USER_IDENTITIES" +
                             "&logon_id=" + logonId;

            string response = Conversation(request, 1);

            if (response != null)
            {
                ArrayList args = GetEquatedArguments(response);
                if (args != null && args.Count == 1)
                {
                    result = (string)args[0];
                }
            }

            return result;
        }

        /// <summary>
        /// Public fields with a parameterless constructor, which is the shape XmlSerializer needs.
        /// Without XmlElement attributes, each field's name is used as its element name. The
        /// constructor assigns the same null and zero values the fields would have by default.
        /// </summary>
        public class UserDetailsBase
        {
            public string card_id;
            public int    active;
            public string last_name;
            public string first_name;
            public string group;
            public double offline_limit;
            public string user_alias;
            public int    is_visitor;
            public int    can_print_color;
            public string custom1;
            public string custom2;
            public string email;
            public string billing_option;

            public UserDetailsBase()
            {
                card_id = null;
                active = 0;
                last_name = null;
                first_name = null;
                group = null;
                offline_limit = 0;
                user_alias = null;
                is_visitor = 0;
                can_print_color = 0;
                custom1 = null;
                custom2 = null;
                email = null;
                billing_option = null;
            }
        }

        /// <summary>
        /// XmlSerializer maps this type to a root element named user. Its constructor runs the base
        /// constructor and leaves purses null.
        /// </summary>
        [XmlRoot(ElementName = "user")]
        public class User : UserDetailsBase
        {
            public double current_balance;

            public byte is_offline;

            public List<purse> purses;

            public User() : base()
            {
                purses = null;
                current_balance = 0;
                is_offline = 0;
            }

        }

        /// <summary>
        /// Maps to a root element named UserIdentities. It has no constructor of its own, so only
        /// the base defaults apply.
        /// </summary>
        [XmlRoot(ElementName = "UserIdentities")]
        public class UserIdentities : UserDetailsBase
        {
            public string address;
            public string phone;
            public string comment;
            public string middle_initial;
        }

        /// <summary>
        /// One balance entry in User.purses, holding a name, a numeric value and option text.
        /// </summary>
        public class purse
        {
            public string name;
            public double value;
            public string option;
        }

        /// <summary>
        /// Neither printGroups nor users may be null, because foreach throws on a null sequence; an
        /// empty sequence just adds no fields. kLocalQueues and kAllQueues are sent here as 2 and
        /// 3.
        /// </summary>
        public PSComTable ListJobs2(IEnumerable<string> printGroups, IEnumerable<string> users, IncludeQueueType includeQueues)
        {
            PSComTable result = null;

            string iq = "0";

            switch (includeQueues)
            {
                case IncludeQueueType.kNone: iq = "0"; break;
                case IncludeQueueType.kGlobalReleaseQueues: iq = "1"; break;
                case IncludeQueueType.kLocalQueues: iq = "2"; break;
                case IncludeQueueType.kAllQueues: iq = "3"; break;
            }

            string request = "@LIST_JOBS_2" +
                             "&include_queues=" + iq;

            // Every print group field is appended before any user field. For groups G1 and G2 and
            // user U the tail is "&print_group=G1&print_group=G2&user=U".
            foreach (string s in printGroups)
            {
                request += "&print_group=" + s;
            }

            foreach (string s in users)
            {
                request += "&user=" + s;
            }

            string response = Conversation(request, 1);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;
        }

        /// <summary>
        /// Builds its fields like ListJobs2, but starts from a single queue instead of the
        /// include_queues number. Both sequences must be non-null.
        /// </summary>
        public PSComTable ListJobsQueue2(string queue, IEnumerable<string> printGroups, IEnumerable<string> users)
        {
            PSComTable result = null;

            string request = "@LIST_JOBS_QUEUE_2" +
                             "&queue=" + queue;

            foreach (string s in printGroups)
            {
                request += "&print_group=" + s;
            }

            foreach (string s in users)
            {
                request += "&user=" + s;
            }

            string response = Conversation(request, 1);

            if (response != null)
            {
                result = new PSComTable();
                result.Add(response, 0);
            }

            return result;

        }

        /// <summary>
        /// Sends the job id alone and ignores the reply.
        /// </summary>
        public void SaveSpoolFile(int jobId)
        {
            string request = "@SAVE_SPOOL_FILE" +
                "&job_id=" + jobId;

            Conversation(request);
        }

        public void FindUnprocessedPrintJobs()
        {
            string request = "@FIND_UNPROCESSED_PRINT_JOBS";

            Conversation(request);
        }

        public void RaiseAlert(sbyte severity, int error_id, string message, string username, string operation, string item)
        {
            // message, username and item pass through RemoveEquals, while severity, error_id and
            // operation are sent as they are.
            string request = "@RAISE_ALERT" +
                "&severity=" + severity +
                "&error_id=" + error_id +
                "&message=" + RemoveEquals(message) +
                "&username=" + RemoveEquals(username) +
                "&operation=" + operation +
                "&item=" + RemoveEquals(item);

            Conversation(request);
        }

        public void PlugInPrintEndJob(uint jobId, string error)
        {
            // Only the error text passes through RemoveEquals; the job id is a number.
            string request = "@PLUGIN_PRINT_END_JOB"
                + "&job_id=" + jobId
                + "&error=" + RemoveEquals(error);

            Conversation(request);
        }

        #endregion

        #region Constructs

        /// <summary>
        /// Both overloads give this instance to the generic Execute as its target, so the action
        /// always runs on this client.
        /// </summary>
        public TResult Execute<TResult>(Func<PSComPClient, TResult> action)
        {
            return this.Execute<PSComPClient, TResult>(this, action);
        }

        public void Execute(Action<PSComPClient> action)
        {
            this.Execute<PSComPClient>(this, action);
        }

        #endregion
    }
}
