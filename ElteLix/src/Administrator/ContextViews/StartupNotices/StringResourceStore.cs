using System;
using System.Globalization;
using System.Resources;

namespace ElteLix.Administrator.ContextViews.StartupNotices
{
    /// <summary>
    /// The texts of a data object's information page, looked up under the object type's name: a key
    /// the resources do not hold stands for itself.
    /// </summary>
    public class StringResourceStore
    {
        public const string StartupNoticeRootName = "StartupNotices";
        public const string StartupNotiPropertyGridDescriptionIdName = "PropertyGrid.Description.Name";
        public const string StartupNotiPropertyGridDescriptionIdDescription = "PropertyGrid.Description.Description";
        public const string StartupNotiPropertyGridDescripIdCaption = "PropertyGrid.Description.Caption";
        public const string StartupNotiPropertyGridDescripIdOkButton = "PropertyGrid.Description.OkButton";
        public const string StartupNotiPropertyGridDescripIdCancelButton = "PropertyGrid.Description.CancelButton";

        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.ContextViews.StartupNotices.StringResourceStore", typeof(StringResourceStore).Assembly);

        private readonly string prefix;

        private StringResourceStore(string prefix)
        {
            this.prefix = prefix;
        }

        public static StringResourceStore GetInfoPageStringResourceStore(Type dataObjectType)
        {
            return new StringResourceStore(dataObjectType.Name + ".");
        }

        /// <summary>The text under the key, formatted with the values.</summary>
        public string GetStringV(string key, params object[] values)
        {
            return string.Format(CultureInfo.CurrentCulture, ResourceLookup.Get(resourceManager, prefix + key), values);
        }
    }
}
