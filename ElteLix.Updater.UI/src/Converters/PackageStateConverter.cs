using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;

namespace ElteLix.Updater.UI.Converters
{
    /// <summary>
    /// Gives the state a package (a group by its key, a package or a task state) shows in the views: what the service
    /// reports as available can be downloaded, what is downloaded can be installed, what is installed is done.
    /// </summary>
    public class PackageStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var group = value as IGrouping<IPackage, IPackage>;
            if (group != null)
            {
                value = group.Key;
            }

            var package = value as IReferencedDataServicePackage;
            if (package != null)
            {
                value = package.State;
            }

            if (!(value is PackageTaskState))
            {
                return PackageTaskState.None;
            }

            switch ((PackageTaskState)value)
            {
                case PackageTaskState.Undefined:
                    return PackageTaskState.None;
                case PackageTaskState.Available:
                    return PackageTaskState.DownloadIsReady;
                case PackageTaskState.Downloaded:
                    return PackageTaskState.InstallIsReady;
                case PackageTaskState.Installed:
                    return PackageTaskState.AlreadyInstalled;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Hands the values of a MultiBinding on as the object[] the package commands take.</summary>
    public class CommandParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.ToArray();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
