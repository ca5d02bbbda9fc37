namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>
    /// The data object edited by a wizard.
    /// </summary>
    public class WizardDataObject : ElteLix.Shared.Library.PropertyNotifications
    {
        public WizardDataObject()
        {
        }
    }
}
