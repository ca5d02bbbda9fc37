/*
 * Short constants: Import is 0, Export is 1, and Unused is also 0.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public class Constants
    {
        public const short Import = 0;
        public const short Export = 1;
        public const short Unused = 0;
    }
}
