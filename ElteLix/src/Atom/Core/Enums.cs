/*
 * Feed content encodings and link relationship kinds, as plain enums numbered from zero in
 * declaration order.
 */
namespace Atom.Core
{
    public enum Mode
    {
        Xml,
        Escaped,
        Base64
    }

    public enum Relationship
    {
        Alternate,
        Self,
        Start,
        Next,
        Prev,
        ServiceEdit,
        ServicePost,
        ServiceFeed
    }
}
