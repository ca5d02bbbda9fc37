using System;
using System.Text;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>
    /// The wizard page's link to its wizard, its data, its error text and the event that tells the wizard
    /// that the page's validity may have changed.
    /// </summary>
    public partial class WizardPage
    {
        private string errorText = string.Empty;

        /// <summary>Raised when the page's validity may have changed.</summary>
        public event EventHandler ValidChanged;

        /// <summary>The wizard that shows the page.</summary>
        public WizardWorkFlowForm ParentWizard { get; set; }

        /// <summary>The data the wizard's pages share.</summary>
        public WizardDataObject WizardDataObject { get; set; }

        /// <summary>The data the wizard's pages share, as the pages set it.</summary>
        protected WizardDataObject wizardDataObject
        {
            get { return WizardDataObject; }
            set { WizardDataObject = value; }
        }

        /// <summary>The help page of the page.</summary>
        public string HelpFile { get; set; }

        /// <summary>The help page of the page, as the pages set it.</summary>
        protected string helpTopic
        {
            get { return HelpFile; }
            set { HelpFile = value; }
        }

        /// <summary>Whether the wizard may finish on this page.</summary>
        public bool IsFinishPage { get; set; }

        /// <summary>The page's error (empty when none), shown in the page's note once it changes.</summary>
        public string ErrorText
        {
            get { return errorText; }
            set {
                if (errorText != (value ?? string.Empty))
                    LabelText = value ?? string.Empty;
                errorText = value ?? string.Empty;
            }
        }

        /// <summary>The page's note (its text and picture), shown under its controls once the page sets one.</summary>
        protected PanelLabel panelLabel = new PanelLabel { Name = "panelLabel", Dock = DockStyle.Bottom, Height = 48, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft };

        /// <summary>The text of the page's note.</summary>
        protected string LabelText
        {
            get { return panelLabel.Text; }
            set {
                panelLabel.Text = value;
                ShowPanelLabel();
            }
        }

        /// <summary>The line shown under the page's title.</summary>
        public string SubTitle { get; set; }

        protected void SetTitle(string text)
        {
            Title = text;
        }

        protected void SetSubTitle(string text)
        {
            SubTitle = text;
        }

        /// <summary>Shows the picture of the assembly's resource whose name ends with the name in the page's note; a picture the assembly does not hold is left out.</summary>
        protected void SetResources(string resourceName)
        {
            System.Reflection.Assembly assembly = GetType().Assembly;
            string name = Array.Find(assembly.GetManifestResourceNames(), n => n.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return;
            using (System.IO.Stream stream = assembly.GetManifestResourceStream(name))
                panelLabel.Image = new System.Drawing.Bitmap(stream);
            ShowPanelLabel();
        }

        /// <summary>
        /// Puts the caption of a radio button group where the group stands, and gives the page's buttons named in the list
        /// ("name=text;name=text") their texts; a button with no text in the list keeps its own.
        /// </summary>
        protected void PopulateLabel(RadioButtonGroup group, string caption, string buttonTexts)
        {
            Label label = new Label();
            label.Name = group.Name + "Label";
            label.AutoSize = true;
            label.Location = group.Location;
            label.Text = caption;
            Controls.Add(label);
            foreach (string pair in buttonTexts.Split(';')) {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length < 2 || parts[0].Length == 0 || parts[1].Length == 0)
                    continue;
                Control[] buttons = Controls.Find(parts[0], true);
                if (buttons.Length > 0)
                    buttons[0].Text = parts[1];
            }
        }

        /// <summary>Checks the page against the data and tells the wizard; without showErrors the page's error is cleared.</summary>
        protected bool Validate(bool showErrors, WizardDataObject wizardDataObject)
        {
            bool valid = IsValid(wizardDataObject);
            if (!showErrors)
                ErrorText = string.Empty;
            FireValidChangedEvent(this, EventArgs.Empty);
            return valid;
        }

        private void ShowPanelLabel()
        {
            if (panelLabel.Parent == null)
                Controls.Add(panelLabel);
        }

        /// <summary>Tells the wizard that the page's validity may have changed.</summary>
        protected void FireValidChangedEvent(object sender, EventArgs e)
        {
            EventHandler handler = ValidChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>Levels of the page's debug trace.</summary>
        protected enum DebugLevel
        {
            Low,
            Medium,
            High
        }

        /// <summary>The page's debug trace.</summary>
        private static class Debug
        {
            public static void Session(int session, string title, string message, DebugLevel level)
            {
                System.Diagnostics.Debug.WriteLine(message, session + " " + title + " (" + level + ")");
            }
        }

        /// <summary>The page's log: hands on to the console's error log.</summary>
        private static class AdministratorBase
        {
            public static readonly PageLogger Logger = new PageLogger();

            public sealed class LogData
            {
                private readonly string text;

                private LogData(string text)
                {
                    this.text = text;
                }

                public static explicit operator LogData(StringBuilder builder)
                {
                    return new LogData(builder.ToString());
                }

                public override string ToString()
                {
                    return text;
                }
            }

            public sealed class PageLogger
            {
                public void Log(LogData data, ElteLix.Framework.Logging.Category category, int eventId)
                {
                    ErrorLogging.Log(data.ToString(), category == ElteLix.Framework.Logging.Category.Error);
                }
            }
        }
    }
}

namespace ElteLix.Framework.Logging
{
    /// <summary>Categories of log entries.</summary>
    public enum Category
    {
        Information,
        Warning,
        Error
    }
}
