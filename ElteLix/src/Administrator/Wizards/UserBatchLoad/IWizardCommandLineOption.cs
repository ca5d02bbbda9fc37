/*
 * Contract for an object that returns its command-line option text.
 */
namespace ElteLix.Administrator.Wizards.UserBatchLoad {
    public interface IWizardCommandLineOption {

        string CommandLineOption();
        
    }
}
