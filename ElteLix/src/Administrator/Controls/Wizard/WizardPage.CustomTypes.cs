using System.Windows.Forms;

namespace ElteLix.Administrator.Controls.Wizard
{
    public partial class WizardPage : UserControl
    {        
        private WizardController _wizardController;                 // The wizard controller associated with this page
        private string rootStringResource;                          // The root string resource that Tooltip and Text collections will be based on. 
        private string title;                                       // The title shown on the wizard for this page
    }
}
