using System.Windows.Forms;

namespace ElteLix.Administrator.ConfigurationAssistant
{
	/// <summary>How serious a missing permission is.</summary>
	public enum AccessControlImportance
	{
		Information,
		Warning,
		Critical
	}

	/// <summary>Tells the user that a permission is missing.</summary>
	public static class MessageHelper
	{
		public static void DisplayPermissionMessage(AccessControlImportance importance, string feature)
		{
			MessageBoxIcon icon = importance == AccessControlImportance.Critical ? MessageBoxIcon.Error
				: importance == AccessControlImportance.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
			AdminGlobal.ShowMessageBox(StringResources.SR.GetString("Permission.Missing", feature), feature, MessageBoxButtons.OK, icon);
		}
	}
}
