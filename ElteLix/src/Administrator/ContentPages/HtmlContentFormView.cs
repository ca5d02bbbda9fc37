using Microsoft.ManagementConsole;

using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContentPages
{
	/// <summary>
	/// FormView that contains and Html viewer control
	/// </summary>
	internal class HtmlContentFormView : ContextFormView
	{
		protected HtmlContentControl contentControl;

		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlContentFormView()
		{
		}


		/// <summary>
		/// Intialises the form
		/// </summary>
		protected override void OnInitialize(AsyncStatus status)
		{
			// Show the node's help page.
			AdminScopeNode node = ScopeNode as AdminScopeNode;
			if (node != null && !string.IsNullOrEmpty(node.NodeHelpUrl))
				((HtmlContentControl)Control).Url = node.NodeHelpUrl;
		}

		public override void Refresh(object item, ActionEventArgs args)
		{
		}
	}
}
