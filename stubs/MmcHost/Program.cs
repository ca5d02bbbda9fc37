// Stand-in for the MMC host program: does MMC's part for one snap-in and no more.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

[assembly: InternalsVisibleTo("MmcHost.Tests")]

namespace MmcHost
{
    public static class Program
    {
        /// <summary>MmcHost.exe path/to/SnapIn.dll Namespace.SnapInClass</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: MmcHost.exe <snap-in assembly> <SnapIn class name>");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => ShowError(e.Exception);
            // Snap-ins may read the UI synchronization context while they are constructed.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            SnapInBase snapIn = StartSnapIn(args[0], args[1]);
            using (ConsoleWindow window = new ConsoleWindow(snapIn))
            {
                Application.Run(window);
            }
            return 0;
        }

        /// <summary>Loads the assembly, creates the named SnapIn subclass and runs its initialization.</summary>
        internal static SnapInBase StartSnapIn(string assemblyPath, string typeName)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assembly.Location), new AssemblyName(e.Name).Name + ".dll");
                return System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            Type type = assembly.GetType(typeName, true);
            if (!typeof(SnapInBase).IsAssignableFrom(type))
            {
                throw new ArgumentException(typeName + " is not a SnapIn.");
            }
            SnapInBase snapIn;
            try
            {
                snapIn = (SnapInBase)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            snapIn.Initialize();
            return snapIn;
        }

        /// <summary>Shows an error a snap-in raised, as MMC does.</summary>
        internal static void ShowError(Exception e)
        {
            Console.Error.WriteLine(e);
            MessageBox.Show(e.Message, "Snap-in error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
