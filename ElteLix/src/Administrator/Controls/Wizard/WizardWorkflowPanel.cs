using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>
    /// Shows a wizard inside another control: the page its controller's page picker is on, under the page's title,
    /// with Back, Next and the controller's Finish button (enabled on the last page). Next goes to the page the
    /// controller names after the page shown, once the page is valid; Back goes back the way taken.
    /// </summary>
    public class WizardWorkflowPanel : UserControl
    {
        private readonly Dictionary<Type, WizardPage> pages = new Dictionary<Type, WizardPage>();
        private readonly Stack<Type> history = new Stack<Type>();
        private readonly Panel pagePanel = new Panel();
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel();
        private readonly Label titleLabel = new Label();
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private Button finishButton;

        public WizardWorkflowPanel()
        {
            titleLabel.Dock = DockStyle.Top;
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            titleLabel.Height = 24;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            nextButton.Text = "Next >";
            backButton.Text = "< Back";
            buttons.Controls.AddRange(new Control[] { nextButton, backButton });
            pagePanel.Dock = DockStyle.Fill;
            Controls.Add(pagePanel);
            Controls.Add(titleLabel);
            Controls.Add(buttons);
            backButton.Click += (o, e) => {
                if (history.Count > 0)
                    ShowPage(history.Pop());
            };
            nextButton.Click += (o, e) => {
                Type current = CurrentPageType;
                WizardPage page = ActivePage;
                if (current == null || (page != null && !page.IsValid(WizardController.WizardDataObject)))
                    return;
                Type next = WizardController.NextWizardPageType(current);
                if (next == null)
                    return;
                history.Push(current);
                ShowPage(next);
            };
        }

        /// <summary>The controller of the wizard shown.</summary>
        public WizardController WizardController { get; set; }

        /// <summary>The page shown.</summary>
        public WizardPage ActivePage
        {
            get {
                WizardPage page;
                return CurrentPageType != null && pages.TryGetValue(CurrentPageType, out page) ? page : null;
            }
        }

        private Type CurrentPageType
        {
            get { return WizardController == null ? null : WizardController.WizardPagePicker.CurrentPageType; }
        }

        /// <summary>Shows the wizard of the controller from the page its page picker is on.</summary>
        public void Initialize(WizardController wizardController)
        {
            WizardController = wizardController;
            foreach (WizardPage page in pages.Values)
                page.Dispose();
            pages.Clear();
            history.Clear();
            if (finishButton != null)
                buttons.Controls.Remove(finishButton);
            finishButton = wizardController.FinishButton;
            buttons.Controls.Add(finishButton);
            buttons.Controls.SetChildIndex(wizardController.FinishButton, 0);
            Type start = CurrentPageType ?? wizardController.StartWizardPageType();
            if (start != null)
                ShowPage(start);
        }

        private void ShowPage(Type pageType)
        {
            WizardController.WizardPagePicker.CurrentPageType = pageType;
            WizardPage page;
            if (!pages.TryGetValue(pageType, out page)) {
                page = (WizardPage)Activator.CreateInstance(pageType, true);
                page.WizardController = WizardController;
                page.WizardDataObject = WizardController.WizardDataObject;
                page.ValidChanged += (o, e) => UpdateButtons();
                page.DataBinding(WizardController.WizardDataObject);
                pages.Add(pageType, page);
            }
            pagePanel.Controls.Clear();
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
            titleLabel.Text = page.Title;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool last = CurrentPageType == null || WizardController.NextWizardPageType(CurrentPageType) == null;
            nextButton.Enabled = !last;
            backButton.Enabled = history.Count > 0;
            WizardController.FinishButton.Enabled = last;
        }
    }
}
