/*
 * Lets a property grid pick a module or driver file through a modal import dialog, and adds static
 * helpers that find a package file and copy a file with checks. EditValue asks the host for
 * IWindowsFormsEditorService, shows ImportFilterForm through it and returns the value the form
 * holds. The two subclasses differ only in the PackageFolder name they set when constructed.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    class ModuleFilenameEditor : UITypeEditor
    {
        public static string MsgBoxTitle = "Import File";
        private string packageFolder;

        public ModuleFilenameEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the form's FormValue only when the dialog closes with OK. A cancel, a null
        /// provider or a host without the editor service all return the incoming value, so the
        /// edited property keeps its previous value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string strFilename = value as string;

            if (provider != null)
            {
                var svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (svc != null)
                {
                    using (var fd = new ImportFilterForm())
                    {
                        if (svc.ShowDialog(fd) == DialogResult.OK)
                        {
                            strFilename = fd.FormValue;
                        }
                    }
                }
            }

            return strFilename;
        }

        /// <summary>
        /// Returns the path of the package file if it exists. Otherwise empty string is returned.
        /// </summary>
        /// <param name="sharedDirectory">User-provided shared directory path</param>
        /// <param name="packageFolder">User-provided package folder name</param>
        /// <returns>Path to the package file or empty string if the file isn't found.</returns>
        public static string CheckSharedDirectory(string sharedDirectory, string packageFolder)
        {
            // Path.Combine joins the base folder and packageFolder, so a base of C:\Pkg with
            // Modules gives C:\Pkg\Modules. An absolute packageFolder replaces the base entirely.
            string filepath = string.IsNullOrEmpty(sharedDirectory) ? Utils.MakePathToScriptsAndPackagesFolder() : sharedDirectory;
            var file = Path.Combine(filepath, packageFolder);
            if (!File.Exists(file))
            {
                return string.Empty;
            }
            return file;
        }

        /// <summary>
        /// Returns an empty string on success and a readable message otherwise. It checks, in
        /// order, that a source is given, that a target is given and that the source exists. An
        /// existing target is overwritten.
        /// </summary>
        public static string ValidateAndCopy(string sourceFile, string targetFile)
        {
            if (String.IsNullOrEmpty(sourceFile))
            {
                return "Source file name is null or empty";
            }

            if (String.IsNullOrEmpty(targetFile))
            {
                return "Target file name is null or empty";
            }

            if (!File.Exists(sourceFile))
            {
                return "Source file does not exist";
            }

            try
            {
                File.Copy(sourceFile, targetFile, true);
            }
            catch (Exception e)
            {
                // Any exception from the copy becomes a message instead of being thrown, so
                // callers must test the returned string.
                return "Copy failed: " + e.Message;
            }

            return string.Empty;
        }

        public string PackageFolder
        {
            // The getter never returns null, so callers can build paths from it without a null
            // check.
            get { return this.packageFolder ?? string.Empty; }
            set { this.packageFolder = value; }
        }
    }

    class CustomModuleFilenameEditor : ModuleFilenameEditor
    {
        public CustomModuleFilenameEditor()
        {
            this.PackageFolder = "Modules";
        }
    }

    class CustomDriverFilenameEditor : ModuleFilenameEditor
    {
        public CustomDriverFilenameEditor()
        {
            this.PackageFolder = "Drivers";
        }
    }
}
