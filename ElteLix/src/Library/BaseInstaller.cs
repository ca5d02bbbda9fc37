using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using ElteLix.Library;
using ElteLix.Updater.Logging;

namespace ElteLix.Library
{
    /// <summary>
    /// Provides a base class for ElteLix installer classes. This class should be inherited instead of
    /// System.Configuration.Install.Installer in order to preserve install context across 
    /// install/commit/rollback/uninstall calls.
    /// </summary>
    public class BaseInstaller : Installer
    {
        private readonly string IsMajorUpgradeParameter = "IsMajorUpgrade";
        private readonly string IsMinorUpgradeOrPatchParameter = "IsMinorUpgradeOrPatch";
        private readonly string PreviousVersionParameter = "PreviousVersion";

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstaller"/> class.
        /// </summary>
        public BaseInstaller()
        {}

        /// <summary>
        /// Performs the actions associated with installing custom installer(s). Generates and stores parameters related to
        /// the current installation and then calls the OnInstall method for the inheriting class.
        /// </summary>
        /// <param name="stateSaver">An <see cref="T:System.Collections.IDictionary" /> used to save the information needed to perform a commit, rollback, or uninstall operation.</param>
        public override sealed void Install(IDictionary stateSaver)
        {
            // retrieve parameters to determine type of install
            if (this.Context != null && this.Context.Parameters != null && this.Context.Parameters.ContainsKey(this.IsMajorUpgradeParameter))
            {
                this.Context.Parameters[ElteLix.Updater.Logging.Trace.LogPrefixParameter] = "[" + this.Context.Parameters[MsiContext.ProductCodeContextParameter] + "] [" + this.Context.Parameters[MsiContext.ProductNameContextParameter] + "] [" + this.Context.Parameters[MsiContext.ProductVersionContextParameter] + "] Install";
                
                if (ElteLix.Updater.Logging.Trace.IsFileEnabled)
                {
                    ElteLix.Updater.Logging.Trace.SetOutputFile(this.Context.Parameters[MsiContext.LogFileContextParameter]);
                }
                Trace.TraceLine("Install: Start");
                if (ElteLix.Updater.Logging.Trace.IsFileEnabled)
                {
                    Trace.TraceLine("Log File=\"" + Trace.OutputFile + "\"");
                }

                Trace.TraceLine("Installer=" + this.GetType().FullName);
                Trace.TraceLine("DisplayName=" + this.Context.Parameters[MsiContext.ProductNameContextParameter]);
                Trace.TraceLine("Version=" + this.Context.Parameters[MsiContext.ProductVersionContextParameter]);

                this.IsMajorUpgrade = bool.Parse(this.Context.Parameters[this.IsMajorUpgradeParameter]);
                this.IsMinorUpgradeOrPatch = bool.Parse(this.Context.Parameters[this.IsMinorUpgradeOrPatchParameter]);

                if (this.Context.Parameters.ContainsKey(this.PreviousVersionParameter))
                {
                    this.PreviousVersion = new Version(this.Context.Parameters[this.PreviousVersionParameter]);
                }
            }

            this.OnInstall(stateSaver);
            Trace.TraceLine("Install: End");
        }

        /// <summary>
        /// Performs the actions associated with the commit phase of an installation.
        /// Calls the OnCommit method of the inheriting class.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that contains the state of the computer after the installation were complete.</param>
        public override sealed void Commit(IDictionary savedState)
        {
            Trace.TraceLine("Commit: Start");
            this.OnCommit(savedState);
            Trace.TraceLine("Commit: End");
        }

        /// <summary>
        /// Performs the actions associated with the rollback phase of an installation. Calls the OnRollback method of the inheriting class.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that contains the state of the computer after the installation was complete.</param>
        public override sealed void Rollback(IDictionary savedState)
        {
            Trace.TraceLine("Rollback: Start");
            this.OnRollback(savedState);
            Trace.TraceLine("Rollback: End");
        }

