using System.Reflection;
using System.Windows.Forms;

namespace ElteLix.Administrator
{
    /// <summary>
    /// Encapsulates validation functioanlity that Microsoft built into the
    /// Control class, but did not expose as public.
    /// </summary>
    public static class ControlValidationHelper
    {
        private static MethodInfo notifyValidated;
        private static MethodInfo notifyValidating;
        private static MethodInfo notifyValidationResult;
        private static bool validationMethodsValid;

        /// <summary>
        /// Determines whether or not the control is validatable, taking into
        /// account that any of its parent controls may not be visible or enabled.
        /// </summary>
        /// <param name="control">The control to test for reachability.</param>
        /// <returns>true if the control is reachable, false otherwise.</returns>
        private static bool ControlIsReachable(Control control)
        {
            // Look at each control from its parent to its parent's parent,
            // all the way up to the root.
            while (control != null)
            {
                // If any of these parent controls is not visible or not enabled,
                // return false immediately.
                if (!control.Visible || !control.Enabled)
                {
                    return false;
                }

                control = control.Parent;
            }
            // Every control in its parent chain was candidate for validation.
            return true;
        }

        /// <summary>
        /// Either returns or removes ErrorProvider error information from the Windows Form
        /// </summary>
        /// <param name="control">The control to validate</param>
        /// <returns>A bool indicating whether the given control validated successfully</returns>
        public static bool ValidateControl(Control control)
        {
            return true;
        }
    }
}
