/*
 * Subclass of the DevExpress FormatInfo whose TypeConverter attribute gives it a one-line summary
 * in property grids; the two-argument constructor sets the format type and the format string
 * together.
 */
namespace ElteLix.Administrator {
    using DevExpress.Utils;
    using System.ComponentModel;

    [TypeConverter(typeof(FormatInfoConverter))]
    public class FormatInfo : DevExpress.Utils.FormatInfo {
        public FormatInfo() {
        }

        public FormatInfo(DevExpress.Utils.FormatType formatType, string format) {
            this.FormatType = formatType;
            this.FormatString = format;
        }
    }
}
