/*
 * The resource that describes an enum value, and whether the value is offered in lists.
 */
namespace ElteLix.Administrator.ContextViews.TypeConverters
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(Type enumType, string resourceManagerBaseName, string resourceID)
        {
            this.EnumType = enumType;
            this.ResourceManagerBaseName = resourceManagerBaseName;
            this.ResourceID = resourceID;
            this.Browseable = true;
        }

        public Type EnumType { get; private set; }

        public string ResourceManagerBaseName { get; private set; }

        public string ResourceID { get; private set; }

        public bool Browseable { get; set; }
    }
}
