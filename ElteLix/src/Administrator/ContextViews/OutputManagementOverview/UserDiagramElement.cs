/*
 * Supplies a diagram element for the current client computer. UserDiagramObject carries a
 * localized release station label as SRRootName, the user image, and the client's ComputerName as
 * its name. UserDiagramElement wraps that object, or any other object it is given, unfiltered in
 * the default column with the given enabled state.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class UserDiagramObject : DiagramElementObject
    {
        public UserDiagramObject()
        {
            SRRootName = Localization.Load("OutputManagementOverview.Message", Utils.messageList, mapCode: "0D3900EC"/* STR_RELEASE_STATION */);
            Image = ElteLix.Administrator.Resources.DiagramImages.User;
            Name = ElteLix.Library.Items.xClient.ComputerName;
        }
    }

    public class UserDiagramElement : DiagramElement
    {
        public UserDiagramElement(bool enabled)
            : this(new UserDiagramObject(), enabled)
        {
        }

        public UserDiagramElement(IDiagramObjectInterface diagramObjectInterface, bool enabled)
            : base(diagramObjectInterface)
        {
            IsFiltered = false;
            Enabled = enabled;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
        }
    }
}
