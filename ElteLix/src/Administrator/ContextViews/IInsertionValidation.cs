/*
 * Validates a new object shown in a PropertyGrid, answering edit, reject or accept.
 */
using System.Windows.Forms;


namespace ElteLix.Administrator.ContextViews
{
    public interface IInsertionValidation
    {
        InsertValidationResult InsertionValidation(PropertyGrid propertyGrid);
    }
}
