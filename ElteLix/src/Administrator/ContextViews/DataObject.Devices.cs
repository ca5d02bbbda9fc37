using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>The members of a data object that the devices' objects use.</summary>
    public abstract partial class DataObject
    {
        /// <summary>Whether the object is written to the database (false for objects only read from it).</summary>
        [Browsable(false)]
        public bool PersistenceSupported { get; set; } = true;

        /// <summary>The record id (Id) under the name some callers use.</summary>
        [Browsable(false)]
        public int Identifier
        {
            get { return this.Id; }
        }

        /// <summary>Marks a new object as one still to be inserted: its values are written when it is created.</summary>
        public static void MarkAsInserted(DataObject dataObject)
        {
            dataObject.IsDirty = true;
        }

        /// <summary>The mandatory-value message of the property.</summary>
        internal string MandatoryMessage(string propertyName)
        {
            return this.MandatoryMessageText(propertyName);
        }
    }

    /// <summary>The checks an insert of a data object runs before it is taken.</summary>
    public static class DataObjectUtilities
    {
        /// <summary>Whether the (upper-case) name holds only letters, digits, spaces and "-", "_" or ".".</summary>
        public static bool CheckForSpecialCharacters(this DataObject dataObject, string value)
        {
            return Regex.IsMatch(value ?? string.Empty, @"^[A-Z0-9 _.\-]*$");
        }

        /// <summary>Shows why the insert cannot be taken and keeps the object in editing.</summary>
        public static InsertValidationResult FailureDisplayMessage(string message)
        {
            AdminGlobal.ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return InsertValidationResult.Edit;
        }

        /// <summary>
        /// Accepts the object when every mandatory property but the excluded one has a value (as the insert grid's
        /// required-properties check); else keeps it in editing, telling of the first property without one if asked.
        /// </summary>
        public static InsertValidationResult ValidatePropertySet(DataObject dataObject, string excludePropertyName, bool displayMessage)
        {
            foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(dataObject))
            {
                DataObjectPropertyDescriptor descriptor = propertyDescriptor as DataObjectPropertyDescriptor;
                if (descriptor == null || descriptor.PropertyBehaviour == null || !descriptor.PropertyBehaviour.IsMandatory
                    || propertyDescriptor.Name == excludePropertyName)
                    continue;
                object value = propertyDescriptor.GetValue(dataObject);
                if (value == null || (value is string && ((string)value).Length == 0))
                    return displayMessage ? FailureDisplayMessage(dataObject.MandatoryMessage(propertyDescriptor.DisplayName)) : InsertValidationResult.Edit;
            }
            return InsertValidationResult.Accept;
        }
    }
}
