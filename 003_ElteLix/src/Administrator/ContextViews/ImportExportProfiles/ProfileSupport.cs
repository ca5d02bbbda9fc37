/*
 * Members the import/export profiles call and nothing held: a profile detail's name, description and
 * drop-path setting, a per-category row's typed parts, the import view's selected profile, a message box
 * of string resources, a unit's INI lines as a dictionary, property names read from expressions, and the
 * error a refresh raises when the profile's row is gone.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Administrator.ContextViews.CostCenters;

    /// <summary>Raised when a data object's row is no longer in the database.</summary>
    public class DataObjectRefreshException : Exception
    {
    }

    public partial class ProfileDetail
    {
        [Browsable(false)]
        public string Name { get; set; }

        [Browsable(false)]
        public string Description { get; set; }

        /// <summary>Whether a new drop profile writes to the print server's path.</summary>
        public bool NewDropProfileUsesWinPrintServerPath { get; set; }
    }

    public partial class ProfilePerCategory
    {
        /// <summary>The row's detail, or the cost-centre category it is for (found by name).</summary>
        public T GetObject<T>() where T : class
        {
            if (typeof(T) == typeof(Category))
                return First<Category>(c => c.Name == this.Category) as T;
            return this.ProfileDetail as T;
        }
    }

    public partial class ExportProfile
    {
        /// <summary>Marks the property in error, with the message shown for it.</summary>
        private void SetPropertyError(string propertyName, string message)
        {
            ((IErrorInfo)this).Error = propertyName;
            this.SetInformationMessage(propertyName, InformationReason.Error, message);
        }
    }

    internal partial class ImportProfileDataView
    {
        /// <summary>The import profile selected in the view.</summary>
        private ImportProfile ImportProfile
        {
            get { return this.SelectedDataObject as ImportProfile; }
        }
    }

    /// <summary>A message box whose text and caption are string resources (the text formatted with the arguments).</summary>
    internal static class StringResourceMessageBox
    {
        public static DialogResult Show(object owner, string textKey, string captionKey, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, params object[] args)
        {
            return MessageBox.Show(owner as IWin32Window, SR.GetString(textKey, args), SR.GetString(captionKey), buttons, icon, defaultButton);
        }
    }

    internal static class IniStringExtensions
    {
        /// <summary>The text's "name{separator}value" lines as a dictionary (a later line wins).</summary>
        public static Dictionary<string, string> ToDictionary(this string text, char separator)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = line.IndexOf(separator);
                if (index > 0)
                    dictionary[line.Substring(0, index)] = line.Substring(index + 1);
            }
            return dictionary;
        }
    }

    /// <summary>Names and descriptors of properties read from expressions.</summary>
    internal static class Property
    {
        public static string Name<T>(Expression<Func<T, object>> property)
        {
            return ElteLix.Administrator.ContextViews.Servers.PropertyUtility.NameOf(property);
        }

        public static PropertyDescriptor GetPropertyDescriptor<T>(Expression<Func<T, object>> property)
        {
            return TypeDescriptor.GetProperties(typeof(T))[Name(property)];
        }
    }
}
