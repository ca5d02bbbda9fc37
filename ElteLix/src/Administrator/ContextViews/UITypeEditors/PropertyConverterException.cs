/*
 * Thrown when a property's type converter cannot take the value an editor hands it.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    using System;

    public class PropertyConverterException : Exception
    {
        public enum PropertyConverterError
        {
            InvalidSourceType,
            InvalidTargetType,
        }

        public PropertyConverterException(PropertyConverterError error)
            : base(error.ToString())
        {
            this.Error = error;
        }

        public PropertyConverterError Error { get; private set; }
    }
}