        /// <summary>
        /// Performs the actions associated with the uninstall phase of an installation. Calls the OnUninstall method of the inheriting class.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that contains the state of the computer after the installation was complete.</param>
        public override sealed void Uninstall(IDictionary savedState)
        {
            if (this.Context != null && this.Context.Parameters != null)
            {
                if (this.Context.Parameters.ContainsKey(Updater.Logging.Trace.LogPrefixParameter) == false)
                {
                    this.Context.Parameters[ElteLix.Updater.Logging.Trace.LogPrefixParameter] = "[" + this.Context.Parameters[MsiContext.ProductCodeContextParameter] + "] [" + this.Context.Parameters[MsiContext.ProductNameContextParameter] + "] [" + this.Context.Parameters[MsiContext.ProductVersionContextParameter] + "] Uninstall";
                }

                if (ElteLix.Updater.Logging.Trace.IsFileEnabled && this.Context.Parameters.ContainsKey(MsiContext.LogFileContextParameter))
                {
                    ElteLix.Updater.Logging.Trace.SetOutputFile(this.Context.Parameters[MsiContext.LogFileContextParameter]);
                }

                Trace.TraceLine("Uninstall: Start");

                if (ElteLix.Updater.Logging.Trace.IsFileEnabled && this.Context.Parameters.ContainsKey(MsiContext.LogFileContextParameter))
                {
                    Trace.TraceLine("Log File=\"" + Trace.OutputFile + "\"");
                }
                Trace.TraceLine("Installer=" + this.GetType().FullName);

                if (this.Context.Parameters.ContainsKey(MsiContext.ProductNameContextParameter))
                {
                    Trace.TraceLine("DisplayName=" + this.Context.Parameters[MsiContext.ProductNameContextParameter]);
                }
                if (this.Context.Parameters.ContainsKey(MsiContext.ProductVersionContextParameter))
                {
                    Trace.TraceLine("Version=" + this.Context.Parameters[MsiContext.ProductVersionContextParameter]);
                }
            }

            this.OnUninstall(savedState);
            Trace.TraceLine("Uninstall: End");
        }

        /// <summary>
        /// Raises an <see cref="T:System.InvalidOperationException"/> if the installer context parameter specified by the <paramref name="parameterName"/> argument
        /// is not present.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <exception cref="T:System.InvalidOperationException">If the specifed context parameter is not present.</exception>
        protected void AssertContextParameter(string parameterName)
        {
            if (this.Context.Parameters.ContainsKey(parameterName) == false)
            {
                throw new InvalidOperationException("Parameter '" + parameterName + "' is not available in the installation context.");
            }
        }

        /// <summary>
        /// When overridden by a derived class, provides an opportunity to perform the actions associated with <see cref="M:System.Configuration.Install.Installer.Install(System.Collections.IDictionary)" />;
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that is used to store state information that might be needed for the Commit, Rollback, and Uninstall methods.</param>
        /// <remarks>Install occurs before all other installers call their Install methods. Typically, this method performs tasks like creating directories. For a complete list of tasks that install performs, see the <see cref="M:System.Configuration.Install.Installer.Install(System.Collections.IDictionary)" /> method.This method only occurs during an installation. For more information about an installation lifecycle, see the Installation Process topic.</remarks>
        protected virtual void OnInstall(IDictionary savedState)
        { }

        /// <summary>
        /// When overridden by a derived class, performs the actions associated with the commit phase of an installation.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that is used to store state information that might be needed for the Commit, Rollback, and Uninstall methods.</param>
        /// <remarks>For more information, see the Installation Process topic.</remarks>
        protected virtual void OnCommit(IDictionary savedState)
        { }

        /// <summary>
        /// When overridden by a derived class, performs the actions associated with the rollback phase of an installation.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that is used to store state information that might be needed for the Commit, Rollback, and Uninstall methods.</param>
        /// <remarks>For more information, see the Installation Process topic.</remarks>
        protected virtual void OnRollback(IDictionary savedState)
        { }

        /// <summary>
        /// When overridden by a derived class, performs the actions associated with the uninstall phase of an installation.
        /// </summary>
        /// <param name="savedState">An <see cref="T:System.Collections.IDictionary" /> that is used to store state information that might be needed for the Commit, Rollback, and Uninstall methods.</param>
        /// <remarks>For more information, see the Installation Process topic.</remarks>
        protected virtual void OnUninstall(IDictionary savedState)
        { }

        /// <summary>
        /// Gets a value indicating whether this installation is a major upgrade.
        /// </summary>
        /// <value><c>true</c> if this installation is a major upgrade; otherwise, <c>false</c>.</value>
        protected bool IsMajorUpgrade
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this installation is a minor upgrade or a patch.
        /// </summary>
        /// <value><c>true</c> if this installation is a minor upgrade or a patch; otherwise, <c>false</c>.</value>
        protected bool IsMinorUpgradeOrPatch
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the version of the product being upgraded / patched when this installation is a patch or an upgrade.
        /// Contains a null value when this is a full install.
        /// </summary>
        /// <value>The previous version.</value>
        protected Version PreviousVersion
        {
            get;
            private set;
        }
    }
}
