/*
 * Holds every setting the user batch load wizard pages collect, as properties of one
 * WizardDataObject that each page binds to by property name. Every setter stores the new value and
 * then calls Notify with the property name as a string. Those strings and property names must stay
 * equal to the ones the pages pass to GridDataBinding and compare in their PropertyChanged
 * handlers. Most choices are plain ints, some given meaning by the enums declared here, while the
 * three purses share two arrays behind per-purse properties. The constructor sets the defaults:
 * Insert, Yes for both overwrite choices, a localized standard discount rate and a log file path.
 */
#region Using directives
using ElteLix.Administrator.Controls.Wizard;
using System.Collections.Generic;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.DataProcessingUtilities;
#endregion

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    public partial class UserBatchLoadDataObject : WizardDataObject
    {
        #region Member Variables

        /// <summary>
        /// The numbers stored in OperationType. OperationPage puts them, cast to int, in its
        /// buttons' Tags, and the constructor defaults to Insert (1).
        /// </summary>
        public enum OperationTypes
        {
            Insert = 1,
            Update = 2,
            Synchronize = 3,
            Delete = 4
        }

        public enum Options
        {
            First = 1,
            Second = 2
        }

        /// <summary>
        /// Yes is 1 and No is 2, so zero means neither. The OverwriteComment and OverwriteGroup
        /// buttons carry these values as Tags.
        /// </summary>
        public enum YesNo
        {
            Yes = 1,
            No = 2
        }

        /// <summary>
        /// Fields the constructor does not set keep the C# defaults: zero for ints and null for
        /// strings and lists.
        /// </summary>
        private int _operationType;
        private int _aliasGeneration;
        private int _userList;

        private string _domainControllerName;

        private string _domainControllerGroupName;
        private int _domainControllerGroup;
        private int _overwriteGroup;

        private string _evritroUserGroupName;
        private int _evritroUserGroup;

        private string _extractionGroupName;
        private int _extractionGroup;

        private int _userNameFormat;
        private int _userNameSkipBlank;
        private int _userPassword;
        private string _userPasswordValue;
        private int _overwriteComment;

        private int _billingOption;
        /// <summary>
        /// Both arrays hold four slots and are indexed by purse number 1 to 3; no property here
        /// reads or writes slot 0.
        /// </summary>
        private int[] _purseOptions;
        private double[] _purseValues;

        private string _discountRateName;
        private string _asciiUserListFile;
        private int _userGroupCreate;
        private int _deleteEvritroUsers;
        private string _archiveLogFile;

        /// <summary>
        /// These stay null until a caller assigns them, because the constructor creates neither
        /// list.
        /// </summary>
        List<string> _domainControllerNames;
        List<string> _domainControllerGroupNames;

        #endregion

        public UserBatchLoadDataObject()
		{
			// The arrays must exist before any Purse property is used, since the getters index
			// them directly.
			_purseOptions = new int[4];
			_purseValues = new double[4];
			_operationType = (int)OperationTypes.Insert;
			_overwriteGroup = (int)YesNo.Yes;
			_overwriteComment = (int)YesNo.Yes;
			// The name is localized at construction, so the default follows the UI language in
			// effect when the object is created.
			_discountRateName = @"Standard Rate".Localized();
			// Joins the administrator log directory with a fixed file name; a directory of C:\Logs
			// gives C:\Logs\UserBatchLoadRecords.log.
			_archiveLogFile = System.IO.Path.Combine(AdministratorContext.LogDirectory, "UserBatchLoadRecords.log");
        }

        /// <summary>
        /// No setter compares the old and new values, so every assignment, even of the same value,
        /// reaches Notify.
        /// </summary>
        public int OperationType
        {
            get { return _operationType;  }
            set 
            {
                _operationType = value;
                Notify("OperationType");
            }
        }

        public int AliasGeneration
        {
            get { return _aliasGeneration;  }
            set
            {
                _aliasGeneration = value;
                Notify("AliasGeneration");
            }
        }

        public int UserList
        {
            get { return _userList;  }
            set
            {
                _userList = value;
                Notify("UserList");
            }
        }

        public List<string> DomainControllerNames
        {
            get { return _domainControllerNames; }
            set
            {
                _domainControllerNames = value;
                Notify("DomainControllerNames");
            }
        }

        public string DomainControllerName
        {
            get { return _domainControllerName;  }
            set
            {
                _domainControllerName = value;
                Notify("DomainControllerName");
            }
        }

        public List<string> DomainControllerGroupNames
        {
            get { return _domainControllerGroupNames; }
            set
            {
                _domainControllerGroupNames = value;
                Notify("DomainControllerGroupNames");
            }
        }

        public string DomainControllerGroupName
        {
            get { return _domainControllerGroupName;  }
            set
            {
                _domainControllerGroupName = value;
                Notify("DomainControllerGroupName");
            }
        }

        /// <summary>
        /// The DomainControllerGroupName page writes -1 here from both its buttons and listens for
        /// this name, enabling its list unless the value is 1.
        /// </summary>
        public int DomainControllerGroup
        {
            get { return _domainControllerGroup;  }
            set
            {
                _domainControllerGroup = value;
                Notify("DomainControllerGroup");
            }
        }

        public int OverwriteGroup
        {
            get { return _overwriteGroup;  }
            set
            {
                _overwriteGroup = value;
                Notify("OverwriteGroup");
            }
        }

        public string EvritroUserGroupName
        {
            get { return _evritroUserGroupName;  }
            set
            {
                _evritroUserGroupName = value;
                Notify("EvritroUserGroupName");
            }
        }

        /// <summary>
        /// The EvritroUserGroupName page sets this to -1 whenever its first button changes state,
        /// along with EvritroUserGroupName.
        /// </summary>
        public int EvritroUserGroup
        {
            get { return _evritroUserGroup;  }
            set
            {
                _evritroUserGroup = value;
                Notify("EvritroUserGroup");
            }
        }

        public string ExtractionGroupName
        {
            get { return _extractionGroupName;  }
            set
            {
                _extractionGroupName = value;
                Notify("ExtractionGroupName");
            }
        }

        /// <summary>
        /// The GroupExtraction page sets this to 1 whenever its first button changes state.
        /// </summary>
        public int ExtractionGroup
        {
            get { return _extractionGroup;  }
            set
            {
                _extractionGroup = value;
                Notify("ExtractionGroup");
            }
        }

        public int UserNameFormat
        {
            get { return _userNameFormat;  }
            set
            {
                _userNameFormat = value;
                Notify("UserNameFormat");
            }
        }

        public int UserNameSkipBlank
        {
            get { return _userNameSkipBlank;  }
            set
            {
                _userNameSkipBlank = value;
                Notify("UserNameSkipBlank");
            }
        }

        public int UserPassword
        {
            get { return _userPassword;  }
            set
            {
                _userPassword = value;
                Notify("UserPassword");
            }
        }

        public string UserPasswordValue
        {
            get { return _userPasswordValue; }
            set
            {
                _userPasswordValue = value;
                Notify("UserPasswordValue");
            }
        }

        /// <summary>
        /// OverwriteComment and OverwriteGroup start at YesNo.Yes (1), matching the Yes buttons the
        /// pages check by default.
        /// </summary>
        public int OverwriteComment
        {
            get { return _overwriteComment; }
            set
            {
                _overwriteComment = value;
                Notify("OverwriteComment");
            }
        }

        public int BillingOption
        {
            get { return _billingOption; }
            set
            {
                _billingOption = value;
                Notify("BillingOption");
            }
        }

        /// <summary>
        /// The shared setter for options stores the value at the purse index and passes both the
        /// name and the value to Notify, unlike the one-argument calls in the other setters.
        /// </summary>
        private void SetPurse(int purse, string propertyName, int option) 
        {
            _purseOptions[purse] = option;
            Notify(propertyName, option);
        }

        /// <summary>
        /// Overload resolution picks this version only for a double argument; an int literal such
        /// as SetPurse(1, "Purse1Value", 5) would bind to the int version and write the option
        /// array instead.
        /// </summary>
        private void SetPurse(int purse, string propertyName, double value) 
        {
            _purseValues[purse] = value;
            Notify(propertyName, value);            
        }

        /// <summary>
        /// Each property number equals its array slot: Purse1 uses 1, Purse2 uses 2 and Purse3 uses
        /// 3.
        /// </summary>
        public int Purse1Option
        {
            get { return _purseOptions[1]; }
            set { SetPurse(1, "Purse1Option", value); }
        }

        public int Purse2Option
        {
            get { return _purseOptions[2]; }
            set { SetPurse(2, "Purse2Option", value); }
        }

        public int Purse3Option
        {
            get { return _purseOptions[3]; }
            set { SetPurse(3, "Purse3Option", value); }
        }
        
        /// <summary>
        /// The attribute attaches CurrencyConverter to this value for anything that looks
        /// converters up through TypeDescriptor.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(CurrencyConverter))]
        public double Purse1Value
        {
            get { return _purseValues[1]; }
            set { SetPurse(1, "Purse1Value", value); }
        }

        [System.ComponentModel.TypeConverter(typeof(CurrencyConverter))]
        public double Purse2Value
        {
            get { return _purseValues[2]; }
            set { SetPurse(2, "Purse2Value", value); }
        }

        [System.ComponentModel.TypeConverter(typeof(CurrencyConverter))]
        public double Purse3Value
        {
            get { return _purseValues[3]; }
            set { SetPurse(3, "Purse3Value", value); }
        }

        /// <summary>
        /// Starts as the localized "Standard Rate", the default that the DiscountRateSchedule list
        /// is bound to.
        /// </summary>
        public string DiscountRateName
        {
            get { return _discountRateName;  }
            set
            {
                _discountRateName = value;
                Notify("DiscountRateName");
            }
        }

        public string AsciiUserListFile
        {
            get { return _asciiUserListFile; }
            set
            {
                _asciiUserListFile = value;
                Notify("AsciiUserListFile");
            }
        }

        public int UserGroupCreate
        {
            get { return _userGroupCreate; }
            set
            {
                _userGroupCreate = value;
                Notify("UserGroupCreate");
            }
        }

        /// <summary>
        /// Bound by this exact name to the radio group on the DeleteEvritroUsers page.
        /// </summary>
        public int DeleteEvritroUsers
        {
            get { return _deleteEvritroUsers;  }
            set
            {
                _deleteEvritroUsers = value;
                Notify("DeleteEvritroUsers");
            }
        }

        /// <summary>
        /// Starts as the path built in the constructor; the Logging page stores the data object but
        /// binds no control to this property.
        /// </summary>
        public string ArchiveLogFile
        {
            get { return _archiveLogFile;  }
            set
            {
                _archiveLogFile = value;
                Notify("ArchiveLogFile");
            }
        }

    }
}
