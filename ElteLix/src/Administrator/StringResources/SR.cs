using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ElteLix.Administrator.StringResources
{
    /// <summary>
    /// The console's string resources: typed accessors over a ResourceManager. A key that the
    /// resources do not hold stands for itself.
    /// </summary>
    public static class SR
    {
        private static readonly ResourceManager resources =
            new ResourceManager("ElteLix.Administrator.StringResources.SR", typeof(SR).Assembly);

        /// <summary>Looks a key up; returns the resource's text, else the key.</summary>
        public static string LoadString(string key)
        {
            if (key == null)
                return null;
            try {
                return resources.GetString(key, CultureInfo.CurrentUICulture) ?? key;
            } catch (MissingManifestResourceException) {
                return key;
            }
        }

        /// <summary>Looks a key up and formats it with the arguments.</summary>
        public static string GetString(string key, params object[] args)
        {
            string text = LoadString(key);
            return (args == null || args.Length == 0) ? text : string.Format(CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>Looks up the key qualified by the owner's type name, then the plain key.</summary>
        public static string GetString(Type owner, string key, params object[] args)
        {
            string qualified = owner.Name.Split('`')[0] + "." + key;
            string text = LoadString(qualified);
            return GetString(text == qualified ? key : text, args);
        }

        public static string Text(string key)
        {
            return LoadString(key);
        }

        public static string SRLookup(string key)
        {
            return LoadString(key);
        }

        /// <summary>Looks a key up; returns the default text when the resources do not hold it.</summary>
        public static string GetText(string key, string defaultText)
        {
            string text = LoadString(key);
            return text == key ? defaultText : text;
        }

        public static string GetText(string key)
        {
            return LoadString(key);
        }

        public static string Format(string key, params object[] args)
        {
            return GetString(key, args);
        }

        public static string GetFormatString(string key, params object[] args)
        {
            return GetString(key, args);
        }

        /// <summary>Returns the first of the names that the resources hold, else the first name.</summary>
        public static string SROrAlternatives(params string[] names)
        {
            foreach (string name in names) {
                if (LoadString(name) != name)
                    return LoadString(name);
            }
            return names.Length > 0 ? names[0] : null;
        }

        /// <summary>The description of a member: its [SRDescription]/[Description], else its name.</summary>
        public static string GetDescription(MemberInfo member)
        {
            if (member == null)
                return null;
            DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
            return description != null ? description.Description : member.Name;
        }

        /// <summary>The descriptions of an enumeration's values, in declaration order.</summary>
        public static string[] GetEnumDescriptions(Type enumType)
        {
            string[] names = Enum.GetNames(enumType);
            string[] descriptions = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
                descriptions[i] = GetDescription(enumType.GetField(names[i]));
            return descriptions;
        }

        public static readonly Lookup Instance = new Lookup();

        public static readonly Lookup InformationMessage = new Lookup();

        /// <summary>An instance view of the resources (SR.Instance.GetString, SR.InformationMessage[key]).</summary>
        public sealed class Lookup
        {
            public string GetString(string key, params object[] args)
            {
                return SR.GetString(key, args);
            }

            public string this[string key]
            {
                get { return SR.LoadString(key); }
            }
        }

        public static string DataView_ArchiveTooManyRecordsWarning(object available)
        {
            return GetString("DataView_ArchiveTooManyRecordsWarning", available);
        }

        public static string DataView_ArchiveCompleteRangeMessage(params object[] args)
        {
            return GetString("DataView_ArchiveCompleteRangeMessage", args);
        }

        public static string ComputerType_MaximumNormalReservationDurationInformation { get { return LoadString("ComputerType_MaximumNormalReservationDurationInformation"); } }
        public static string ComputerType_MaximumStandbyReservationDurationInformation { get { return LoadString("ComputerType_MaximumStandbyReservationDurationInformation"); } }
        public static string DataMember { get { return LoadString("DataMember"); } }
        public static string DataView_ArchiveFailBadConnectionMessage { get { return LoadString("DataView_ArchiveFailBadConnectionMessage"); } }
        public static string DataView_AsynchSelectSQLText { get { return LoadString("DataView_AsynchSelectSQLText"); } }
        public static string DiscountRateBreakCostPerUnit { get { return LoadString("DiscountRateBreakCostPerUnit"); } }
        public static string DiscountRateBreakDeleteDisplayName { get { return LoadString("DiscountRateBreakDeleteDisplayName"); } }
        public static string DiscountRateBreakFirstUnit { get { return LoadString("DiscountRateBreakFirstUnit"); } }
        public static string DiscountRateBreakInsertDisplayName { get { return LoadString("DiscountRateBreakInsertDisplayName"); } }
        public static string DiscountRateBreakLastUnit { get { return LoadString("DiscountRateBreakLastUnit"); } }
        public static string DiscountRateBreakListGroupBox { get { return LoadString("DiscountRateBreakListGroupBox"); } }
        public static string Enum_TransactionTypeCode_Annotated { get { return LoadString("Enum_TransactionTypeCode_Annotated"); } }
        public static string Enum_TransactionTypeCode_Color { get { return LoadString("Enum_TransactionTypeCode_Color"); } }
        public static string Enum_TransactionTypeCode_Copy { get { return LoadString("Enum_TransactionTypeCode_Copy"); } }
        public static string Enum_TransactionTypeCode_DataAccessing { get { return LoadString("Enum_TransactionTypeCode_DataAccessing"); } }
        public static string Enum_TransactionTypeCode_Fax { get { return LoadString("Enum_TransactionTypeCode_Fax"); } }
        public static string Enum_TransactionTypeCode_Print { get { return LoadString("Enum_TransactionTypeCode_Print"); } }
        public static string Enum_TransactionTypeCode_PrintRelease { get { return LoadString("Enum_TransactionTypeCode_PrintRelease"); } }
        public static string Enum_TransactionTypeCode_Scan { get { return LoadString("Enum_TransactionTypeCode_Scan"); } }
        public static string Enum_TransactionTypeCode_SmartDocuments { get { return LoadString("Enum_TransactionTypeCode_SmartDocuments"); } }
        /// <summary>The font of the administrator's controls: the resources hold none, so the controls' default.</summary>
        public static System.Drawing.Font FontAdministratorControls { get { return System.Windows.Forms.Control.DefaultFont; } }
        public static string ObjectTypeQueue { get { return LoadString("ObjectTypeQueue"); } }
        public static string ObjectTypeStation { get { return LoadString("ObjectTypeStation"); } }
        public static string PhysicalResourceRateCategoryRoot { get { return LoadString("PhysicalResourceRateCategoryRoot"); } }
        public static string PluralEncloser { get { return LoadString("PluralEncloser"); } }
        public static string SingularEncloser { get { return LoadString("SingularEncloser"); } }
        public static string StaticName { get { return LoadString("StaticName"); } }
        public static string TransactionContext_ArchiveActionText { get { return LoadString("TransactionContext_ArchiveActionText"); } }
        public static string TransactionContext_ArchiveActionToolTip { get { return LoadString("TransactionContext_ArchiveActionToolTip"); } }
        public static string TransactionContext_Plural { get { return LoadString("TransactionContext_Plural"); } }
        public static string TransactionContext_Singular { get { return LoadString("TransactionContext_Singular"); } }
        public static string Uniprint_Administrator_Archive_ComputerErrorConnectSql { get { return LoadString("Uniprint_Administrator_Archive_ComputerErrorConnectSql"); } }
        public static string Uniprint_Administrator_Archive_ComputerErrorCreateSql { get { return LoadString("Uniprint_Administrator_Archive_ComputerErrorCreateSql"); } }
        public static string Uniprint_Administrator_Archive_ComputerIcon { get { return LoadString("Uniprint_Administrator_Archive_ComputerIcon"); } }
        public static string Uniprint_Administrator_List_Action_Archive { get { return LoadString("Uniprint_Administrator_List_Action_Archive"); } }
        public static string Uniprint_Administrator_List_ComputerTypeControl_NoComputerType { get { return LoadString("Uniprint_Administrator_List_ComputerTypeControl_NoComputerType"); } }
        public static string Unlimited { get { return LoadString("Unlimited"); } }
        public static string invariantRoleAllDescription { get { return LoadString("invariantRoleAllDescription"); } }
        public static string invariantRolePropertyDescription { get { return LoadString("invariantRolePropertyDescription"); } }
        // Keys grouped by the object that uses them.
        public static class Branch
        {
            public static class Information
            {
                public const string NoSignupServer = "Branch.Information.NoSignupServer";
            }
        }

        public static class DataObject
        {
            public const string ExternalNameContainsColon = "DataObject.ExternalNameContainsColon";
            public const string UnsupportedTerminalTypes = "DataObject.UnsupportedTerminalTypes";
        }

        public static class EvritroStation
        {
            public const string ErrorPrintServerIsNull = "EvritroStation.ErrorPrintServerIsNull";
            public const string NotAPrintServer = "EvritroStation.NotAPrintServer";
            public const string NotASignUpServer = "EvritroStation.NotASignUpServer";
        }

        public static class ResourceUsageReportDataView
        {
            public static string DateTime { get { return LoadString("ResourceUsageReportDataView.DateTime"); } }
            public static string JobID { get { return LoadString("ResourceUsageReportDataView.JobID"); } }
            public static string Multiplier { get { return LoadString("ResourceUsageReportDataView.Multiplier"); } }
            public static string Units { get { return LoadString("ResourceUsageReportDataView.Units"); } }
            public static string Value { get { return LoadString("ResourceUsageReportDataView.Value"); } }
        }
    }

    /// <summary>A property category whose name is a string resource key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return SR.LoadString(value);
        }
    }

    /// <summary>A description whose text is a string resource key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;

        public SRDescriptionAttribute(string description) : base(description)
        {
        }

        /// <summary>The description of the enumeration value named by the text (the text itself when it names none).</summary>
        public static object FormatCustomDisplayText(string text, Type enumType)
        {
            if (enumType == null || !enumType.IsEnum || !Enum.IsDefined(enumType, text ?? string.Empty))
                return text;
            FieldInfo field = enumType.GetField(text);
            var description = (SRDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(SRDescriptionAttribute));
            return description != null ? description.Description : text;
        }

        /// <summary>Shows an enumeration value of an editor as its description.</summary>
        public static void RetrieveCustomDisplayText(DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (e.Value is Enum)
                e.DisplayText = Convert.ToString(FormatCustomDisplayText(e.Value.ToString(), e.Value.GetType()));
        }

        public override string Description
        {
            get {
                if (!replaced) {
                    replaced = true;
                    DescriptionValue = SR.LoadString(base.Description);
                }
                return base.Description;
            }
        }
    }

    /// <summary>A display name whose text is a string resource key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRDisplayNameAttribute : DisplayNameAttribute
    {
        private bool replaced;

        public SRDisplayNameAttribute(string displayName) : base(displayName)
        {
        }

        public override string DisplayName
        {
            get {
                if (!replaced) {
                    replaced = true;
                    DisplayNameValue = SR.LoadString(base.DisplayName);
                }
                return base.DisplayName;
            }
        }
    }
}
