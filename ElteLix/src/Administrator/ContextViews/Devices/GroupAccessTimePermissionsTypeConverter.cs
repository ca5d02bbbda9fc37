/*
 * Lets a property grid turn a GroupAccessTimePermissions into the DataTable built by GetDataTable;
 * DataTable is the only destination type offered.
 */
using System;
using System.Data;

using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.Devices
{
    internal class GroupAccessTimePermissionsTypeConverter : System.ComponentModel.TypeConverter
    {
        public GroupAccessTimePermissionsTypeConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(DataTable));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            Debug.Assert(destinationType == typeof(DataTable));
            // The value is cast without a check, so it must be a GroupAccessTimePermissions.
            GroupAccessTimePermissions accessTimePermissions = (GroupAccessTimePermissions)value;
            return accessTimePermissions.GetDataTable();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Conversion from other types is left to the base TypeConverter.
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
