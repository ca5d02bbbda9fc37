using System.Resources;

namespace ElteLix.Library
{
    /// <summary>
    /// Message texts by key; a key without a text in the (absent) resources is returned as it is.
    /// </summary>
    public static class PSMessages
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("ElteLix.Library.PSMessages", typeof(PSMessages).Assembly);

        public static string TXM_Common_General_General
        {
            get { return GetString("TXM_Common_General_General"); }
        }

        public static string EK_Server_InternalCommsError
        {
            get { return GetString("EK_Server_InternalCommsError"); }
        }

        internal static string GetString(string key)
        {
            try
            {
                return ResourceManager.GetString(key) ?? key;
            }
            catch (MissingManifestResourceException)
            {
                return key;
            }
        }
    }
}
