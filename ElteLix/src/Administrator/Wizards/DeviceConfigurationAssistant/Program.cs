namespace ElteLix.Administrator
{
    using System;

    /// <summary>
    /// The console session the wizards work in: the logged-on user (and the password given at log-on, which the
    /// batch load's command line passes on) and the context the data lists are read in.
    /// </summary>
    public class Program
    {
        private static readonly Program instance = new Program();

        private readonly ProgramContext context = new ProgramContext();

        public static Program GetInstance()
        {
            return instance;
        }

        public ProgramContext Context
        {
            get { return context; }
        }

        public string UserName
        {
            get { return AdminGlobal.AdministratorUser ?? string.Empty; }
        }

        /// <summary>The password given at log-on; empty until the log-on hands it on.</summary>
        public string PasswordRaw { get; set; } = string.Empty;
    }

    /// <summary>The context of the console session.</summary>
    public class ProgramContext
    {
        /// <summary>The console's version.</summary>
        public Version Version
        {
            get { return typeof(ProgramContext).Assembly.GetName().Version; }
        }
    }
}
