/*
 * Converts a PackageViewModel into a Visibility for a command button, using the converter
 * parameter as the package task state to look for.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.ViewModel;

namespace ElteLix.Updater.UI.Visibillity
{
    /// <summary>
    /// Shows a command button when any package of the view model has a given state.
    /// </summary>
    class AllPackagesCommandButtonsVisibility : IValueConverter
    {
        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException(
                    "Converter can only convert to value of type Visibility.");
            }
            
            // A null value, or one that is not a PackageViewModel, hides the button.
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            // Only a boxed PackageTaskState is recognised; any other parameter, such as a string
            // from markup, falls back to Pending.
            var parameterAsTaskState = parameter as PackageTaskState? ?? PackageTaskState.Pending;
            
            var packageView = value as PackageViewModel;
            if (packageView == null)
            {
                return Visibility.Collapsed;
            }
            var packages = packageView.RawPackages;
            // Only packages implementing IReferencedDataServicePackage are examined; other
            // packages can never make the button visible.
            var referencedDataServicePackages = packages.OfType<IReferencedDataServicePackage>();


            bool packageHasParameterState = referencedDataServicePackages.Any(p => p.State == parameterAsTaskState);
            bool packageHasInIdleState = referencedDataServicePackages.Any(p => p.State == PackageTaskState.Pending);

            // HACK!
            if (parameterAsTaskState != PackageTaskState.Pending)
            {
                // For any state other than Pending, a single Pending package hides the button.
                // With parameter Completed, packages {Completed, Pending} give Collapsed, while
                // {Completed, InProgress} give Visible.
                if (packageHasInIdleState)
                {
                    return Visibility.Collapsed;
                }
            }
            
            return packageHasParameterState ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
   
}
