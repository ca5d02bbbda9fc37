using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>
    /// Pages named in order: a wizard shown in a WizardWorkflowPanel adds its pages by name (the name's last part is
    /// the page's class); a branch that returns null goes on to the page added after its own.
    /// </summary>
    public partial class WizardController
    {
        private readonly List<Type> wizardPageTypes = new List<Type>();
        private readonly Button finishButton = new Button();
        private WizardPagePicker wizardPagePicker;

        public WizardController(WizardDataObject wizardDataObject, object validator)
            : this(wizardDataObject)
        {
            this.Validator = validator;
        }

        /// <summary>The checker of the data the pages edit.</summary>
        public object Validator { get; private set; }

        /// <summary>The wizard's Finish button; the panel that shows the wizard holds it.</summary>
        public Button FinishButton
        {
            get { return finishButton; }
        }

        /// <summary>Keeps the page the wizard is on.</summary>
        public WizardPagePicker WizardPagePicker
        {
            get { return wizardPagePicker ?? (wizardPagePicker = new WizardPagePicker(this)); }
        }

        public void AddWizardPage(string pageName, Func<WizardDataObject, Type> getNextPageTypeFunction)
        {
            string className = pageName.Substring(pageName.LastIndexOf('.') + 1);
            Type pageType = Array.Find(getNextPageTypeFunction.Method.DeclaringType.Assembly.GetTypes(),
                t => t.Name == className && typeof(WizardPage).IsAssignableFrom(t));
            if (pageType == null)
                throw new ArgumentException("No wizard page named " + pageName, "pageName");
            wizardPageTypes.Add(pageType);
            MapPage(pageType, wizardDataObject => getNextPageTypeFunction(wizardDataObject) ?? PageTypeAfter(pageType));
        }

        private Type PageTypeAfter(Type pageType)
        {
            int index = wizardPageTypes.IndexOf(pageType) + 1;
            return index < wizardPageTypes.Count ? wizardPageTypes[index] : null;
        }
    }

    /// <summary>The page a wizard shown in a panel is on.</summary>
    public class WizardPagePicker
    {
        private readonly WizardController controller;

        public WizardPagePicker(WizardController controller)
        {
            this.controller = controller;
        }

        /// <summary>The type of the page shown.</summary>
        public Type CurrentPageType { get; set; }

        /// <summary>Goes back to the wizard's first page.</summary>
        public void InitialiseWizardWorkFlow()
        {
            CurrentPageType = controller.StartWizardPageType();
        }
    }
}
