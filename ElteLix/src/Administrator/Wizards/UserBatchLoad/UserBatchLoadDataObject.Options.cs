using System.Collections.Generic;
using ElteLix.Administrator.Controls.Wizard;

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    /// <summary>How the loaded users get their passwords.</summary>
    public enum PasswordOption
    {
        Not_Required = 0,
        Not_Applicable = 1,
        User_ID = 2,
        Set_Password = 3
    }

    /// <summary>
    /// The wizard's choices under the names its pages and its page order read them by; each is kept in
    /// the value the data object already holds.
    /// </summary>
    public partial class UserBatchLoadDataObject
    {
        /// <summary>What the wizard does with the users.</summary>
        public enum Operations
        {
            CreateUsers = OperationTypes.Insert,
            UpdateUsers = OperationTypes.Update,
            SynchronizeUsers = OperationTypes.Synchronize,
            DeleteEvritroUsers = OperationTypes.Delete,
            Reporting = 5
        }

        /// <summary>Where the user list comes from (values of UserList).</summary>
        public static class LoadSource
        {
            public const int DomainControllerDatabase = 1;
            public const int AsciiTextFile = 2;
        }

        /// <summary>Whether user ids are needed (values of UserNameFormat).</summary>
        public static class UNFormatOption
        {
            public const int IdsRequired = 0;
            public const int IdsOptional = 1;
            public const int IdsNotRequired = 2;
        }

        public const string UNFormatOptionString_IdsRequired = "User ids are required";
        public const string UNFormatOptionString_IdsOptional = "User ids are optional";
        public const string UNFormatOptionString_IdsNotRequired = "User ids are not required";

        private static readonly string[] userNameFormatStrings = { UNFormatOptionString_IdsRequired, UNFormatOptionString_IdsOptional, UNFormatOptionString_IdsNotRequired };

        /// <summary>Password choices the page order tells apart.</summary>
        public static class PWOption
        {
            public const PasswordOption NoPassword = PasswordOption.Not_Required;
        }

        /// <summary>How the users are billed (values of BillingOption).</summary>
        public static class UnBillableOption
        {
            public const int Unbillable = 1;
            public const int Billable = 2;
        }

        private readonly Dictionary<WizardPage, bool> validPages = new Dictionary<WizardPage, bool>();
        private bool archiveLogOld;
        private bool archiveLogRename;

        private void Notify(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        private void Notify(string propertyName, object value)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>Records whether the page holds what the wizard needs.</summary>
        public void SetPageValid(WizardPage page, bool valid)
        {
            validPages[page] = valid;
        }

        public bool IsPageValid(WizardPage page)
        {
            bool valid;
            return !validPages.TryGetValue(page, out valid) || valid;
        }

        public Operations Operation
        {
            get { return (Operations)OperationType; }
            set { OperationType = (int)value; }
        }

        public bool UserListPwServer
        {
            get { return UserList == LoadSource.DomainControllerDatabase; }
            set { if (value) UserList = LoadSource.DomainControllerDatabase; }
        }

        public bool UserListAscii
        {
            get { return UserList == LoadSource.AsciiTextFile; }
            set { if (value) UserList = LoadSource.AsciiTextFile; }
        }

        public string AsciiFile
        {
            get { return AsciiUserListFile; }
            set { AsciiUserListFile = value; }
        }

        public bool OverwriteExistingGroup
        {
            get { return OverwriteGroup == (int)YesNo.Yes; }
        }

        public bool aliasGenerationSameAsLogonId
        {
            get { return AliasGeneration != 2; }
            set { if (value) AliasGeneration = 1; }
        }

        public bool aliasGenerationEvritroGenerated
        {
            get { return AliasGeneration == 2; }
            set { if (value) AliasGeneration = 2; }
        }

        public string UserNameFormatString
        {
            get { return userNameFormatStrings[UserNameFormat]; }
            set { UserNameFormat = System.Array.IndexOf(userNameFormatStrings, value); }
        }

        public bool UserIdsRequired
        {
            get { return UserNameSkipBlank != (int)YesNo.Yes; }
            set { UserNameSkipBlank = (int)(value ? YesNo.No : YesNo.Yes); }
        }

        public bool UserIdsNotRequired
        {
            get { return !UserIdsRequired; }
            set { UserIdsRequired = !value; }
        }

        public PasswordOption Password
        {
            get { return (PasswordOption)UserPassword; }
            set { UserPassword = (int)value; }
        }

        public bool NoPassword
        {
            get { return Password == PasswordOption.Not_Required; }
            set { if (value) Password = PasswordOption.Not_Required; }
        }

        public bool UserPasswordIsId
        {
            get { return Password == PasswordOption.User_ID; }
            set { if (value) Password = PasswordOption.User_ID; }
        }

        public string SetUserPassword
        {
            get { return UserPasswordValue; }
            set {
                UserPasswordValue = value;
                Password = PasswordOption.Set_Password;
            }
        }

        public bool billingIsArrears
        {
            get { return BillingOption == UnBillableOption.Unbillable; }
            set { if (value) BillingOption = UnBillableOption.Unbillable; }
        }

        public bool billingIsAdvance
        {
            get { return BillingOption == UnBillableOption.Billable; }
            set { if (value) BillingOption = UnBillableOption.Billable; }
        }

        public bool UserGroupNoCreate
        {
            get { return UserGroupCreate == 0; }
            set { UserGroupCreate = value ? 0 : 1; }
        }

        public string archiveFilename
        {
            get { return ArchiveLogFile; }
            set { ArchiveLogFile = value; }
        }

        /// <summary>Whether the old log is archived before the run.</summary>
        public bool ArchiveLogOld
        {
            get { return archiveLogOld; }
            set {
                archiveLogOld = value;
                Notify("ArchiveLogOld");
            }
        }

        /// <summary>Whether the old log is renamed before the run.</summary>
        public bool ArchiveLogRename
        {
            get { return archiveLogRename; }
            set {
                archiveLogRename = value;
                Notify("ArchiveLogRename");
            }
        }
    }
}
