/*
 * Holds the global sign-up settings as one lazily created instance shared by every settings page.
 * Each property setter marks the data as modified. Pages register through InitPage. LoadPage
 * reloads from the database unless another registered page has unsaved edits, then fills the page.
 * SavePage copies the page's values in and writes all settings back. ReadSettings and
 * WriteSettings map the fields to the database.
 */
using System;
using System.Collections.Generic;
using ElteLix.Shared.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    public partial class SignupGlobal
    {
        /// <summary>
        /// The single shared instance, created on first access to SignupGlobalData.
        /// </summary>
        private static SignupGlobal GlobalData;
        private string visitor_group;
        private byte[] timestamp;
        /// <summary>
        /// Set by every property setter, and cleared after a successful read or write.
        /// </summary>
        private bool Modified;
        /// <summary>
        /// Starts false and becomes true only after a read succeeds. If the first read fails with a
        /// swallowed PSException, LoadPage leaves pages unfilled until a later read succeeds.
        /// </summary>
        private bool ValidData;
        /// <summary>
        /// The registered pages, used to find unsaved edits before a reload.
        /// </summary>
        private List<SignupGlobalPageControl> Pages;
        private int min_sch_reservation_period;
        private int max_sch_reservation_period;
        private int max_sch_reservations;
        private int sch_reservation_timeout;
        private int que_reservation_timeout;
        private int idle_timeout;
        private int logon_timeout;
        private int lock_timeout;
        private int logon_type;
        private int time_low_mark;
        private int time_critical_mark;
        private int reset_computer_trans;
        private int visitor_account_duration;

        /// <summary>
        /// A PSException during the first read is logged and swallowed, so the instance is still
        /// built. Pages is created after the try block, so it is never null.
        /// </summary>
        private SignupGlobal()
        {
            try
            {
                GetFromDB();
            }
            catch (Exception ex)
            {
                Logging.Error(ex);
                if (!(ex is PSException || ex.InnerException is PSException || (ex.InnerException != null && ex.InnerException.InnerException is PSException))) throw;
            }
            Pages = new List<SignupGlobalPageControl>();
        }

        /// <summary>
        /// Creates the instance on first use, without any locking.
        /// </summary>
        public static SignupGlobal SignupGlobalData
        {
            get
            {
                if (GlobalData == null)
                {
                    GlobalData = new SignupGlobal();
                }
                return GlobalData;
            }
        }

        public int MinScheduleReservationPeriod
        {
            get { return min_sch_reservation_period; }
            set { min_sch_reservation_period = value; Modified = true; }
        }

        public int MaxScheduleReservationPeriod
        {
            get { return max_sch_reservation_period; }
            set { max_sch_reservation_period = value; Modified = true; }
        }

        public int MaxScheduleReservations
        {
            get { return max_sch_reservations; }
            set { max_sch_reservations = value; Modified = true; }
        }

        public int ScheduleReservationTimeout
        {
            get { return sch_reservation_timeout; }
            set { sch_reservation_timeout = value; Modified = true; }
        }

        public int QueueReservationTimeout
        {
            get { return que_reservation_timeout; }
            set { que_reservation_timeout = value; Modified = true; }
        }

        public int IdleTimeout
        {
            get { return idle_timeout; }
            set { idle_timeout = value; Modified = true; }
        }

        public int LogonTimeout
        {
            get { return logon_timeout; }
            set { logon_timeout = value; Modified = true; }
        }

        public int LockTimeout
        {
            get { return lock_timeout; }
            set { lock_timeout = value; Modified = true; }
        }

        public int LogonType
        {
            get { return logon_type; }
            set { logon_type = value; Modified = true; }
        }

        public int TimeLowMark
        {
            get { return time_low_mark; }
            set { time_low_mark = value; Modified = true; }
        }

        public int TimeCriticalMark
        {
            get { return time_critical_mark; }
            set { time_critical_mark = value; Modified = true; }
        }

        /// <summary>
        /// Stored as an integer: true is written as 1, and any non-zero value reads as true. For
        /// example, 2 reads as true.
        /// </summary>
        public bool MakeTransactionsAnonymous
        {
            get { return reset_computer_trans != 0; }
            set { reset_computer_trans = value ? 1 : 0; Modified = true; }
        }

        public int VisitorAccountDuration
        {
            get { return visitor_account_duration; }
            set { visitor_account_duration = value; Modified = true; }
        }

        public string VisitorGroup
        {
            get { return visitor_group; }
            set { visitor_group = value; Modified = true; }
        }

        /// <summary>
        /// ValidData and Modified change only after ReadSettings returns; if it throws, both keep
        /// their previous values.
        /// </summary>
        private void GetFromDB()
        {
            using (PSComDBClient dbClient = new PSComDBClient())
            {
                ReadSettings(dbClient);
            }
            ValidData = true;
            Modified = false;
        }

        /// <summary>
        /// Modified is cleared only after the write completes; exceptions go to the caller.
        /// </summary>
        private void SaveToDB()
        {
            using (PSComDBClient dbClient = new PSComDBClient())
            {
                WriteSettings(dbClient);
            }
            Modified = false;
        }

        /// <summary>
        /// Registers the page once, even if called repeatedly, and loads it on every call.
        /// </summary>
        public void InitPage(SignupGlobalPageControl page)
        {
            if (!Pages.Contains(page))
            {
                Pages.Add(page);
            }
            LoadPage(page);
        }

        private bool OtherPagesChanged(SignupGlobalPageControl currentPage)
        {
            foreach (SignupGlobalPageControl page in Pages)
            {
                if (page != currentPage && page.IsModified())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Skipping the reload keeps the values already held when another page has unsaved edits.
        /// The return value is false, and the page is left unfilled, while no read has ever
        /// succeeded.
        /// </summary>
        public bool LoadPage(SignupGlobalPageControl page)
        {
            if (!OtherPagesChanged(page))
            {
                GetFromDB();
            }
            if (ValidData)
            {
                page.LoadFrom(this);
            }
            return ValidData;
        }

        /// <summary>
        /// Returns true whenever the write completes; a failure surfaces as an exception, not as
        /// false.
        /// </summary>
        public bool SavePage(SignupGlobalPageControl page)
        {
            page.SaveTo(this);
            SaveToDB();
            return true;
        }
    }
}
