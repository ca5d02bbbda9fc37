namespace ElteLix.Administrator.Properties
{
    /// <summary>
    /// The console's resources under their designer name; the same members as ElteLix.Administrator.Resources.
    /// </summary>
    public class Resources : ElteLix.Administrator.Resources
    {
        private Resources()
        {
        }
    }
}
