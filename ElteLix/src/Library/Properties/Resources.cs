namespace ElteLix.Library.Properties
{
    /// <summary>
    /// Resource texts by name; a name without a text in the (absent) resources is returned as it is.
    /// </summary>
    internal static class Resources
    {
        internal static string EnumTypeDoesNotRepresentEnumType
        {
            get { return PSMessages.GetString("EnumTypeDoesNotRepresentEnumType"); }
        }

        internal static string NotSupportedUnderlyingEnumType
        {
            get { return PSMessages.GetString("NotSupportedUnderlyingEnumType"); }
        }

        internal static string PrinterSubkeyFailed
        {
            get { return PSMessages.GetString("PrinterSubkeyFailed"); }
        }
    }
}
