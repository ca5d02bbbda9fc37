/*
 * Holds an object's error text, both overall and per property name, with checks for error or
 * warning conditions and a reset.
 */
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews
{
    public interface IErrorInfo
    {
        string Error { get; set; }
        string this[string propertyName] { get; set; }
        bool ObjectOrParentHasErrorCondition();
        bool HasErrorCondition();
        bool HasWarningCondition();
        void Clear();

    }
}
