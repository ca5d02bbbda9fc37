/*
 * Contract a console display implements to hand over its editor control, report the selected
 * context by name and id, handle console actions, and reload its list, properties and actions pane
 * from a context.
 */
namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using System;
    using System.Windows.Forms;

    public interface IAdminDisplay
    {
        System.Windows.Forms.Control GetEditor();
        string GetSelectedContextName();
        int GetSelectedContextId();
        bool OnAction(object item, Microsoft.ManagementConsole.ActionEventArgs args);
        void LoadList(BaseContext source);
        void RemoveFromList(int Index);
        void ReloadProperties();
        void ReloadPropertyValues();
        void RefreshProperties();
        void RefreshContext(string ContextName);
        void ReloadActionsPane(BaseContext source);
    }
}
