using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLix.Administrator.Wizards.UserBatchLoad
{
    /// <summary>
    /// Binds a page's control two-way to a value of the wizard's data object. The control's property
    /// follows the value's type: a number named ...Option is the index of a list's item, any other
    /// number the value of a radio button group, text (and an amount) the control's text.
    /// </summary>
    public class GridDataBinding : Binding
    {
        public GridDataBinding(object dataSource, string dataMember)
            : this(dataSource, dataMember, true)
        {
        }

        public GridDataBinding(object dataSource, string dataMember, bool formattingEnabled)
            : base(ControlProperty(dataSource, dataMember), dataSource, dataMember, formattingEnabled, DataSourceUpdateMode.OnPropertyChanged)
        {
        }

        private static string ControlProperty(object dataSource, string dataMember)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(dataSource).Find(dataMember, true);
            if (property != null && property.PropertyType == typeof(int))
                return dataMember.EndsWith("Option", StringComparison.Ordinal) ? "SelectedIndex" : "SelectedValue";
            return "Text";
        }
    }

    /// <summary>The command line the wizard hands to the batch load.</summary>
    public static class CommandLineInterface
    {
        public static string ExCommandLine { get; set; }
    }
}

namespace ElteLix.Administrator.DataProcessingUtilities
{
    /// <summary>The batch load's readable texts: a text the console's strings do not hold stands for itself.</summary>
    public static class StringLocalization
    {
        public static string Localized(this string text)
        {
            return ResourceLookup.Get(Strings.ResourceManager, text);
        }
    }

    /// <summary>Where the console keeps its logs.</summary>
    public static class AdministratorContext
    {
        public static string LogDirectory
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElteLix", "Administrator"); }
        }
    }

    /// <summary>The batch load's report.</summary>
    public static class UserBatchLoadReportingUtility
    {
        public static class UserBatchLoadReporting
        {
            /// <summary>The log the batch load writes; empty until one is chosen.</summary>
            public static string LogFileName { get; set; }
        }
    }
}
