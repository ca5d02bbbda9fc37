/*
 * Lets a property grid expand the value it is attached to into its own properties. Neither the
 * constructor nor ConvertTo adds behaviour, so every conversion is the plain
 * ExpandableObjectConverter one.
 */
namespace ElteLix.Administrator.ContextViews.Devices
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Globalization;

    internal class PrinterDeviceConverter : ExpandableObjectConverter
    {
        public PrinterDeviceConverter()
            : base()
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
