/*
 * Checks the parts of a guest card type as the wizard pages enter them: a sample card id, a layout of
 * the same length, and a regular expression that the sample matches. Null means the part is valid.
 */
namespace ElteLix.Administrator.ContextViews.Banks
{
    using System;
    using System.Text.RegularExpressions;
    using ElteLix.Administrator.StringResources;

    public class Error
    {
        public Error(string propertyName, string message)
        {
            this.PropertyName = propertyName;
            this.Message = message;
        }

        public string PropertyName { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            return this.Message;
        }
    }

    public class GuestCardTypeDefinitionValidator
    {
        public Error ValidateIndividualProperty(GuestCardTypeDefinition definition, string propertyName)
        {
            switch (propertyName)
            {
                case "SampleCardId":
                    return string.IsNullOrEmpty(definition.SampleCardId) ? new Error(propertyName, SR.GetString("GuestCardType.SampleCardId.Required")) : null;
                case "Layout":
                    if (string.IsNullOrEmpty(definition.Layout))
                    {
                        return new Error(propertyName, SR.GetString("GuestCardType.Layout.Required"));
                    }
                    return definition.SampleCardId != null && definition.Layout.Length != definition.SampleCardId.Length
                        ? new Error(propertyName, SR.GetString("GuestCardType.Layout.Length")) : null;
                case "MatchingExpression":
                    if (string.IsNullOrEmpty(definition.MatchingExpression))
                    {
                        return new Error(propertyName, SR.GetString("GuestCardType.MatchingExpression.Required"));
                    }
                    try
                    {
                        return Regex.IsMatch(definition.SampleCardId ?? string.Empty, definition.MatchingExpression)
                            ? null : new Error(propertyName, SR.GetString("GuestCardType.MatchingExpression.NoMatch"));
                    }
                    catch (ArgumentException exception)
                    {
                        return new Error(propertyName, exception.Message);
                    }
                default:
                    return null;
            }
        }
    }
}
