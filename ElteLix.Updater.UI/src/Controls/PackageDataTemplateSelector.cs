/*
 * Picks a package item's data template by turning the item into a PackageTaskState with
 * PackageStateConverter under the current UI culture.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;


using System.Windows;
using System.Windows.Controls;
using ElteLix.Updater.UI.Converters;
using ElteLix.Updater.Core.Repositories;

namespace ElteLix.Updater.UI.Controls
{
    public class PackageDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultDataTemplate { get; set; }
        public DataTemplate UpdateDataTemplate { get; set; }
        public DataTemplate InstalledDataTemplate { get; set; }


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var currentCulture = System.Globalization.CultureInfo.CurrentUICulture;
            // The result is unboxed, so the converter must return a PackageTaskState for every
            // item shown.
            var packageState = (PackageTaskState)new PackageStateConverter().Convert(item, typeof(PackageTaskState), null, currentCulture);
            switch (packageState)
            {
                case PackageTaskState.AlreadyInstalled:
                case PackageTaskState.None:
                    // Installed and idle packages use InstalledDataTemplate when it is set,
                    // otherwise the default; every other state uses the default.
                    return InstalledDataTemplate ?? DefaultDataTemplate;
                default:
                    return DefaultDataTemplate;
            }
        }
    }
}
