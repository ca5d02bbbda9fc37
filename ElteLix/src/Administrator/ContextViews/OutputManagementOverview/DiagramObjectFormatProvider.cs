/*
 * Acts as its own format provider and custom formatter. Format takes the diagram element passed as
 * the value, wraps its ToString text in bold tags, and puts that text in place of every
 * %DiagramObject% placeholder in the format string.
 */
using System;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class DiagramObjectFormatProvider : IFormatProvider, ICustomFormatter
    {
        public DiagramObjectFormatProvider() 
        { 
        }

        public object GetFormat(Type formatType)
        {
            return this;
        }

        public string Format(string format, System.Object value, IFormatProvider formatProvider)
        {
            string output = "<b>" + (value as ElteLix.Administrator.Controls.Diagram.Element).ToString() + "</b>";
            return format.Replace("%DiagramObject%", output);
        }

    }
}
