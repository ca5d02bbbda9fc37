/*
 * Maps a group value to its row DataObject and reports whether the group is empty and whether the
 * parent has an error condition.
 */
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContextViews
{
    public interface IGroupRowObject
    {
        DataObject GroupRowObject(object groupObjectValue);
        bool IsGroupEmpty(object groupObject);
        bool ParentHasErrorCondition();
    }
}
