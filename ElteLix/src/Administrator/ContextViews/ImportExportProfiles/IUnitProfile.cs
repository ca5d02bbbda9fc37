/*
 * Describes one import or export profile unit, with its INI parser, target, general detail and INI
 * text.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public interface IUnitProfile
    {
        Unit Unit { get; }
        IniParser IniParser { get; }
        NumberTarget Target { get; }
        ProfileDetail GeneralDetail { get; }
        string GetIniString();
    }
}
