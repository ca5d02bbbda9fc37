namespace Atom.Core
{
    /// <summary>
    /// One entry of an Atom feed.
    /// </summary>
    public class AtomEntry
    {
    }
}
