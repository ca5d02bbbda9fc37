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

        /// <summary>The page's error, shown beside the page (empty when none).</summary>
        public string ErrorText
        {
            get { return errorText; }
            set {
                errorText = value ?? string.Empty;
                errorProvider.SetError(this, errorText);
            }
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

    /// <summary>
    /// A wizard form: shows its pages one at a time with Back, Next, Finish and Cancel.
    /// </summary>
    public class WizardWorkFlowForm : Form
    {
        private readonly System.Collections.Generic.List<WizardPage> pages = new System.Collections.Generic.List<WizardPage>();
        private readonly Panel pagePanel = new Panel();
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button finishButton = new Button();
        private readonly Button cancelButton = new Button();
        private int activePageIndex = -1;

        public WizardWorkFlowForm()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            finishButton.Text = "Finish";
            finishButton.DialogResult = DialogResult.OK;
            nextButton.Text = "Next >";
            backButton.Text = "< Back";
            buttons.Controls.AddRange(new Control[] { cancelButton, finishButton, nextButton, backButton });
            pagePanel.Dock = DockStyle.Fill;
            Controls.Add(pagePanel);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            backButton.Click += (o, e) => ActivePageIndex = activePageIndex - 1;
            nextButton.Click += (o, e) => {
                WizardPage page = ActivePage;
                if (page == null || page.IsValid(WizardDataObject)) {
                    if (Controller != null && page != null)
                        ShowNextControllerPage(Controller.NextWizardPageType(page.GetType()));
                    else
                        ActivePageIndex = activePageIndex + 1;
                }
            };
            HelpRequested += (o, e) => {
                string topic = ActivePage != null && !string.IsNullOrEmpty(ActivePage.HelpFile) ? ActivePage.HelpFile : helpTopic;
                if (AdminGlobal.showHelp != null && !string.IsNullOrEmpty(topic)) {
                    AdminGlobal.showHelp(topic);
                    e.Handled = true;
                }
            };
            ClientSize = new System.Drawing.Size(600, 360);
        }

        /// <summary>The data the pages share.</summary>
        public WizardDataObject WizardDataObject { get; set; }

        /// <summary>The help page of the wizard.</summary>
        protected string helpTopic;

        private WizardController controller;

        /// <summary>Picks the pages: the first is the controller's start page, each next one what its branch returns.</summary>
        public WizardController Controller
        {
            get { return controller; }
            set {
                controller = value;
                if (value != null && value.WizardDataObject != null)
                    WizardDataObject = value.WizardDataObject;
            }
        }

        /// <summary>The controller, as the assistants hold it.</summary>
        public object WizardControllerInstance
        {
            get { return Controller; }
            set { Controller = (WizardController)value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Controller != null && pages.Count == 0)
                ShowNextControllerPage(Controller.StartWizardPageType());
        }

        /// <summary>Drops the pages after the one shown, then adds and shows a new page of the type.</summary>
        private void ShowNextControllerPage(Type pageType)
        {
            if (pageType == null)
                return;
            RemoveAllWizardPages();
            WizardPage page = (WizardPage)Activator.CreateInstance(pageType, true);
            page.WizardController = Controller;
            AddPage(page);
            ActivePageIndex = pages.Count - 1;
        }

        public WizardPage ActivePage
        {
            get { return (activePageIndex >= 0 && activePageIndex < pages.Count) ? pages[activePageIndex] : null; }
        }

        /// <summary>The index of the page shown; setting it shows that page.</summary>
        public int ActivePageIndex
        {
            get { return activePageIndex; }
            set {
                if (value < 0 || value >= pages.Count)
                    return;
                activePageIndex = value;
                pagePanel.Controls.Clear();
                WizardPage page = pages[value];
                page.Dock = DockStyle.Fill;
                pagePanel.Controls.Add(page);
                if (!page.SetFocusWhenBecomingNext())
                    nextButton.Focus();
                UpdateFinishButtonVisibility();
            }
        }

        public void AddPage(WizardPage page)
        {
            page.ParentWizard = this;
            page.WizardDataObject = WizardDataObject;
            page.ValidChanged += (o, e) => UpdateFinishButtonVisibility();
            page.DataBinding(WizardDataObject);
            pages.Add(page);
            UpdateFinishButtonVisibility();
        }

        public void AddPages(System.Collections.Generic.IEnumerable<WizardPage> wizardPages)
        {
            foreach (WizardPage page in wizardPages)
                AddPage(page);
        }

        /// <summary>Removes the pages after the one shown.</summary>
        public void RemoveAllWizardPages()
        {
            if (pages.Count > activePageIndex + 1)
                pages.RemoveRange(activePageIndex + 1, pages.Count - activePageIndex - 1);
            UpdateFinishButtonVisibility();
        }

        /// <summary>Shows Finish on a finish page or the last page, and enables the buttons the position allows.</summary>
        public void UpdateFinishButtonVisibility()
        {
            WizardPage page = ActivePage;
            bool valid = page == null || page.IsValid(WizardDataObject);
            bool last = Controller != null
                ? page != null && Controller.NextWizardPageType(page.GetType()) == null
                : activePageIndex == pages.Count - 1;
            finishButton.Visible = page != null && (page.IsFinishPage || last);
            finishButton.Enabled = valid;
            nextButton.Enabled = valid && !last;
            backButton.Enabled = activePageIndex > 0;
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
