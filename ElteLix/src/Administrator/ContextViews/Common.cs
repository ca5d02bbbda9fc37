/*
 * Values the list-box editors and attributes share.
 */
namespace ElteLix.Administrator.ContextViews
{
    public static class Common
    {
        /// <summary>The id of an item that stands for no object.</summary>
        public const int InvalidIdentity = -1;

        public const string DefaultDisplayMember = "Name";

        public const string DefaultPrivileges = "Read";

        public const string AdministratorRestricted = "AdministratorRestricted";

        public const string CRLF = "\r\n";

        public const string Empty = "";

        /// <summary>Joins a type's name and its key into a column name, as the tables name them (JobCostAttributeCombinationId).</summary>
        public const string Separator = "";

        public const char Tab = '\t';

        public const char Comma = ',';

        /// <summary>The format of a value shown as it is.</summary>
        public const string DefaultFormat = "{0}";

        public const string NotApplicable = "N/A";

        public static readonly System.Globalization.CultureInfo DefaultCulture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>A secret shown as a mask of its length.</summary>
        public static string Obscure(string value)
        {
            return string.IsNullOrEmpty(value) ? value : new string('*', value.Length);
        }
    }
}
