/*
 * Drives the user batch load wizard. A single UserBatchLoadDataObject is shared by every page. The
 * controller maps each page type to a method that reads that object and returns the type of the
 * next page, so page order depends on the operation, the user list source and the billing choice.
 * Returning null gives no next page. On Finish, the command line is built from the pages actually
 * visited. A static factory makes a menu item that shows the wizard modally and refreshes its
 * caller after Finish.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Wizard;
using ElteLix.Library.Utility;
using ElteLix.Administrator.DataProcessingUtilities;
using ElteLix.Updater.Logging;

namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    class UserBatchLoadWizard : WizardWorkFlowForm {
        public UserBatchLoadWizard() {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UserBatchLoadWizard));
            AccessibleName = componentResourceManager.GetString("$this.AccessibleName");

            // The one data object that every page binds to and every navigation method reads.
            UserBatchLoadDataObject userObject = new UserBatchLoadDataObject();

            WizardController controller = new WizardController(userObject);
			// Each page type is registered with its next-page method before the controller is
			// assigned to the form.
			controller.MapPage(typeof(UserBatchLoad.OperationPage), Operation_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.AliasGeneration), AliasGeneration_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserList), UserList_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserListAsciiTextFile), UserListAsciiTextFile_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.DomainControllerName), DomainControllerName_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.DomainControllerGroupName), DomainControllerGroupName_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.OverwriteGroup), OverwriteGroup_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.EvritroUserGroupName), EvritroUserGroupName_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.GroupExtraction), GroupExtraction_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserNameFormat), UserNameFormat_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserNameBlankSkip), UserNameBlankSkip_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserPassword), UserPassword_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.OverwriteComment), OverwriteComment_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.BillingOption), BillingOption_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserBalance), UserBalance_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.DiscountRateSchedule), DiscountRateSchedule_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.UserGroupCreate), UserGroups_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.DeleteEvritroUsers), DeleteEvritroUsers_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.ArchiveLogFile), ArchiveLogFile_WizardPage);
			controller.MapPage(typeof(UserBatchLoad.Logging), Logging_WizardPage);
			Controller = controller;
			Size = new Size(1020, 640);
            helpTopic = "pqh1010.htm#1050";
        }

        #region // Methods for Wizard Pages
        /// <summary>
        /// Reporting jumps straight to ArchiveLogFile and DeleteEvritroUsers goes to its own page.
        /// Any other operation continues to UserList.
        /// </summary>
        private Type Operation_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;

            if (userDataObject.Operation == UserBatchLoadDataObject.Operations.Reporting) {
                ArchiveLogFile archiveLogFilePage = new ArchiveLogFile();
                return (GetType(archiveLogFilePage));
            }

            if (userDataObject.Operation == UserBatchLoadDataObject.Operations.DeleteEvritroUsers) {
                DeleteEvritroUsers deleteUsers = new DeleteEvritroUsers();
                return (GetType(deleteUsers));
            }


            return typeof(UserList);
        }

        /// <summary>
        /// An ASCII file source goes to the file page. Any other source reuses the
        /// domain-controller chain: for example, DomainControllerDatabase leads to
        /// DomainControllerGroupName.
        /// </summary>
        private Type AliasGeneration_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.UserList == UserBatchLoadDataObject.LoadSource.AsciiTextFile) {
                UserListAsciiTextFile asciiFile = new UserListAsciiTextFile();
                return (GetType(asciiFile));
            } else {
                return (DomainControllerName_WizardPage(wizardDataObject));
            }
        }

        /// <summary>
        /// CreateUsers inserts AliasGeneration before the source-specific page. Other operations
        /// make the same source choice that AliasGeneration would.
        /// </summary>
        private Type UserList_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.Operation == UserBatchLoadDataObject.Operations.CreateUsers) {
                AliasGeneration aliasGen = new AliasGeneration();
                return (GetType(aliasGen));
            } else if (userDataObject.UserList == UserBatchLoadDataObject.LoadSource.AsciiTextFile) {
                UserListAsciiTextFile asciiFile = new UserListAsciiTextFile();
                return (GetType(asciiFile));
            } else {
                return (DomainControllerName_WizardPage(wizardDataObject));
            }
        }

        /// <summary>
        /// A source that is neither ASCII nor domain controller passes through
        /// DomainControllerGroupName_WizardPage and EvritroUserGroupName_WizardPage, and ends at
        /// GroupExtraction.
        /// </summary>
        private Type DomainControllerName_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.UserList == UserBatchLoadDataObject.LoadSource.DomainControllerDatabase) {
                DomainControllerGroupName groupNamePage = new DomainControllerGroupName();
                return (GetType(groupNamePage));
            }

            return (DomainControllerGroupName_WizardPage(wizardDataObject));
        }

        /// <summary>
        /// A domain-controller source asks whether to overwrite the existing group; otherwise the
        /// path goes on to GroupExtraction.
        /// </summary>
        private Type DomainControllerGroupName_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.UserList == UserBatchLoadDataObject.LoadSource.DomainControllerDatabase) {
                OverwriteGroup pwGroupPage = new OverwriteGroup();
                return (GetType(pwGroupPage));
            }

            return (EvritroUserGroupName_WizardPage(wizardDataObject));
        }

        /// <summary>
        /// Choosing not to overwrite adds the Evritro group name page. Overwriting skips it and
        /// goes straight to GroupExtraction.
        /// </summary>
        private Type OverwriteGroup_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (!userDataObject.OverwriteExistingGroup) {
                EvritroUserGroupName evritroGroupPage = new EvritroUserGroupName();
                return (GetType(evritroGroupPage));
            } else {
                GroupExtraction groupExtraction = new GroupExtraction();
                return (GetType(groupExtraction));
            }
        }

        private Type EvritroUserGroupName_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
                GroupExtraction groupExtraction = new GroupExtraction();
                return (GetType(groupExtraction));
        }

        /// <summary>
        /// Reporting ends at ArchiveLogFile here too. All other operations continue with the user
        /// name format.
        /// </summary>
        private Type GroupExtraction_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.Operation == UserBatchLoadDataObject.Operations.Reporting) {
                ArchiveLogFile archiveLogFilePage = new ArchiveLogFile();
                return (GetType(archiveLogFilePage));
            } else {
                UserNameFormat userNameFormat = new UserNameFormat();
                return (GetType(userNameFormat));
            }
        }

        /// <summary>
        /// Only the IdsRequired format asks about blank user names; every other format goes
        /// straight to the password page.
        /// </summary>
        private Type UserNameFormat_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.UserNameFormat == UserBatchLoadDataObject.UNFormatOption.IdsRequired) {
                UserNameBlankSkip userNameBlankSkip = new UserNameBlankSkip();
                return (GetType(userNameBlankSkip));
            } else {
                UserPassword userPassword = new UserPassword();
                return (GetType(userPassword));
            }
        }

        private Type UserNameBlankSkip_WizardPage(WizardDataObject wizardDataObject) {
            UserPassword userPassword = new UserPassword();
            return GetType(userPassword);
        }

        /// <summary>
        /// Either password choice leads to OverwriteComment.
        /// </summary>
        private Type UserPassword_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.Password == UserBatchLoadDataObject.PWOption.NoPassword) {
                OverwriteComment overwriteCommentPage = new OverwriteComment();
                return (GetType(overwriteCommentPage));
            } else {
                OverwriteComment overwriteCommentPage = new OverwriteComment();
                return (GetType(overwriteCommentPage));
            }
        }

        private Type OverwriteComment_WizardPage(WizardDataObject wizardDataObject) {
            BillingOption billingOptionPage = new BillingOption();
            return (GetType(billingOptionPage));
        }

        /// <summary>
        /// Unbillable leads to DiscountRateSchedule and Billable leads to UserBalance. Any other
        /// value skips both and goes to UserGroupCreate.
        /// </summary>
        private Type BillingOption_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.BillingOption == UserBatchLoadDataObject.UnBillableOption.Unbillable) {
                DiscountRateSchedule discountRateSchedulePage = new DiscountRateSchedule();
                return (GetType(discountRateSchedulePage));
            } else if (userDataObject.BillingOption == UserBatchLoadDataObject.UnBillableOption.Billable) {
                UserBalance userBalancePage = new UserBalance();
                return (GetType(userBalancePage));
            } else {
                UserGroupCreate createGroup = new UserGroupCreate();
                return (GetType(createGroup));
            }
        }

        private Type UserBalance_WizardPage(WizardDataObject wizardDataObject) {
            UserGroupCreate createGroup = new UserGroupCreate();
            return (GetType(createGroup));
        }

        private Type DiscountRateSchedule_WizardPage(WizardDataObject wizardDataObject) {
            UserGroupCreate createGroup = new UserGroupCreate();
            return (GetType(createGroup));
        }

        /// <summary>
        /// The ASCII file path jumps directly to billing. Trace: CreateUsers, then UserList,
        /// AliasGeneration, UserListAsciiTextFile, BillingOption, which skips the group, name
        /// format and password pages.
        /// </summary>
        private Type UserListAsciiTextFile_WizardPage(WizardDataObject wizardDataObject) {
            BillingOption billingOptionPage = new BillingOption();
            return GetType(billingOptionPage);
        }

        /// <summary>
        /// Any archive setting sends the user to ArchiveLogFile first. Otherwise Logging is shown
        /// only when no log file name is set yet; when one is set, there is no next page.
        /// </summary>
        private Type UserGroups_WizardPage(WizardDataObject wizardDataObject) {
            
                     UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (AskForArchiveLogFile(userDataObject)) {
                ArchiveLogFile archiveLogFilePage = new ArchiveLogFile();
                return (GetType(archiveLogFilePage));
            }

            if (string.IsNullOrEmpty(UserBatchLoadReportingUtility.UserBatchLoadReporting.LogFileName)) {
                Logging loggingPage = new Logging();
                return(GetType(loggingPage));
            }

            return null;
        }

        /// <summary>
        /// Same ending as after UserGroupCreate: archive settings first, then Logging only while
        /// the log file name is empty.
        /// </summary>
        private Type DeleteEvritroUsers_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (AskForArchiveLogFile(userDataObject)) {
                ArchiveLogFile archiveLogFilePage = new ArchiveLogFile();
                return (GetType(archiveLogFilePage));
            }

            if (string.IsNullOrEmpty(UserBatchLoadReportingUtility.UserBatchLoadReporting.LogFileName)) {
                Logging loggingPage = new Logging();
                return (GetType(loggingPage));
            }

            return null;
        }

        /// <summary>
        /// True when an archive file name is set or either archive flag is on.
        /// </summary>
        private bool AskForArchiveLogFile(UserBatchLoadDataObject userDataObject) {
            if ((!string.IsNullOrEmpty(userDataObject.ArchiveLogFile)) ||
                (userDataObject.ArchiveLogOld) ||
                (userDataObject.ArchiveLogRename)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reporting never continues past this page. Other operations reach Logging only while no
        /// log file name is set.
        /// </summary>
        private Type ArchiveLogFile_WizardPage(WizardDataObject wizardDataObject) {
            UserBatchLoadDataObject userDataObject = (UserBatchLoadDataObject)wizardDataObject;
            if (userDataObject.Operation == UserBatchLoadDataObject.Operations.Reporting) {
                return null;
            } else if (string.IsNullOrEmpty(UserBatchLoadReportingUtility.UserBatchLoadReporting.LogFileName)) {
                Logging loggingPage = new Logging();
                return (GetType(loggingPage));
            } else {
                return null;
            }
            }


        /// <summary>
        /// Logging is the last page on every path.
        /// </summary>
        private Type Logging_WizardPage(WizardDataObject wizardDataObject) {
            return null;
        }
        #endregion

        /// <summary>Finish: the command line of the batch load is made of the options of the pages taken, in their order.</summary>
        protected override void okButton_Click(object sender, EventArgs e) {
            // Options are joined with single spaces in the order the pages were visited, and empty
            // options are dropped. For example, "-a", "" and "-b" give "-a -b". The value is set
            // before the base Finish handling runs.
            CommandLineInterface.ExCommandLine = string.Join(" ", PagesTaken.OfType<IWizardCommandLineOption>().Select(p => p.CommandLineOption()).Where(o => o.Length > 0));
            base.okButton_Click(sender, e);
        }

        /// <summary>The page type of the page.</summary>
        private static Type GetType(WizardPage page) {
            // This static overload takes a page and returns its runtime type; it is separate from
            // the parameterless instance GetType.
            return page.GetType();
        }

        #region // Opening the wizard
        /// <summary>The menu item that opens the wizard over the window; the refresh runs after Finish.</summary>
        public static ContextViews.ContextViewMenuItem BuildUserBatchLoadMenuItem(IWin32Window parent, Action refreshAction) {
            // Each click creates a new wizard, which the using block disposes after the dialog
            // closes. refreshAction runs only when the dialog returns OK.
            return new ContextViews.ContextViewMenuItem("User Batch Load...", (sender, e) => {
                using (UserBatchLoadWizard wizard = new UserBatchLoadWizard()) {
                    if (wizard.ShowDialog(parent) == DialogResult.OK)
                        refreshAction();
                }
            });
        }
        #endregion

        #region // Command Line Interface
        /// <summary>
        /// Returns the command line stored when Finish was pressed.
        /// </summary>
        public string CommandLine() {
            return (CommandLineInterface.ExCommandLine);
        }
        #endregion 
    }
}
