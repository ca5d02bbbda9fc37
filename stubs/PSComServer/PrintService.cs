// Part of the PSCom server stand-in: the "@VERB&key=value" conversations of PSComPClient, PSComAccountsClient and
// PSComServiceClient, done on an in-memory store of print jobs, printers, users, transactions and alerts.
namespace PSComServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PrintService
    {
        public class Job
        {
            public uint Id;
            public string Queue, User, Password, Name, Printer, PrintGroup, Status;
            public int Pages, Copies = 1;
            public DateTime Submitted = DateTime.Now;

            /// <summary>The job's spool data: the stand-in is handed none, so it is empty unless a caller sets it.</summary>
            public byte[] Data = new byte[0];
        }

        public class User
        {
            public string Name, Password = string.Empty, Email = string.Empty, CardId = string.Empty;
            public double Balance;
        }

        private static readonly string[] JobColumns = { "job_id", "queue", "user", "job_name", "printer", "print_group", "pages", "copies", "cost", "status", "submitted" };
        private static readonly string[] PrinterColumns = { "printer_name", "driver_name", "port_name", "separator_file", "comment", "device_type", "print_group" };

        private readonly Server server;
        private readonly object sync = new object();
        private readonly Dictionary<uint, Job> jobs = new Dictionary<uint, Job>();
        private readonly Dictionary<string, Dictionary<string, string>> printers = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<uint, Job> begunJobs = new Dictionary<uint, Job>();
        private readonly Dictionary<string, List<string>> recentCodes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> reservedDevices = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private uint nextJobId = 1, nextToken = 1;

        public PrintService(Server server)
        {
            this.server = server;
            CostPerPage = 0.10;
            CurrencyFormat = "#,##0.00";
            Transactions = new List<Dictionary<string, string>>();
            Alerts = new List<string[]>();
            OnLineServices = new HashSet<string>();
        }

        /// <summary>The server's id in the database's servers (the database service sets it).</summary>
        public int HostId { get; set; }

        public double CostPerPage { get; set; }
        public string CurrencyFormat { get; set; }
        public List<Dictionary<string, string>> Transactions { get; private set; }
        public List<string[]> Alerts { get; private set; }
        public HashSet<string> OnLineServices { get; private set; }

        /// <summary>Raised with severity, error id, message, user, operation and item of each alert.</summary>
        public event Action<string[]> AlertRaised;

        /// <summary>The print jobs as they are after a request or a change (the database keeps a copy).</summary>
        public event Action<IList<Job>> JobsChanged;

        /// <summary>The printers (their columns by name) after each request (the database keeps a copy).</summary>
        public event Action<IList<Dictionary<string, string>>> PrintersChanged;

        public string Handle(string text)
        {
            try
            {
                return HandleRequest(text);
            }
            finally
            {
                OnJobsChanged();
                List<Dictionary<string, string>> snapshot;
                lock (sync)
                    snapshot = printers.Values.Select(p => new Dictionary<string, string>(p)).ToList();
                if (PrintersChanged != null)
                    PrintersChanged(snapshot);
            }
        }

        private void OnJobsChanged()
        {
            List<Job> snapshot;
            lock (sync)
                snapshot = jobs.Values.ToList();
            if (JobsChanged != null)
                JobsChanged(snapshot);
        }

        /// <summary>Takes a job out of its queue.</summary>
        public void RemoveJob(uint id)
        {
            lock (sync)
                jobs.Remove(id);
            OnJobsChanged();
        }

        /// <summary>Deletes the printer.</summary>
        public void RemovePrinter(string name)
        {
            lock (sync)
                printers.Remove(name);
        }

        /// <summary>Adds a printer of the print server by its name (its other columns empty).</summary>
        public void AddPrinter(string name)
        {
            lock (sync)
                printers[name] = PrinterColumns.ToDictionary(c => c, c => c == "printer_name" ? name : string.Empty);
        }

        /// <summary>Sets the cached balance of a user the service knows (false for one it does not).</summary>
        public bool UpdateCachedBalance(string name, double balance)
        {
            User user;
            lock (sync)
                if (users.TryGetValue(name ?? string.Empty, out user))
                    user.Balance = balance;
            return user != null;
        }

        private string HandleRequest(string text)
        {
            Request r = new Request(text);
            lock (sync)
            {
                switch (r.Verb)
                {
                    case "GET_CONNECTION": return Request.Equated("port", server.Port);
                    case "GET_SERVICE_CONNECTION":
                        return Request.Table(new[] { "service", "server", "port", "timeout" },
                                             new[] { new object[] { r["service"], "127.0.0.1", server.Port, ElteLix.Com.Constants.ReceiveTimeoutDefault } });
                    case "SPOOL_ON_LINE": case "POPUP_PRINTER_ON_LINE": case "LPD_ON_LINE":
                    case "SECURE_RELEASE_ON_LINE": case "PAYPAL_PROCESSOR_ON_LINE":
                        OnLineServices.Add(r.Verb);
                        return Request.Equated();
                    case "GET_SERVER_GMT_TIME": return Request.Equated("time", DateTime.UtcNow.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
                    case "GET_HOST_ID": return Request.Equated("host_id", HostId);
                    case "GET_CURRENCY_FORMAT": return Request.Equated("format", CurrencyFormat);

                    // printers
                    case "CREATE_PRINTER":
                        if (printers.ContainsKey(r["printer_name"]))
                            return Request.Equated("result", 0);
                        printers[r["printer_name"]] = PrinterColumns.ToDictionary(c => c, c => r[c]);
                        return Request.Equated("result", 1);
                    case "UPDATE_PRINTER":
                    {
                        Dictionary<string, string> printer;
                        if (!printers.TryGetValue(r["current_printer_name"], out printer))
                            return Request.Equated("result", 0);
                        printers.Remove(r["current_printer_name"]);
                        foreach (string column in PrinterColumns.Skip(1).Take(4))
                            printer[column] = r["new_" + column];
                        printer["printer_name"] = r["new_printer_name"];
                        printer["device_type"] = r["device_type"];
                        printers[printer["printer_name"]] = printer;
                        return Request.Equated("result", 1);
                    }
                    case "DELETE_PRINTER": return Request.Equated("result", printers.Remove(r["printer_name"]) ? 1 : 0);
                    case "IMPORT_PRINTER":
                    {
                        Dictionary<string, string> printer;
                        if (!printers.TryGetValue(r["printer_name"], out printer))
                            return Request.Equated("result", 0, "share_name", r["share_name"], "old_comment", string.Empty);
                        string oldComment = printer["comment"];
                        Dictionary<string, string> imported = new Dictionary<string, string>(printer);
                        imported["printer_name"] = r["new_printer_name"];
                        imported["comment"] = r["comment"];
                        printers[imported["printer_name"]] = imported;
                        return Request.Equated("result", 1, "share_name", imported["printer_name"], "old_comment", oldComment);
                    }
                    case "SECURE_QUEUE":
                        if (!printers.ContainsKey(r["printer_name"]))
                            return Request.Equated("result", 0);
                        printers[r["printer_name"]]["print_group"] = r["print_group"];
                        return Request.Equated("result", 1);
                    case "GET_PRINTER": case "REFRESH_PRINTER":
                        return Printers(printers.Values.Where(p => string.Equals(p["printer_name"], r["printer_name"], StringComparison.OrdinalIgnoreCase)));
                    case "PRINTER_LIST": return Printers(printers.Values);
                    case "LIST_PRINTER_DRIVERS":
                        return Request.Table(new[] { "driver_name" }, printers.Values.Select(p => p["driver_name"]).Distinct().Select(d => new object[] { d }));
                    case "GET_QUEUE_PLATFORM_SUPPORT":
                        return Request.Table(new[] { "queue_name", "platform" },
                                             printers.ContainsKey(r["queue_name"]) ? new[] { new object[] { r["queue_name"], "Windows" } } : new object[0][]);
                    case "SEND_TEST_PAGE":
                        if (!printers.ContainsKey(r["printer"]))
                            throw new InvalidOperationException("No printer " + r["printer"]);
                        AddJob(r["printer"], r["user"], "Test page", r["printer"], r["print_group"], 1);
                        return Request.Equated();
                    // the spooler and a device's connectivity
                    case "SPOOLER_DETACH_DEVICE":
                        if (!printers.ContainsKey(r["printer_name"]))
                            return Request.Equated("result", 0);
                        printers[r["printer_name"]]["port_name"] = string.Empty;
                        return Request.Equated("result", 1);
                    case "SPOOLER_ATTACH_DEVICE":
                        if (!printers.ContainsKey(r["printer_name"]))
                            printers[r["printer_name"]] = PrinterColumns.ToDictionary(c => c, c => c == "printer_name" ? r[c] : string.Empty);
                        printers[r["printer_name"]]["port_name"] = r["port_name"];
                        return Request.Equated("result", 1);
                    case "SPOOLER_SET_PRINTER_LEVEL1":
                    {
                        Dictionary<string, string> printer;
                        if (!printers.TryGetValue(r["printer_name"], out printer))
                            return Request.Equated("result", 0);
                        foreach (string column in new[] { "driver_name", "port_name", "separator_file", "comment", "share_name", "server_name", "location", "parameters" })
                            if (r.Has(column))
                                printer[column] = r[column];
                        if (r.Has("new_printer_name"))
                        {
                            printers.Remove(r["printer_name"]);
                            printers[printer["printer_name"] = r["new_printer_name"]] = printer;
                        }
                        return Request.Equated("result", 1);
                    }
                    // The stand-in commands no device and reads no SNMP: a device's make and model are unknown.
                    case "DEVICE_GET_MAKE_MODEL": return Request.Equated("make", string.Empty, "model", string.Empty);
                    case "DEVICE_GET_IP_STATUS": return Request.Equated("status", Reach(r["address"], r.Int("port")), "address", r["address"]);
                    case "MFD_RESERVE": return Request.Equated("result", reservedDevices.Add(r["device"]) ? 1 : 0);
                    case "MFD_RELEASE": return Request.Equated("result", reservedDevices.Remove(r["device"]) ? 1 : 0);
                    case "MFD_STATUS_LIST":
                        return Request.Table(new[] { "device", "reserved" }, r.All("device").Select(d => new object[] { d, reservedDevices.Contains(d) ? 1 : 0 }));

                    // print jobs
                    case "GET_JOB": return Jobs(jobs.Values.Where(j => j.Id == (uint)r.Int("job_id")));
                    case "LIST_JOBS": return Jobs(jobs.Values.Where(j => r["user"].Length == 0 || Same(j.User, r["user"])));
                    case "LIST_JOBS_QUEUE": return Jobs(jobs.Values.Where(j => Same(j.Queue, r["queue"])));
                    case "LIST_JOBS_2": case "LIST_JOBS_QUEUE_2":
                        return Jobs(jobs.Values.Where(j => (!r.Has("queue") || Same(j.Queue, r["queue"]))
                                                        && (r.All("print_group").Count == 0 || r.All("print_group").Contains(j.PrintGroup, StringComparer.OrdinalIgnoreCase))
                                                        && (r.All("user").Count == 0 || r.All("user").Contains(j.User, StringComparer.OrdinalIgnoreCase))));
                    case "SEARCH_JOBS":
                        return Jobs(jobs.Values.Where(j => (j.Name + " " + j.User + " " + j.Queue).IndexOf(r["search_term"], StringComparison.OrdinalIgnoreCase) >= 0)
                                               .Take(r.Int("max_jobs") > 0 ? r.Int("max_jobs") : int.MaxValue));
                    case "CHECK_JOB_PASSWORD":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        return Request.Equated("valid", job.Password == r["password"] ? 1 : 0);
                    }
                    case "DELETE_JOB":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        CheckPassword(job, r.Int("verify"), r["password"]);
                        jobs.Remove(job.Id);
                        return Request.Equated();
                    }
                    case "MOVE_JOB":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        CheckPassword(job, r.Int("verify"), r["job_password"]);
                        job.PrintGroup = r["to_print_group"];
                        return Request.Equated();
                    }
                    case "REPRINT_JOB":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        job.Status = "Queued";
                        if (r.Has("charge_user"))
                            Record("reprint", job.User, Cost(job), r.Int("charge_user") != 0, "job_id", job.Id.ToString(), "routing", r["routing"]);
                        return Request.Equated();
                    }
                    case "GET_SPOOL_DATA": return Request.Equated("data", Convert.ToBase64String(FindJob(r.Int("job_id")).Data));
                    case "SAVE_SPOOL_FILE": FindJob(r.Int("job_id")).Status = "Saved"; return Request.Equated();
                    case "PRINT_JOBS":
                        foreach (string id in r.All("job_id"))
                        {
                            Job job = FindJob(int.Parse(id));
                            job.Printer = r["printer"];
                            job.Status = "Printed";
                        }
                        return Request.Equated();
                    case "PLUGIN_PRINT_END_JOB":
                        FindJob(r.Int("job_id")).Status = r["error"].Length == 0 ? "Printed" : "Error: " + r["error"];
                        return Request.Equated();
                    case "FIND_UNPROCESSED_PRINT_JOBS":
                        return Request.Equated("count", jobs.Values.Count(j => j.Status == "Queued"));
                    case "PRINT_JOB_BEGIN": case "PRINT_JOB_BEGIN_3": case "PRINT_JOB_BEGIN_4":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        if (r.Has("verify") ? r.Int("verify") != 0 : r["password"].Length > 0)
                            CheckPassword(job, 1, r["password"]);
                        RememberCodes(r["user"], r.Accounts());
                        uint token = nextToken++;
                        begunJobs[token] = job;
                        return Request.Table(new[] { "sequence_token", "job_id", "cost", "balance" },
                                             new[] { new object[] { token, job.Id, Cost(job), GetUser(job.User).Balance } });
                    }
                    case "PRINT_JOB_COMMIT": case "PRINT_JOB_COMMIT_2":
                    {
                        Job job;
                        if (!begunJobs.TryGetValue((uint)r.Int("sequence_token"), out job))
                            throw new InvalidOperationException("No print job begun with token " + r["sequence_token"]);
                        begunJobs.Remove((uint)r.Int("sequence_token"));
                        job.Status = "Printed";
                        Record("print", job.User, Cost(job), !r.Has("charge_user") || r.Int("charge_user") != 0, "job_id", job.Id.ToString());
                        return Request.Equated();
                    }
                    case "PRINT_JOB_PRINT_OP":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        return Request.Table(new[] { "printer", "cost" }, r.All("printer").Select(p => new object[] { p, Cost(job) }));
                    }
                    case "RECORD_PRINT_JOB":
                        Record("print", r["user"], r.Double("cost"), r.Int("bill_user") != 0, "printer", r["printer"], "pages", r["total_pages"], "job_name", r["job_name"]);
                        RememberCodes(r["user"], r.Accounts());
                        return Request.Equated();
                    case "COPIER_DEBIT_INSERT":
                        Record("copy", r["user_name"], r.Double("amount"), r.Int("bill_user") != 0, "copier", r["copier_name"], "pages", r["prints"]);
                        RememberCodes(r["user_name"], r.Accounts());
                        return Request.Equated();

                    // costs
                    case "JOB_COST_CALCULATE":
                        if (r.Has("job_id"))
                            return Request.Equated("cost", Cost(FindJob(r.Int("job_id"))) * Math.Max(1, r.Int("copies")));
                        return Request.Equated("total", r.Int("copies") * CostPerPage, "base", 0, "per_job", 0, "per_page", CostPerPage);
                    case "JOB_COST_CALCULATE_4":
                    {
                        Job job = FindJob(r.Int("job_id"));
                        List<object[]> rows = new List<object[]>();
                        for (int i = 0; r.Has("fo" + i + "_copies"); i++)
                            rows.Add(new object[] { i, job.Pages * Math.Max(1, r.Int("fo" + i + "_copies")) * CostPerPage });
                        return Request.Table(new[] { "option", "cost" }, rows);
                    }
                    case "GET_FAX_JOB_COST":
                        return Request.Table(new[] { "cost" }, new[] { new object[] { r.Int("pages") * CostPerPage } });

                    // users and accounts
                    case "USER_BALANCE_GET": case "USER_BALANCE_GET_DIRECT": case "TRANSFER_BALANCE_GET":
                    {
                        User user = GetUser(r["user_name"]);
                        return Request.Table(new[] { "user_name", "balance" }, new[] { new object[] { user.Name, user.Balance } });
                    }
                    case "USER_BALANCE_CREDIT":
                        Record("credit", r["user_name"], -r.Double("amount"), true, "cashier", r["cashier"]);
                        return Request.Equated();
                    case "TRANSFER_FUNDS":
                        if (GetUser(r["payer"]).Balance < r.Double("amount"))
                            throw new InvalidOperationException("Insufficient funds");
                        Record("transfer", r["payer"], r.Double("amount"), true, "to", r["user_name"]);
                        Record("transfer", r["user_name"], -r.Double("amount"), true, "from", r["payer"]);
                        return Request.Equated();
                    case "USER_PASSWORD_CHANGE":
                        GetUser(r["user_name"]).Password = r["new_password"];
                        return Request.Equated();
                    case "USER_PASSWORD_UPDATE":
                        if (GetUser(r["user_name"]).Password != r["old_password"])
                            throw new InvalidOperationException("Wrong password");
                        GetUser(r["user_name"]).Password = r["new_password"];
                        return Request.Equated();
                    case "USER_PASSWORD_VERIFY":
                    {
                        bool valid = users.ContainsKey(r["user_name"]) && users[r["user_name"]].Password == r["password"];
                        return Request.Equated("result", valid ? 1 : 0, "message", valid ? r["user_name"] : "Invalid user name or password");
                    }
                    case "VALIDATE_IDENTITY":
                        if (!users.ContainsKey(r["user"]) || users[r["user"]].Password != r["password"])
                            throw new InvalidOperationException("Invalid user name or password");
                        return Request.Equated("user", users[r["user"]].Name);
                    case "GET_USER_BY_EMAIL":
                        return Request.Equated("user", users.Values.Where(u => Same(u.Email, r["email"])).Select(u => u.Name).FirstOrDefault() ?? string.Empty);
                    case "GET_USER_DETAILS": case "GET_USER_IDENTITIES":
                    {
                        User user = GetUser(r["logon_id"]);
                        string root = r.Verb == "GET_USER_DETAILS" ? "user" : "UserIdentities";
                        return Request.Equated("details", "<" + root + "><card_id>" + user.CardId + "</card_id><email>" + user.Email +
                                                          "</email><current_balance>" + user.Balance + "</current_balance></" + root + ">");
                    }
                    case "RECORD_CUSTOM_TRANSACTION":
                        Record(r["type"], r["user_name"], r.Double("amount"), r.Int("bill_user") != 0, "terminal", r["terminal_name"]);
                        return Request.Equated();
                    case "RECORD_FAX_JOB": case "RECORD_SCAN_JOB":
                        Record(r.Verb == "RECORD_FAX_JOB" ? "fax" : "scan", r["user_name"], r.Double("amount"), r.Int("bill_user") != 0, "device", r["device_name"], "pages", r["pages"]);
                        return Request.Equated();

                    // codes and alerts
                    case "FIND_USER_CODES":
                        return Codes(r["logon_id"], c => c.StartsWith(r["pattern"], StringComparison.OrdinalIgnoreCase), r.Int("number"));
                    case "LIST_RECENT_USER_CODES": return Codes(r["logon_id"], c => true, r.Int("number"));
                    case "LIST_LAST_ANSWERS": return Codes(r["logon_id"], c => true, r.Int("last_answers"));
                    case "LIST_CATEGORIES":
                        return Request.Table(new[] { "category_name" }, new object[0][]);
                    case "RAISE_ALERT":
                    {
                        string[] alert = { r["severity"], r["error_id"], r["message"], r["username"], r["operation"], r["item"] };
                        Alerts.Add(alert);
                        if (AlertRaised != null)
                            AlertRaised(alert);
                        return Request.Equated();
                    }
                }
            }
            throw new NotSupportedException("Unknown request @" + r.Verb);
        }

        /// <summary>Adds a print job to a queue, as the spooler does when a job arrives.</summary>
        public Job AddJob(string queue, string user, string name, string printer, string printGroup, int pages, string password = "")
        {
            Job job;
            lock (sync)
            {
                job = new Job { Id = nextJobId++, Queue = queue, User = user, Name = name, Printer = printer, PrintGroup = printGroup, Pages = pages, Password = password, Status = "Queued" };
                jobs[job.Id] = job;
            }
            OnJobsChanged();
            return job;
        }

        public User GetUser(string name)
        {
            User user;
            if (!users.TryGetValue(name ?? string.Empty, out user))
                users[name ?? string.Empty] = user = new User { Name = name ?? string.Empty };
            return user;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private Job FindJob(int id)
        {
            Job job;
            if (!jobs.TryGetValue((uint)id, out job))
                throw new InvalidOperationException("No print job " + id);
            return job;
        }

        private static void CheckPassword(Job job, int verify, string password)
        {
            if (verify != 0 && job.Password != password)
                throw new InvalidOperationException("Wrong password for print job " + job.Id);
        }

        public double Cost(Job job)
        {
            return job.Pages * job.Copies * CostPerPage;
        }

        private void Record(string type, string user, double amount, bool bill, params string[] details)
        {
            if (bill)
                GetUser(user).Balance -= amount;
            Dictionary<string, string> transaction = new Dictionary<string, string> { { "type", type }, { "user", user }, { "amount", amount.ToString() } };
            for (int i = 0; i + 1 < details.Length; i += 2)
                transaction[details[i]] = details[i + 1];
            Transactions.Add(transaction);
        }

        private void RememberCodes(string user, List<string> codes)
        {
            List<string> list;
            if (!recentCodes.TryGetValue(user ?? string.Empty, out list))
                recentCodes[user ?? string.Empty] = list = new List<string>();
            foreach (string code in codes)
            {
                list.Remove(code);
                list.Insert(0, code);
            }
        }

        private string Codes(string user, Func<string, bool> match, int number)
        {
            List<string> list;
            recentCodes.TryGetValue(user ?? string.Empty, out list);
            return Request.Table(new[] { "code" }, (list ?? new List<string>()).Where(match).Take(number > 0 ? number : int.MaxValue).Select(c => new object[] { c }));
        }

        private string Jobs(IEnumerable<Job> list)
        {
            return Request.Table(JobColumns, list.Select(j => new object[] { j.Id, j.Queue, j.User, j.Name, j.Printer, j.PrintGroup, j.Pages, j.Copies, Cost(j), j.Status, j.Submitted.ToString("yyyy-MM-dd HH:mm:ss") }));
        }

        /// <summary>PrinterStatus.Ready (0) when the address takes a connection on the port, else NoConnection (4).</summary>
        private static int Reach(string address, int port)
        {
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                    return client.ConnectAsync(address, port).Wait(1000) && client.Connected ? 0 : 4;
            }
            catch (Exception)
            {
                return 4;
            }
        }

        private static string Printers(IEnumerable<Dictionary<string, string>> list)
        {
            return Request.Table(PrinterColumns, list.Select(p => PrinterColumns.Select(c => (object)p[c]).ToArray()));
        }
    }
}
