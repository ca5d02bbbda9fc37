using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>
    /// A wizard form: shows its pages one at a time under the page's title, with Back, Next, Finish and Cancel.
    /// Without a controller Next shows the next page of the page list; with one, Next shows the page of the type
    /// the controller names (the listed page of that type, else a new one), and Back goes back the way taken.
    /// </summary>
    public class WizardWorkFlowForm : Form
    {
        private readonly List<WizardPage> pages = new List<WizardPage>();
        private readonly Stack<int> history = new Stack<int>();
        private readonly Panel pagePanel = new Panel();
        private readonly Panel headerPanel = new Panel();
        private readonly Label titleLabel = new Label();
        private readonly Label subTitleLabel = new Label();
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button finishButton = new Button();
        private readonly Button cancelButton = new Button();
        private int activePageIndex = -1;
        private WizardController controller;

        /// <summary>The help page of the wizard.</summary>
        protected string helpTopic;

        public WizardWorkFlowForm()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            finishButton.Text = "Finish";
            nextButton.Text = "Next >";
            backButton.Text = "< Back";
            buttons.Controls.AddRange(new Control[] { cancelButton, finishButton, nextButton, backButton });
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            titleLabel.Location = new Point(12, 6);
            titleLabel.AutoSize = true;
            subTitleLabel.Location = new Point(22, 25);
            subTitleLabel.AutoSize = true;
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 56;
            headerPanel.BackColor = SystemColors.Window;
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(subTitleLabel);
            pagePanel.Dock = DockStyle.Fill;
            Controls.Add(pagePanel);
            Controls.Add(headerPanel);
            Controls.Add(buttons);
            CancelButton = cancelButton;
            backButton.Click += (o, e) => Back();
            nextButton.Click += (o, e) => Next();
            finishButton.Click += (o, e) => {
                if (ActivePage == null || ActivePage.IsValid(WizardDataObject))
                    okButton_Click(o, e);
            };
            HelpRequested += (o, e) => {
                string topic = ActivePage != null && !string.IsNullOrEmpty(ActivePage.HelpFile) ? ActivePage.HelpFile : helpTopic;
                if (AdminGlobal.showHelp != null && !string.IsNullOrEmpty(topic)) {
                    AdminGlobal.showHelp(topic);
                    e.Handled = true;
                }
            };
            ClientSize = new Size(600, 420);
        }

        /// <summary>The data the pages share.</summary>
        public WizardDataObject WizardDataObject { get; set; }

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

        public WizardPage ActivePage
        {
            get { return (activePageIndex >= 0 && activePageIndex < pages.Count) ? pages[activePageIndex] : null; }
        }

        /// <summary>The index of the page shown; setting it shows that page and forgets the way taken.</summary>
        public int ActivePageIndex
        {
            get { return activePageIndex; }
            set {
                if (value < 0 || value >= pages.Count)
                    return;
                history.Clear();
                ShowPage(value);
            }
        }

        /// <summary>The pages on the way taken to the page shown, first to last.</summary>
        protected IEnumerable<WizardPage> PagesTaken
        {
            get { return System.Linq.Enumerable.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.Reverse(history), i => pages[i]), new[] { ActivePage }); }
        }

        /// <summary>Adds a page to the list; a page joins the wizard (and is bound to its data) only once.</summary>
        public void AddPage(WizardPage page)
        {
            if (page.ParentWizard != this) {
                page.ParentWizard = this;
                page.WizardDataObject = WizardDataObject;
                page.ValidChanged += (o, e) => UpdateFinishButtonVisibility();
                page.DataBinding(WizardDataObject);
            }
            pages.Add(page);
            UpdateFinishButtonVisibility();
        }

        public void AddPages(IEnumerable<WizardPage> wizardPages)
        {
            foreach (WizardPage page in wizardPages)
                AddPage(page);
        }

        /// <summary>Empties the page list; the page shown stays until another is shown.</summary>
        public void RemoveAllWizardPages()
        {
            pages.Clear();
            history.Clear();
            activePageIndex = -1;
            UpdateFinishButtonVisibility();
        }

        /// <summary>
        /// Shows Finish on a finish page or the last page, and enables the buttons the position allows; whether the
        /// page is valid is asked when Next or Finish is pressed.
        /// </summary>
        public void UpdateFinishButtonVisibility()
        {
            WizardPage page = ActivePage;
            bool last = page == null || (Controller != null
                ? Controller.NextWizardPageType(page.GetType()) == null
                : activePageIndex == pages.Count - 1);
            finishButton.Visible = page != null && (page.IsFinishPage || last);
            nextButton.Enabled = !last;
            backButton.Enabled = history.Count > 0 || activePageIndex > 0;
        }

        /// <summary>Runs when Finish is pressed: closes the wizard with OK.</summary>
        protected virtual void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Controller != null && pages.Count == 0) {
                Type start = Controller.StartWizardPageType();
                if (start != null)
                    ShowPage(PageIndexOf(start));
            }
        }

        private void Next()
        {
            WizardPage page = ActivePage;
            if (page != null && !page.IsValid(WizardDataObject))
                return;
            int next = activePageIndex + 1;
            if (Controller != null && page != null) {
                Type nextType = Controller.NextWizardPageType(page.GetType());
                if (nextType == null)
                    return;
                next = PageIndexOf(nextType);
            }
            if (next >= pages.Count)
                return;
            history.Push(activePageIndex);
            ShowPage(next);
        }

        private void Back()
        {
            if (history.Count > 0)
                ShowPage(history.Pop());
            else if (activePageIndex > 0)
                ShowPage(activePageIndex - 1);
        }

        /// <summary>The index of the listed page of the type; a page of that type is made and listed when there is none.</summary>
        private int PageIndexOf(Type pageType)
        {
            int index = pages.FindIndex(p => p.GetType() == pageType);
            if (index >= 0)
                return index;
            WizardPage page = (WizardPage)Activator.CreateInstance(pageType, true);
            page.WizardController = Controller;
            AddPage(page);
            return pages.Count - 1;
        }

        private void ShowPage(int index)
        {
            activePageIndex = index;
            WizardPage page = pages[index];
            pagePanel.Controls.Clear();
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
            titleLabel.Text = page.Title;
            subTitleLabel.Text = page.SubTitle;
            if (!page.SetFocusWhenBecomingNext())
                nextButton.Focus();
            UpdateFinishButtonVisibility();
        }
    }
}
