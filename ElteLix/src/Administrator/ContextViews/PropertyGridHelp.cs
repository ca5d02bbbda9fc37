/*
 * The help topics of the property grids: a topic set on a control, else the topic of the class of
 * the object a property grid shows ([AdministratorHelpTopic]).
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public static class PropertyGridHelp
    {
        private static readonly Dictionary<Control, string> helpStrings = new Dictionary<Control, string>();

        public static void SetHelpString(Control control, string helpString)
        {
            helpStrings[control] = helpString;
        }

        public static string GetHelpString(Control control)
        {
            string helpString;
            return helpStrings.TryGetValue(control, out helpString) ? helpString : null;
        }

        public static string GetCurrentPropertyHelpString(System.Windows.Forms.PropertyGrid grid)
        {
            object selectedObject = grid.SelectedObject;
            if (selectedObject == null)
            {
                return null;
            }
            var helpTopic = (AdministratorHelpTopicAttribute)Attribute.GetCustomAttribute(selectedObject.GetType(), typeof(AdministratorHelpTopicAttribute), true);
            return helpTopic == null ? null : AdministratorHelpTopics.HelpTopics.GetHelpTopic(helpTopic);
        }
    }

    /// <summary>
    /// The help topics set on the controls of the insert dialogs (sparse property grids).
    /// </summary>
    public static class SparsePropertyGridHelp
    {
        private static readonly Dictionary<Control, string> helpStrings = new Dictionary<Control, string>();

        public static void SetHelpString(Control control, string helpString)
        {
            helpStrings[control] = helpString;
        }

        public static string GetHelpString(Control control)
        {
            string helpString;
            return helpStrings.TryGetValue(control, out helpString) ? helpString : null;
        }
    }
}
